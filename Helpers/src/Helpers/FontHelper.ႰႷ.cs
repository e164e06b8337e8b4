namespace Helpers
{
    public partial class FontHelper
    {
        // Used only as a typeof key of hidden-string lookups.
        public class ႰႷ
        {
        }
    }
}
