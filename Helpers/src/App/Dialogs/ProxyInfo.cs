namespace App.Dialogs
{
    public partial class ProxyInfo
    {
        public bool Enabled;
        public string Address;
        public bool BypassOnLocal;
        public string UserName = "";
        public string Password;
    }
}
