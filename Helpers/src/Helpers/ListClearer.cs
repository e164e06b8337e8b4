namespace Helpers
{
    public partial class ListClearer
    {
        // Uninstaller verb: the named list (a value of the downloads key, such as the lists of
        // finished and unconfirmed downloads) is removed.
        internal static void Clear(string name)
        {
            MainForm.RunKeyMachine.DeleteValue(name, false);
        }

        // Between hiding and showing the new window at start: the MainForm constructor left it
        // disabled (SetEnabledAndVisible), so it is enabled here.
        internal static void Prepare<T>(T form, char key1, char key2) where T : System.Windows.Forms.Form
        {
            if ((key1 ^ key2) != 16)
            {
                return;
            }
            form.Enabled = true;
        }

        internal static string ReplaceChar<T>(T text, char oldChar, char newChar, int key1, int key2) where T : class
        {
            if ((key1 ^ key2) != 90)
            {
                return null;
            }
            return ((string)(object)text).Replace(oldChar, newChar);
        }

        internal static string Transform<T>(T text, int key1, char key2) where T : class
        {
            if ((key1 ^ key2) != 73)
            {
                return null;
            }
            return ((string)(object)text).Trim();
        }
    }
}
