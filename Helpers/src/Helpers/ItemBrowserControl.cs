using System.Net;

namespace Helpers
{
	public partial class ItemBrowserControl
	{
		internal static string ConcatToString(object[] parts, int key1, int key2)
		{
			if ((key1 ^ key2) != 32)
			{
				return null;
			}
			return string.Concat(parts);
		}

		internal static void SetRequestTimeout(WebRequest request, int timeout, int key1, int key2)
		{
			if ((key1 ^ key2) != 20)
			{
				return;
			}
			request.Timeout = timeout;
		}
	}
}
