using System;

namespace App.Settings
{
    public partial class RegistryAccess
    {
        internal static string GetFolderPath(Environment.SpecialFolder folder, int key1, int key2)
        {
            if ((key1 ^ key2) != 126)
            {
                return null;
            }
            return Environment.GetFolderPath(folder);
        }
    }
}
