namespace Helpers
{
	public partial class DateLookup
	{
		// A type used only as a key of the hidden-string lookups.
		public class DateFormat
		{
		}
	}
}
