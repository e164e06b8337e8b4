namespace App.Settings
{
    public partial class ႷႣ
    {
        // A type used only as a key of the hidden-string lookups.
        public class a
        {
        }
    }
}
