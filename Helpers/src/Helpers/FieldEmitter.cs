namespace Helpers
{
    public partial class FieldEmitter
    {
        /// <summary>
        /// The Helpers name of App.Dialogs.StringCodec.Decode: undoes URL escapes in a name made
        /// from an address.
        /// </summary>
        public static string RemoveForbiddenCharacters(string text)
        {
            return App.Dialogs.StringCodec.Decode(text);
        }
    }
}
