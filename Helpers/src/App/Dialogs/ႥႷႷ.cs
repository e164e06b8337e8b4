namespace App.Dialogs
{
    public partial class ႥႷႷ
    {
        internal static string LookupString(object key1, object key2, object key3) => Helpers.StringDecoder.LookupString(key1, key2, key3);
    }
}
