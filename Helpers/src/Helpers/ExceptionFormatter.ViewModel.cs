using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Helpers
{
	public partial class ExceptionFormatter
	{
		// ItemBrowser's list view and its parts.
		public class ViewModel
		{
			public IContainer Components;
			public ContextMenu ContextMenu;
			public ArrayList Items;
			public ListView ListView;
			public ItemPoller Poller;
			public ColumnHeader ProgressColumn;
			public ColumnHeader SizeColumn;
		}
	}
}
