/*
 * Converts between int and bool registry values and writes or removes one named value under a
 * fixed current-user key. The two accessors return a control's text or the startup path only when
 * key1 XOR key2 equals their set constant, otherwise null.
 */
using System;
using Microsoft.Win32;

namespace Helpers
{
	public class RegistryHelper
	{
		public static bool ToBoolean(int value)
		{
			// Any nonzero value, such as 2 or -1, counts as true.
			return value != 0;
		}

		public static int FromBoolean(bool value)
		{
			return value ? 1 : 0;
		}

		// Writes the named value to the interception key, or removes it when set_value is false
		public static bool TrySetRegistryValue(string value_name, string value_data, bool set_value)
		{
			RegistryKey registry_entry = null;
			try
			{
				// A missing key yields null here, so the next call throws and the method returns
				// false.
				registry_entry = Registry.CurrentUser.OpenSubKey("Software\\DAMIntegration\\RegExIntercept", true);

				if (set_value)
				{
					registry_entry.SetValue(value_name, value_data);
				}
				else
				{
					// Passing false means an absent value raises no error, so removal still
					// returns true.
					registry_entry.DeleteValue(value_name, false);
				}

				// Close the registry
				registry_entry.Close();

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		internal static string GetControlText<T>(T control, int key1, int key2) where T : System.Windows.Forms.Control
		{
			if ((key1 ^ key2) != 105)
			{
				return null;
			}
			return control.Text;
		}

		internal static string GetStartupPath(int key1, int key2)
		{
			if ((key1 ^ key2) != 73)
			{
				return null;
			}
			return System.Windows.Forms.Application.StartupPath;
		}
	}
}
