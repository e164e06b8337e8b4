namespace Helpers
{
	public partial class ControlHolder
	{
		// A type used only as a key of the hidden-string lookups.
		public class Entry
		{
		}
	}
}
