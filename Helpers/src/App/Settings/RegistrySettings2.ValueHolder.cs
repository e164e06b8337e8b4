namespace App.Settings
{
	public partial class RegistrySettings2
	{
		// ValueNode's value; a struct, since ValueNode never news it.
		public struct ValueHolder
		{
			public object Value;
		}
	}
}
