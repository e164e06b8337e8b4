namespace MediaGrabber
{
    public partial class OptionsPanel
    {
        internal static void RegisterResourceResolver() => Helpers.Record.Initialize();

        internal static char GetCharAt<T0>(T0 text, int index, int key1, int key2) where T0 : class
        {
            if ((key1 ^ key2) != 72)
            {
                return '\0';
            }
            return ((string)(object)text)[index];
        }

        internal static object GetManagementProperty(System.Management.ManagementBaseObject source, string name, int key1, int key2)
        {
            if ((key1 ^ key2) != 18)
            {
                return null;
            }
            return source[name];
        }

        internal static void SetTabLocation<T0>(T0 control, System.Drawing.Point location, int key1, int key2) where T0 : System.Windows.Forms.Control
        {
            if ((key1 ^ key2) != 85)
            {
                return;
            }
            control.Location = location;
        }
    }
}
