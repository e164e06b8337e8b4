using System.Windows.Forms;

namespace Helpers
{
    public partial class PairEventArgs
    {
        internal static string GetProductName(int key1, int key2)
        {
            if ((key1 ^ key2) != 7)
            {
                return null;
            }
            return Application.ProductName;
        }
    }
}
