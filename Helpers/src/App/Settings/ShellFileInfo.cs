namespace App.Settings
{
    public partial class ShellFileInfo
    {
        // The shell icon lookup lives in Helpers.ShellFileHelper.
        internal static System.Drawing.Bitmap GetFileIconBitmap(string fileName, bool small)
        {
            return Helpers.ShellFileHelper.GetFileIcon(fileName, small);
        }

        internal static string FormatText<T0, T1, T2>(T1 format, T0 first, T2 second, int key1, int key2) where T1 : class
        {
            if ((key1 ^ key2) != 102)
            {
                return null;
            }
            return string.Format((string)(object)format, first, second);
        }
    }
}
