using System.Reflection;

namespace App.Settings
{
    public partial class DateAdder
    {
        // The program-file picker of the after-download page.
        public static System.Windows.Forms.DialogResult SelectFile(ref string fileName, string currentFile)
        {
            return SettingsControl.ShowFileDialog(ref fileName, currentFile);
        }

        internal static bool CanWriteProperty<T0>(T0 property, char key1, int key2) where T0 : PropertyInfo
        {
            if ((key1 ^ key2) != 112)
            {
                return false;
            }
            return property.CanWrite;
        }
    }
}
