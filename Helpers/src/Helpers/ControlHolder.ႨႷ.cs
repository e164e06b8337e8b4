namespace Helpers
{
	public partial class ControlHolder
	{
		// Referenced only as a hidden-string type key.
		public partial class ႨႷ
		{
		}
	}
}
