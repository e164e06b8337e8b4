using System.IO;

namespace App.Settings
{
    public partial class ႣႣ
    {
        public static class ႰႼ
        {
            internal static bool FileExists<T>(T path, int key1, int key2) where T : class
            {
                if ((key1 ^ key2) != 103)
                {
                    return false;
                }
                return File.Exists((string)(object)path);
            }
        }
    }
}
