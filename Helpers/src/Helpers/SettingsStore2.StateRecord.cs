namespace Helpers
{
    public partial class SettingsStore2
    {
        // TextSettings writes into its record without creating one, so the record is a value type.
        public struct StateRecord
        {
            internal string Ⴈ;
            internal bool Ⴍ;
        }
    }
}
