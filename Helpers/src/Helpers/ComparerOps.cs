using System;

namespace Helpers
{
	public partial class ComparerOps
	{
		internal static string GetMessage<T>(T error, int key1, int key2) where T : Exception
		{
			if ((key1 ^ key2) != 92)
			{
				return null;
			}
			return error.Message;
		}
	}
}
