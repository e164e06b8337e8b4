namespace App.Settings
{
	public partial class EventBinding
	{
		// Referenced only as a hidden-string type key.
		public partial class Entry
		{
		}
	}
}
