using System.Drawing;
using System.IO;

namespace App.Settings
{
    public partial class Md5Helper
    {
        internal static bool DirectoryExists<T0>(T0 path, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 87)
            {
                return false;
            }
            return Directory.Exists((string)(object)path);
        }

        internal static Icon GetQuestionIcon(int key1, int key2)
        {
            if ((key1 ^ key2) != 123)
            {
                return null;
            }
            return SystemIcons.Question;
        }
    }
}
