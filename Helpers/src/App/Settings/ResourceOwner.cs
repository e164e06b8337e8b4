namespace App.Settings
{
    public partial class ResourceOwner
    {
        /// <summary>
        /// The message text for an exception LinkExtractor throws, as given.
        /// </summary>
        internal static string GetExceptionMessage(string message)
        {
            return message;
        }
    }
}
