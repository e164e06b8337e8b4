using System.Diagnostics;

namespace App.Dialogs
{
    public partial class ႰႠ
    {
        public partial class ႷႣ
        {
            internal static Process StartProcess<T0>(T0 fileName, char key1, int key2) where T0 : class
            {
                if ((key1 ^ key2) != 38)
                {
                    return null;
                }
                return Process.Start((string)(object)fileName);
            }
        }
    }
}
