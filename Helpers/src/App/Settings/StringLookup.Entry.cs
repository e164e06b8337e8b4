namespace App.Settings
{
	public partial class StringLookup
	{
		// Referenced only as a hidden-string type key.
		public partial class Entry
		{
		}
	}
}
