/*
 * Wraps small environment and shell queries: the OS major version, the administrator role and the
 * process pointer size, plus a Shlwapi lookup that first asks the API for a buffer length and then
 * fills a buffer of that size. Several internal wrappers forward to a framework call only when
 * their two integer keys XOR to a fixed value, and otherwise return null or do nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Principal;
using System.Text;
using DamLinkHandler;
using System.Management;
using System.Web;


namespace Helpers
{
	//<summary>
	// The EnvironmentChecks class determines whether this machine is running Vista or later, and related checks.
	//</summary>
	public class EnvironmentChecks
	{
		static public bool IsVistaOrLater()
		{
			// Any major version of 6 or higher passes, so 6.1 and 10.0 both return true.
			return System.Environment.OSVersion.Version.Major >= 6;
		}

		static public bool IsRunningAsAdministrator()
		{
			WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			// The role check uses the Windows identity of the current process or thread token.
			return pricipal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		// Are we running as a 64-bit process?
		public static bool HasMatchingProductCode()
		{
			return IntPtr.Size == 8;
		}

		internal static System.IO.StreamWriter CreateTextFile(string path, int key1, int key2)
		{
			// For example, key1 = 64 and key2 = 2 give 66 and pass; any other pair returns null
			// without creating the file.
			if ((key1 ^ key2) != 66)
			{
				return null;
			}
			return System.IO.File.CreateText(path);
		}

		internal static System.Net.WebHeaderCollection GetHeaders(System.Net.WebClient client, int key1, int key2)
		{
			if ((key1 ^ key2) != 40)
			{
				return null;
			}
			return client.Headers;
		}

		internal static string JoinStrings<T>(T separator, string[] values, int key1, int key2) where T : class
		{
			if ((key1 ^ key2) != 69)
			{
				return null;
			}
			// The double cast throws InvalidCastException when separator is a non-null object that
			// is not a string.
			return string.Join((string)(object)separator, values);
		}

		public class ShellInterop
		{
			[DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
			public static extern uint AssocQueryString(AssocFlags flags, OptionKind str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In][Out] ref uint pcchOut);

			public static string GetAssociatedString(string extension)
			{
				// An empty string throws IndexOutOfRangeException here, because index 0 does not
				// exist.
				if (extension[0] != '.')
				{
					extension = "." + extension;
				}

				uint length = 0u;
				// This call passes no buffer, so the API only writes the required length into
				// length.
				AssocQueryString(AssocFlags.FlagSixtyFour, OptionKind.Value2, extension, null, null, ref length);

				StringBuilder builder = new StringBuilder((int)length);
				AssocQueryString(AssocFlags.FlagSixtyFour, OptionKind.Value2, extension, null, builder, ref length);

				return builder.ToString();
			}

			internal static void AddClickHandler<THandler, TControl>(TControl control, THandler handler, int key1, int key2) where TControl : Control
			{
				if ((key1 ^ key2) != 45)
				{
					return;
				}
				// The handler is attached only when the keys XOR to 45, and any delegate other
				// than EventHandler throws InvalidCastException at this cast.
				control.Click += (EventHandler)(object)handler;
			}

			public enum OptionKind : int
			{
				Value1 = 1,
				Value2 = 2,
				Value3 = 3,
				Value4 = 4,
				Value5 = 5,
				Value6 = 6,
				Value7 = 7,
				Value8 = 8,
				Value9 = 9,
				Value10 = 10,
			}

			[Flags]
			public enum AssocFlags : int
			{
				FlagOne = 1,
				FlagTwo = 2,
				/// <summary>
				/// FlagTwoAlias has the same value as FlagTwo.
				/// </summary>
				FlagTwoAlias = 2,
				FlagFour = 4,
				FlagEight = 8,
				FlagSixteen = 16,
				FlagThirtyTwo = 32,
				FlagSixtyFour = 64,
				FlagOneTwentyEight = 128,
				FlagTwoFiftySix = 256,
				FlagFiveTwelve = 512,
			}
		}

		internal sealed class AboutDialog
		{
			internal Button OkButton;
			internal PictureBox LogoBox;
			internal Label TitleLabel;
			internal Label VersionLabel;
			internal Label CopyrightLabel;
			internal Label DescriptionLabel;
			internal System.ComponentModel.Container Components;
			internal CheckBox ShowOnStartupCheckBox;

			/// <summary>
			/// Every control field stays null after construction.
			/// </summary>
			internal AboutDialog()
			{
			}
		}

	}
}
