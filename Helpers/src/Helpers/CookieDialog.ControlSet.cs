using System.Windows.Forms;

namespace Helpers
{
	public partial class CookieDialog
	{
		// CategoryForm's controls; a struct, since CategoryForm never news it.
		public struct ControlSet
		{
			public Form nameLabel;
			public Label pathLabel;
			public Label valueLabel;
			public Label domainLabel;
			public TextBox domainTextBox;
			public TextBox groupBox;
			public Button browseButton;
		}
	}
}
