using System.IO;

public partial class ControlHelper
{
	internal static string ReadLine<T>(T reader, int key1, int key2) where T : TextReader
	{
		if ((key1 ^ key2) != 18)
		{
			return null;
		}
		return reader.ReadLine();
	}

	internal static string TrimText<T>(T text, int key1, int key2) where T : class
	{
		if ((key1 ^ key2) != 36)
		{
			return null;
		}
		return ((string)(object)text).Trim();
	}
}
