/*
 * Builds a machine fingerprint from WMI properties read through System.Management and packs it
 * into one long. The Build*Summary methods each concatenate a handful of WMI string properties and
 * report through a ref flag whether one key value is present. BuildFlagsValue weighs each summary
 * with ComputeHashValue, masks it to a fixed bit width and places it in its own field. The wrapper
 * getters drop the flag, and ShowSystemReport shows the raw strings in a message box. WMI errors
 * are swallowed, so a failed query contributes an empty string rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;

namespace Helpers
{
	public sealed class HardwareReader
	{
		private const string SystemDriveCaption = "C:";

		/// <summary>
		/// Bit masks whose values equal the field widths used in BuildFlagsValue, such as 127 for 7
		/// bits and 1023 for 10 bits.
		/// </summary>
		public enum Defaults : long
		{
			Bits6 = 63L,
			Bits7 = 127L,
			Bits8 = 255L,
			Bits10 = 1023L
		}

		/// <summary>
		/// Holds references to dialog controls; it has no behaviour of its own.
		/// </summary>
		internal sealed class ControlSet
		{
			internal TextBox InputBox;
			internal Label PromptLabel;
			internal TextBox SecondInputBox;
			internal TextBox ThirdInputBox;
			internal Label InfoLabel;
			internal Button OkButton;
			internal Button CancelButton;

			internal ControlSet()
			{
			}
		}

		/// <summary>
		/// Fields from high to low: bits 53–59 osInfo, 46–52 systemInfo, 36–45 processorId, flag
		/// bit 35, 27–34 memory, flag bit 26, 18–25 device, flag bit 17, 9–16 disk, flag bit 8, 0–7
		/// network. Bits 60–63 stay clear, so the result is never negative.
		/// </summary>
		public static long BuildFlagsValue()
		{
			IComparable<string> networkSummary;
			IComparable<string> diskSummary;
			IEquatable<string> deviceSummary;
			object memorySummary;
			ICloneable osInfo;
			IEnumerable<char> systemInfo;
			System.Collections.IEnumerable processorId;
			long value = 0;
			bool hasNetworkId = false;
			bool hasDiskId = false;
			bool hasDeviceId = false;
			bool hasMemoryId = false;

			networkSummary = BuildNetworkSummary(ref hasNetworkId);
			diskSummary = BuildDiskSummary(ref hasDiskId);
			deviceSummary = BuildDeviceSummary(ref hasDeviceId);
			memorySummary = BuildMemorySummary(ref hasMemoryId);
			osInfo = GetOsInfo();
			systemInfo = GetSystemInfo();
			processorId = GetProcessorId();

			value |= ((ComputeHashValue((string)osInfo) & 127) << 53);
			value |= ((ComputeHashValue(systemInfo as string) & 127) << 46);
			value |= ((ComputeHashValue((string)processorId) & 1023) << 36);
			// 34359738368 is 2^35, the single bit left free between the processorId and memory
			// fields; 67108864, 131072 and 256 are likewise 2^26, 2^17 and 2^8.
			value |= hasMemoryId ? 34359738368 : 0;
			value |= ((ComputeHashValue(memorySummary as string) & 255) << 27);
			value |= hasDeviceId ? 67108864 : 0;
			value |= ((ComputeHashValue(deviceSummary as string) & 255) << 18);
			value |= hasDiskId ? 131072 : 0;
			value |= ((ComputeHashValue(diskSummary as string) & 255) << 9);
			value |= hasNetworkId ? 256 : 0;
			value |= ComputeHashValue(networkSummary as string) & 255;

			return value;
		}

		/// <summary>
		/// Position-weighted character sum of the trimmed text, e.g. "AB" gives 65×1 + 66×2 = 197.
		/// Null, empty or whitespace-only text gives 0, so a missing WMI value hashes the same as
		/// an absent one.
		/// </summary>
		public static long ComputeHashValue(string text)
		{
			long hash = 0;
			long weight = 0;
			char current;
			ICloneable chars;
			int index = 0;
			if (text == null) return 0;
			text = text.Trim();
			if (text == "") return 0;
			for (chars = text; index < ((string)chars).Length; index++)
			{
				current = ((string)chars)[index];
				weight++;
				hash += current * weight;
			}

			return hash;
		}

		public static string FormatHashValue(string text)
		{
			return ComputeHashValue(text).ToString();
		}

		/// <summary>
		/// Returns the named property of the first instance whose filter property reads exactly
		/// "C:". If the filter property is missing or null, the exception reaches the outer catch
		/// and the method returns "".
		/// </summary>
		private static string QueryWmiWhere(string className, string propertyName, string filterProperty, ref ManagementObjectCollection instances)
		{
			ICloneable current = null;
			IEnumerable<char> result = "";
			System.Collections.IEnumerator enumerator;
			try
			{
				// A caller-supplied collection is reused as is, and className is then ignored.
				if (instances == null) instances = new ManagementClass(className).GetInstances();
				enumerator = instances.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = (ManagementObject)enumerator.Current;
						if (((ManagementObject)current)[filterProperty].ToString() != SystemDriveCaption) continue;
						if ((string)result == "")
						{
							try
							{
								result = ((ManagementObject)current)[propertyName].ToString();
								break;
							}
							catch
							{
							}
						}
					}
				}
				finally
				{
					if (enumerator != null) ((IDisposable)enumerator).Dispose();
				}
			}
			catch
			{
			}
			return (string)result;
		}

		/// <summary>
		/// Despite its name, this returns the Name of the logical disk whose Caption is "C:".
		/// </summary>
		public static string GetProcessorId()
		{
			ManagementObjectCollection instances = null;
			return QueryWmiWhere("Win32_LogicalDisk", "Name", "Caption", ref instances);
		}

		public static string GetSystemInfo()
		{
			ManagementObjectCollection instances = null;
			// Both calls share one instances variable, so the second call enumerates the
			// collection fetched by the first.
			string info = QueryWmi("Win32_VideoController", "Name", ref instances) + QueryWmi("Win32_NetworkAdapterConfiguration", "MACAddress", ref instances);
			return info;
		}

		public static string GetMemoryInfo()
		{
			bool hasId = false;
			return BuildMemorySummary(ref hasId);
		}

		/// <summary>
		/// The unique id is queried first and its collection is handed on, so later calls here
		/// enumerate that same collection rather than fetching their own classes.
		/// </summary>
		public static string BuildMemorySummary(ref bool hasId)
		{
			ManagementObjectCollection instances = null;
			object uniqueId = QueryWmi("Win32_ProcessorID", "UniqueId", ref instances);
			hasId = !IsEmptyOrZero((string)uniqueId);
			return QueryWmi("Win32_BaseBoard", "SerialNumber", ref instances) + QueryWmi("Win32_BIOS", "SerialNumber", ref instances) + (uniqueId as string) + QueryWmi("Win32_DiskDrive", "SerialNumber", ref instances);
		}

		public static string GetOsInfo()
		{
			ManagementObjectCollection instances = null;
			return QueryWmi("Win32_VideoController", "AdapterRAM", ref instances) + QueryWmi("Win32_VideoController", "Description", ref instances);
		}

		public static void ShowSystemReport()
		{
			string report;
			report = "Платформа " + GetNetworkInfo() +
					" Операционная система " + GetDiskInfo() +
					" Пользовательское имя " + GetMemoryInfo() +
					" Baseboard&CPU " + GetAdapterInfo() +
					" Disk & Network" + GetSystemInfo() +
					" Motherboard " + GetProcessorId();
			MessageBox.Show(report);
		}

		/// <summary>
		/// Returns the first instance's value that is a string and non-blank after trimming. Values
		/// of any other type count as absent, and any WMI failure yields "".
		/// </summary>
		private static string QueryWmi(string className, string propertyName, ref ManagementObjectCollection instances)
		{
			object value = null;
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = null;
			try
			{
				// Only a null collection triggers a fetch, and the fetched collection is written
				// back to the caller through ref.
				if (instances == null) instances = new ManagementClass(className).GetInstances();

				enumerator = instances.GetEnumerator();
				while (enumerator.MoveNext())
				{
					ManagementObject item = (ManagementObject)enumerator.Current;
					value = item[propertyName] as string;
					if ((value as string) == null) continue;
					string trimmed = ((string)value).Trim();
					value = trimmed;
					if (trimmed != "") return trimmed;
				}
			}
			catch
			{
			}
			finally
			{
				if (enumerator != null) enumerator.Dispose();
			}

			return "";
		}

		public static string GetNetworkInfo()
		{
			bool hasId = false;
			var summary = BuildDeviceSummary(ref hasId);
			return summary;
		}

		/// <summary>
		/// A non-empty unique id is returned alone. Otherwise the baseboard and BIOS serials are
		/// joined, falling back to the disk serial when both are empty, and the disk model is
		/// always appended.
		/// </summary>
		public static string BuildDeviceSummary(ref bool hasId)
		{
			ManagementObjectCollection instances;
			object uniqueId;
			instances = null;
			uniqueId = QueryWmi("Win32_ProcessorID", "UniqueId", ref instances);
			hasId = !IsEmptyOrZero(uniqueId as string);
			IEnumerable<char> summary;
			summary = uniqueId as string;
			if ((string)summary != "") return (string)summary;
			summary = QueryWmi("Win32_BaseBoard", "SerialNumber", ref instances);
			summary = (string)summary + QueryWmi("Win32_BIOS", "SerialNumber", ref instances);
			if ((string)summary == "") summary = QueryWmi("Win32_DiskDrive", "SerialNumber", ref instances);
			summary = (string)summary + QueryWmi("Win32_DiskDrive", "Model", ref instances);
			return (string)summary;
		}

		public static string GetDiskInfo()
		{
			bool hasSerial = false;
			var summary = BuildDiskSummary(ref hasSerial);
			return summary;
		}

		public static string BuildDiskSummary(ref bool hasSerial)
		{
			Array parts = null;
			ManagementObjectCollection instances;
			object serialNumber;
			instances = null;
			// The serial both sets the flag and fills slot 3 of the concatenation, so it feeds the
			// hash twice over.
			serialNumber = QueryWmi("Win32_OperatingSystem", "SerialNumber", ref instances);
			hasSerial = !IsEmptyOrZero(serialNumber as string);
			parts = new string[6];
			((string[])parts)[0] = QueryWmi("Win32_OperatingSystem", "Caption", ref instances);
			((string[])parts)[1] = QueryWmi("Win32_OperatingSystem", "Version", ref instances);
			((string[])parts)[2] = QueryWmi("Win32_OperatingSystem", "ProductType", ref instances);
			((string[])parts)[3] = serialNumber as string;
			((string[])parts)[4] = QueryWmi("Win32_OperatingSystem", "CSName", ref instances);
			((string[])parts)[5] = QueryWmi("Win32_OperatingSystem", "InstallDate", ref instances);

			// The order of the six parts is fixed, so reordering them changes the hash and the
			// packed value.
			return string.Concat((string[])parts);
		}

		public static string GetAdapterInfo()
		{
			bool hasSku = false;
			var summary = BuildNetworkSummary(ref hasSku);
			return summary;
		}

		public static string BuildNetworkSummary(ref bool hasSku)
		{
			ManagementObjectCollection instances;
			object sku;
			instances = null;
			sku = QueryWmi("Win32_SystemEnclosure", "SKU", ref instances);
			// The flag reflects only the SKU, yet the SKU is still appended last to the returned
			// string.
			hasSku = !IsEmptyOrZero(sku as string);
			return QueryWmi("Win32_SystemEnclosure", "Manufacturer", ref instances) +
					QueryWmi("Win32_SystemEnclosure", "Model", ref instances) +
					QueryWmi("Win32_SystemEnclosure", "SerialNumber", ref instances) +
					(sku as string);
		}

		/// <summary>
		/// True for null, blank text, or text made only of '0' characters after trimming, such as
		/// "000"; "0A0" is false at its first non-zero character.
		/// </summary>
		public static bool IsEmptyOrZero(string value)
		{
			bool isEmpty = true;
			if (string.IsNullOrEmpty(value)) return true;
			value = value.Trim().ToLower();
			if (value == "") return true;
			IEnumerable<char> chars = value;
			int index = 0;
			for (index = 0; index < ((string)chars).Length; index++)
			{
				char current = ((string)chars)[index];
				if (current == '0') continue;
				isEmpty = false;
				break;
			}

			return isEmpty;
		}
	}
}
