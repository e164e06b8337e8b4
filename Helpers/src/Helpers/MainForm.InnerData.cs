namespace Helpers
{
    public partial class MainForm
    {
        // Used only as a typeof key of hidden-string lookups.
        public class InnerData
        {
        }
    }
}
