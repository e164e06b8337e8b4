namespace App.Settings
{
    // A type used only as a key of the hidden-string lookups.
    public class KeyHolderD
    {
    }
}
