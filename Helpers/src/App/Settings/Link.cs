namespace App.Settings
{
    /// <summary>
    /// One media link found by LinkExtractor: its address, the page title, whether the address
    /// still carries an undeciphered signature, and the player value matched on the page.
    /// </summary>
    public partial class Link
    {
        public string Url;

        public string Title;

        public bool NeedsSignature;

        public string PlayerVersion;

        /// <summary>
        /// True when the address can be used as it is.
        /// </summary>
        public bool Ⴄ
        {
            get { return !NeedsSignature; }
        }

        public void SetPlayerVersion(string playerVersion)
        {
            PlayerVersion = playerVersion;
        }
    }
}
