using System.Windows.Forms;

namespace App.Settings
{
    public partial class ControlText
    {
        /// <summary>The URL as typed, without surrounding blanks.</summary>
        internal static string TrimUrl(string url)
        {
            return url.Trim();
        }

        internal static void SetText<T0, T1>(T1 control, T0 text, int key1, int key2) where T0 : class where T1 : Control
        {
            if ((key1 ^ key2) != 19)
            {
                return;
            }
            control.Text = (string)(object)text;
        }
    }
}
