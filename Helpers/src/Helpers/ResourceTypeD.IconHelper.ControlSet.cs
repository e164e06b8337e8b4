using System.Windows.Forms;

namespace Helpers
{
	public partial class ResourceTypeD
	{
		public partial class IconHelper
		{
			// SiteInputForm's controls.
			public class ControlSet
			{
				public Label FileNameLabel;
				public GroupBox CredentialsGroup;
				public TextBox UserNameBox;
				public Label PasswordLabel;
				public Label UserNameLabel;
				public GroupBox ProxyGroup;
				public Button AdvancedButton;
				public TextBox ProxyBox;
				public RadioButton UseProxyRadio;
				public Button CancelButton;
			}
		}
	}
}
