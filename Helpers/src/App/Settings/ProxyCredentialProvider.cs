namespace App.Settings
{
    public partial class ProxyCredentialProvider
    {
    }
}
