/*
 * Computes MD5 digests of either a file's contents or a string's encoded bytes, and builds the
 * result by formatting each digest byte with a format string fetched at runtime. The generic
 * helpers below each read or set one property of the object passed to them. The static constructor
 * makes sure Record.Initialize has run before any member is used.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Helpers
{
	public class Md5Hasher
	{
		/// <summary>
		/// Runs once, before the first static member access or instance creation.
		/// </summary>
		static Md5Hasher()
		{
			Record.Initialize();
		}

		public Md5Hasher()
		{
		}

		/// <summary>
		/// For Primary, input is a file path; for Secondary, it is text to hash. Any other mode
		/// throws. A non-string input makes the cast throw.
		/// </summary>
		public static string ComputeMd5Hash(HashMode mode, object input)
		{
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] hash;
			if (mode == HashMode.Primary)
			{
				FileStream stream = new FileStream((string)input, FileMode.Open, FileAccess.Read, FileShare.Read);
				hash = md5.ComputeHash(stream);
				stream.Close();
			}
			else if (mode == HashMode.Secondary)
			{
				// The digest depends on the encoding returned by ResolveEncoding, so the same text
				// can hash differently under another encoding.
				byte[] bytes = MainForm4.ResolveEncoding(972, 940).GetBytes((string)input);
				hash = md5.ComputeHash(bytes);
			}
			else
			{
				throw new Exception(StringDecoder.LookupString(242927719, 2, typeof(MainForm.TargetKind), 2L));
			}

			StringBuilder builder = new StringBuilder();
			// An MD5 digest has 16 bytes, so 16 formatted pieces are appended.
			for (int i = 0; i < hash.Length; i++)
			{
				builder.Append(hash[i].ToString(ImageResources.DecryptString(2, 875229360, 'Ë')));
			}
			return builder.ToString();
		}

		public static string HashWithPrimaryKey(string input)
		{
			return ComputeMd5Hash(HashMode.Primary, input);
		}

		public static string HashWithSecondaryKey(string input)
		{
			return ComputeMd5Hash(HashMode.Secondary, input);
		}

		/// <summary>
		/// Like the helpers after it, this ignores its trailing parameters.
		/// </summary>
		internal static IEnumerator EnumerateItems<T0>(T0 list, short check1, char check2) where T0 : ArrayList
		{
			return list.GetEnumerator();
		}

		internal static Icon GetErrorIcon(char check1, int check2)
		{
			return SystemIcons.Error;
		}

		internal static Group GetGroupAt<T0>(T0 groups, int index, char check1, int check2) where T0 : GroupCollection
		{
			return groups[index];
		}

		internal static void SetAllowDrop<T0>(T0 control, bool value, char check1, char check2) where T0 : Control
		{
			control.AllowDrop = value;
		}

		internal static void SetEnabled<T0>(T0 menuItem, bool value, short check1, short check2) where T0 : MenuItem
		{
			menuItem.Enabled = value;
		}

		internal static Size GetImageSize<T0>(T0 image, int check1, short check2) where T0 : Image
		{
			return image.Size;
		}

		internal static int GetUriPort<T0>(T0 uri, int check1, char check2) where T0 : Uri
		{
			return uri.Port;
		}

		internal static void SetMultiSelect<T0>(T0 listView, bool value, short check1, short check2) where T0 : ListView
		{
			listView.MultiSelect = value;
		}

		public enum HashMode : byte
		{
			Primary = 0,
			Secondary = 1
		}

		internal static Microsoft.Win32.RegistryKey OpenSubKey<T0, T1>(T1 key, T0 name, bool writable, int key1, int key2) where T0 : class where T1 : class
		{
			// The subkey is opened only when key1 XOR key2 is 72; for example, 64 and 8 pass, and
			// any other pair returns null.
			if ((key1 ^ key2) != 72)
			{
				return null;
			}
			return ((Microsoft.Win32.RegistryKey)(object)key).OpenSubKey((string)(object)name, writable);
		}
	}
}
