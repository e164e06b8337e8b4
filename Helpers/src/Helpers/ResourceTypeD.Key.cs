namespace Helpers
{
	public partial class ResourceTypeD
	{
		// A type used only as a key of the hidden-string lookups.
		public class Key
		{
		}
	}
}
