using System;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class ControlsNamespace
    {
        public static class SizeSetter
        {
            /// <summary>The program the shell opens files of this extension with.</summary>
            public static string GetAssociatedProgram(string extension)
            {
                return Helpers.EnvironmentChecks.ShellInterop.GetAssociatedString(extension);
            }
        }

        internal static Menu.MenuItemCollection GetMenuItems(Menu menu, int key1, int key2)
        {
            if ((key1 ^ key2) != 45)
            {
                return null;
            }
            return menu.MenuItems;
        }

        internal static string GetTypeFullName<T0>(T0 type, char key1, int key2) where T0 : Type
        {
            if ((key1 ^ key2) != 15)
            {
                return null;
            }
            return type.FullName;
        }
    }
}
