using System;
using System.Runtime.InteropServices;

namespace Helpers
{
	public partial class HGlobalHelper
	{
		internal static IntPtr AllocString<T>(T text, int key1, int key2) where T : class
		{
			if ((key1 ^ key2) != 2)
			{
				return IntPtr.Zero;
			}
			return Marshal.StringToHGlobalAuto((string)(object)text);
		}
	}
}
