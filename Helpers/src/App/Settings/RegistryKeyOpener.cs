namespace App.Settings
{
    // Types used only as keys of the hidden-string lookups.
    public partial class RegistryKeyOpener
    {
        public class ႷႰ
        {
        }
    }
}
