namespace App.Settings
{
    public partial class RegistryBackup
    {
        internal static string LookupString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        internal static void DisposeComponent<T0>(T0 component, int key1, int key2) where T0 : System.IDisposable
        {
            if ((key1 ^ key2) != 49)
            {
                return;
            }
            component.Dispose();
        }
    }
}
