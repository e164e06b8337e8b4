using System.Collections;

namespace App.Settings
{
    public partial class MainForm2
    {
        public partial class Utilities
        {
            internal static object GetListItem<T0>(T0 list, int index, int key1, int key2) where T0 : ArrayList
            {
                if ((key1 ^ key2) != 42)
                {
                    return null;
                }
                return list[index];
            }
        }
    }
}
