namespace App.Settings
{
	// Referenced only as a hidden-string type key.
	public partial class ColumnSortEventArgs
	{
	}
}
