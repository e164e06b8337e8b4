namespace Helpers
{
	public partial class StringHelper
	{
		// A type used only as a key of the hidden-string lookups.
		public class StringKind
		{
		}
	}
}
