/*
 * Offers small array helpers that copy into new arrays or lists without changing their inputs,
 * plus one-line wrappers over WinForms, regex, date parsing and environment calls. The array
 * helpers do not depend on one another. The static constructor runs Record.Initialize before any
 * member is first used.
 */
namespace Helpers
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	
	
	internal static partial class ArrayAndUiHelpers
	{
		internal delegate TResult BinaryFolder<T1, T2, TResult>(T1 first, T2 second);
		
		internal static T[] ConcatArrays<T>(T[] first, T[] second)
		{
			// A null array counts as length zero, so ConcatArrays(null, null) returns an empty
			// array.
			int firstLength = first != null ? first.Length : 0;
			int secondLength = second != null ? second.Length : 0;
			T[] result = new T[firstLength + secondLength];
			if (firstLength > 0)
			{
				first.CopyTo(result, 0);
			}
			if (secondLength > 0)
			{
				// The second array starts right after the first; with lengths 2 and 3 it fills
				// indices 2 to 4.
				second.CopyTo(result, firstLength);
			}
			return result;
		}
		
		internal static T[] SkipFirst<T>(T[] items, int count)
		{
			// An oversized count is clamped, so skipping 5 from three items returns an empty
			// array.
			if (items.Length < count)
			{
				count = items.Length;
			}
			T[] result = new T[items.Length - count];
			int target = 0;
			for (int source = count; source < items.Length; source++)
			{
				result[target] = items[source];
				target++;
			}
			return result;
		}
		
		internal static T[] TakeFirst<T>(T[] items, int count)
		{
			if (items.Length < count)
			{
				count = items.Length;
			}
			// After clamping, taking 5 from three items copies all three.
			T[] result = new T[count];
			for (int index = 0; index < count; index++)
			{
				result[index] = items[index];
			}
			return result;
		}
		
		internal static T[] Reverse<T>(T[] items)
		{
			T[] result = new T[items.Length];
			int target = 0;
			// Walks from the last index down to 0, so {1,2,3} becomes {3,2,1}.
			for (int source = items.Length - 1; source > -1; source--)
			{
				result[target] = items[source];
				target++;
			}
			return result;
		}
		
		internal static T Aggregate<T>(T[] items, T seed, ArrayAndUiHelpers.BinaryFolder<T, T, T> folder)
		{
			// Folds left to right: with seed 0 and addition, {1,2,3} gives ((0+1)+2)+3 = 6; an
			// empty array returns the seed.
			T result = seed;
			for (int index = 0; index < items.Length; index++)
			{
				result = folder(result, items[index]);
			}
			return result;
		}
		
		internal static List<T> NonNullToList<T>(T[] items)
		{
			List<T> list = new List<T>();
			for (int index = 0; index < items.Length; index++)
			{
				T item = items[index];
				// For non-nullable value types this test always passes.
				if (item != null)
				{
					list.Add(item);
				}
			}
			return list;
		}
		
		static ArrayAndUiHelpers()
		{
			Record.Initialize();
		}
		
		internal static void SetEnabledAndVisible<T0>(T0 control, bool value, char check1, int check2) where T0 : Control
		{
			control.Enabled = value;
			control.Visible = value;
		}
		
		internal static Match MatchInput<T0, T1>(T0 regex, T1 input, int check1, short check2) where T0 : Regex where T1 : class
		{
			// The input is cast to string, so any other reference type throws
			// InvalidCastException.
			return regex.Match((string)(object)input);
		}
		
		internal static Color ResolveControlColor(char check1, short check2)
		{
			return SystemColors.Control;
		}
		
		internal static IEnumerator GetNodeEnumerator<T0>(T0 nodes, char check1, char check2) where T0 : TreeNodeCollection
		{
			return nodes.GetEnumerator();
		}
		
		internal static DateTime ParseDate<T0>(T0 text, short check1, short check2) where T0 : class
		{
			return DateTime.Parse((string)(object)text);
		}
		
		internal static void ConfigureListView<T0>(T0 listView, bool value, short check1, short check2) where T0 : ListView
		{
			listView.UseCompatibleStateImageBehavior = value;
			listView.GridLines = value;
		}
		
		internal static string GetSystemDirectory(char check1, char check2)
		{
			return Environment.SystemDirectory;
		}
	}
}
