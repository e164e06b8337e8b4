namespace App.Dialogs
{
    // Used only as a typeof key of hidden-string lookups.
    public partial class TokenList
    {
    }
}
