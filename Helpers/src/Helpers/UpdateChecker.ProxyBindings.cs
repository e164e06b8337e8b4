using System.Windows.Forms;

namespace Helpers
{
    public partial class UpdateChecker
    {
        // ProxySettingsPanel's settings and controls; a struct, since the panel never news it.
        public struct ProxyBindings
        {
            public RegistrySettings2 Settings;
            public TextBox HostTextBox;
            public TextBox UserTextBox;
            public TextBox PasswordTextBox;
            public Label PasswordLabel;
            public Label PortLabel;
        }
    }
}
