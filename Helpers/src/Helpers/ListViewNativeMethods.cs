/*
 * Sets sort-direction bits on the columns of a Windows Forms ListView through native SendMessage
 * calls. SortByColumn asks the list view's handle for a second handle with message 4127. For each
 * column it then reads a ListViewItemInfo with message 4619, edits its Flags and writes it back
 * with message 4620. Each column's read and write share one struct, so bits other than the two
 * sort bits go back as the read left them.
 */
namespace Helpers
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	public static class ListViewNativeMethods
	{
		public struct ListViewItemInfo
		{
			[Flags]
			public enum ItemMask
			{
				Image = 4
			}

			[Flags]
			public enum ItemState
			{
				Ascending = 0x200,

				Descending = 0x400
			}

			public ItemMask Mask;

			public int ItemIndex;

			[MarshalAs(UnmanagedType.LPTStr)]
			public string Text;

			public IntPtr SubItem;

			public int State;

			public ItemState Flags;

			public IntPtr Parameter;

			public int Indent;

			public int Order;

			public uint StateMask;

			public IntPtr ImageList;

			public uint Size;
		}

		public const int ListViewFirst = 4096;

		public const int ItemCountMessage = 4127;

		public const int ColumnMessage = 0x1200;

		public const int SortMessage = 0x120B;

		public const int SortMessageAlt = 0x120C;

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr SendMessage(IntPtr A_0, uint A_1, IntPtr A_2, IntPtr A_3);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr SendMessage(IntPtr A_0, uint A_1, IntPtr A_2, ref ListViewItemInfo A_3);

		public static void SortByColumn(ListView listView, int column, SortOrder order)
		{
			// The returned handle, not the list view's own, is the target of both per-column
			// messages below.
			IntPtr header = SendMessage(SettingsException.GetHandle<Control>(listView, '\u0256', 638), 4127u, IntPtr.Zero, IntPtr.Zero);
			for (int index = 0; index <= listView.Columns.Count - 1; index++)
			{
				IntPtr position = new IntPtr(index);
				ListViewItemInfo item = default(ListViewItemInfo);
				item.Mask = ListViewItemInfo.ItemMask.Image;
				ListViewItemInfo info = item;
				CategoryView.AreHandlesEqual(SendMessage(header, 4619u, position, ref info), IntPtr.Zero, 791, '\u030C');
				// Only the requested column gets a direction bit. With SortOrder.None, or a column
				// index outside 0..Count-1, every column takes the else branch and loses both
				// bits.
				if (order != SortOrder.None && index == column)
				{
					switch (order)
					{
						// SortOrder.Ascending sets the 0x400 bit (named Descending) and clears
						// 0x200, and SortOrder.Descending does the reverse.
						case SortOrder.Ascending:
							info.Flags &= ~ListViewItemInfo.ItemState.Ascending;
							info.Flags |= ListViewItemInfo.ItemState.Descending;
							break;
						case SortOrder.Descending:
							info.Flags &= ~ListViewItemInfo.ItemState.Descending;
							info.Flags |= ListViewItemInfo.ItemState.Ascending;
							break;
					}
				}
				else
				{
					info.Flags &= ~(ListViewItemInfo.ItemState.Ascending | ListViewItemInfo.ItemState.Descending);
				}
				CategoryView.AreHandlesEqual(SendMessage(header, 4620u, position, ref info), IntPtr.Zero, 976, '\u03CB');
			}
		}
	}
}
