using System.Security.Cryptography;

namespace Helpers
{
	public partial class EntryScanner
	{
		internal static byte[] ComputeHashBytes<T>(T hasher, byte[] data, int key1, int key2) where T : HashAlgorithm
		{
			if ((key1 ^ key2) != 74)
			{
				return null;
			}
			return hasher.ComputeHash(data);
		}
	}
}
