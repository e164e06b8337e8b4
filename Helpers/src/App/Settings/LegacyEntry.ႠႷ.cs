namespace App.Settings
{
    public partial class LegacyEntry
    {
        // A type used only as a key of the hidden-string lookups.
        public partial class ႠႷ
        {
        }
    }
}
