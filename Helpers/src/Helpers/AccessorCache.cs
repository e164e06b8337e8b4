namespace Helpers
{
	public partial class AccessorCache
	{
		public delegate object ValueGetter(object target);

		public delegate void ObjectSetter(object target, object value);
	}
}
