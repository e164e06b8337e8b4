namespace App.Settings
{
    // A type used only as a key of the hidden-string lookups.
    public partial class ႷႤ
    {
    }
}
