/*
 * Keeps download items in two lists by state: Stopped items go in Removed, every other state in
 * Added, and Pending separately records items moved to Paused. AddToState and Transition place
 * items and set their State, while PopItem, MarkUnchanged and ResetState take them out and set
 * them to Idle. Queries by state branch the same way: Stopped reads Removed directly, and other
 * states scan Added for a matching State. Only some members lock on the instance, and combined
 * views list Removed before Added.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Web;

namespace Helpers
{
	public class ChangeTracker
	{
		/// <summary>
		/// Forwards its four keys unchanged to StringDecoder.LookupString and returns that result.
		/// </summary>
		internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

		public ArrayList Added;

		public ArrayList Removed;

		/// <summary>
		/// AddToState and Transition add an item here on a move to Paused, and only Transition to
		/// another state takes it out; PopItem, MarkUnchanged and ResetState leave this list
		/// untouched.
		/// </summary>
		public ArrayList Pending;

		/// <summary>
		/// Every item, finished ones first; an empty list rather than null when there are none.
		/// </summary>
		public ArrayList GetItems()
		{
			ArrayList all = GetAllItems();
			return all != null ? all : new ArrayList();
		}

		public ChangeTracker()
		{
			Added = new ArrayList();
			Removed = new ArrayList();
			Pending = new ArrayList();
		}

		/// <summary>
		/// Copies only items whose IsVerified is set, and a null source adds nothing. Each element
		/// is cast with as, so an entry that is not a DownloadItem reads IsVerified through null
		/// and throws.
		/// </summary>
		private void AddVerified(ArrayList target, ICollection source)
		{
			if (source == null)
			{
				return;
			}
			foreach (object item in source)
			{
				if (!(item as DownloadItem).IsVerified)
				{
					continue;
				}
				target.Add(item as DownloadItem);
			}
		}

		public ArrayList CopyAdded()
		{
			ArrayList result = new ArrayList();
			AddVerified(result, Added);
			// When nothing in Added is verified, this falls back to a copy of all of Added, so the
			// result is empty only if Added is empty. For example, two unverified items give back
			// both.
			if (result.Count == 0)
			{
				result.AddRange(Added);
			}
			return result;
		}

		public ArrayList GetAdded()
		{
			return CopyAdded();
		}

		/// <summary>
		/// Returns true at the first item whose State equals state, and false for an empty array.
		/// </summary>
		public static bool ContainsState(DownloadItem[] items, DownloadItem.DownloadState state)
		{
			foreach (DownloadItem item in items)
			{
				if (item.State != state)
				{
					continue;
				}
				return true;
			}
			return false;
		}

		public DownloadItem FindByKey(string key)
		{
			lock (this)
			{
				// Added is searched before Removed, so if both hold an item with the same Name,
				// the one in Added is returned.
				foreach (ArrayList list in new ArrayList[2] { Added, Removed })
				{
					foreach (DownloadItem item in list)
					{
						if (item.Name == key)
						{
							return item;
						}
					}
				}
				return null;
			}
		}

		public ArrayList GetFiltered(FileTreePanel.NodeKind kind, AppSettings settings)
		{
			ArrayList result;
			ArrayList items = new ArrayList();
			lock (this)
			{
				// Root yields Removed then Added, Folder and Archive yield only Added, and
				// Document yields only Removed; any other kind throws.
				switch (kind)
				{
				case FileTreePanel.NodeKind.Root:
					items.AddRange(Removed);
					items.AddRange(Added);
					break;
				case FileTreePanel.NodeKind.Folder:
					items.AddRange(Added);
					break;
				case FileTreePanel.NodeKind.Document:
					items.AddRange(Removed);
					break;
				case FileTreePanel.NodeKind.Archive:
					items.AddRange(Added);
					break;
				default:
					throw new Exception(ResourceHost.DecodeString(null, 1600164498, 'à', 8));
				}
				// When settings is given, only items whose Rank equals settings.Level are kept, in
				// their existing order.
				if (settings == null)
				{
					result = items;
				}
				else
				{
					ArrayList filtered = new ArrayList();
					foreach (DownloadItem item in items)
					{
						if (item.Rank == settings.Level)
						{
							filtered.Add(item);
						}
					}
					items.Clear();
					result = filtered;
				}
			}
			return result;
		}

		public ArrayList GetItemsInState(DownloadItem.DownloadState state)
		{
			// For Stopped this returns the live Removed list rather than a copy, so changes the
			// caller makes alter the tracker; other states get a new list.
			if (state == DownloadItem.DownloadState.Stopped)
			{
				return Removed;
			}
			ArrayList result = new ArrayList();
			foreach (DownloadItem item in Added)
			{
				if (item.State == state)
				{
					result.Add(item);
				}
			}
			return result;
		}

		public ArrayList GetAllItems()
		{
			ArrayList result;
			lock (this)
			{
				// Returns null rather than an empty list when both lists are empty; GetItems turns
				// that null into an empty list.
				if (Added.Count + Removed.Count == 0)
				{
					result = null;
				}
				else
				{
					ArrayList all = new ArrayList();
					all.AddRange(Removed);
					all.AddRange(Added);
					result = all;
				}
			}
			return result;
		}

		public void AddToState(DownloadItem.DownloadState state, DownloadItem item)
		{
			// Pending gets the item only on Paused and never twice, but Removed and Added are
			// appended to without any duplicate check.
			if (state == DownloadItem.DownloadState.Paused && !Pending.Contains(item))
			{
				Pending.Add(item);
			}
			item.State = state;
			if (state == DownloadItem.DownloadState.Stopped)
			{
				Removed.Add(item);
				return;
			}
			Added.Add(item);
		}

		public DownloadItem PopItem(DownloadItem.DownloadState state)
		{
			ArrayList list = Added;
			int index = -1;
			// Stopped takes the head of Removed, and other states take the first matching item in
			// Added. Either way the item is set to Idle and removed, and null comes back when
			// nothing matches.
			if (state == DownloadItem.DownloadState.Stopped)
			{
				list = Removed;
				if (list.Count > 0)
				{
					index = 0;
				}
			}
			else
			{
				for (int i = 0; i < Added.Count; i++)
				{
					if ((Added[i] as DownloadItem).State == state)
					{
						index = i;
						break;
					}
				}
			}
			if (index == -1)
			{
				return null;
			}
			DownloadItem item = list[index] as DownloadItem;
			item.State = DownloadItem.DownloadState.Idle;
			list.RemoveAt(index);
			return item;
		}

		public void MarkUnchanged(DownloadItem item)
		{
			lock (this)
			{
				// The list is chosen from the item's current State, so this must run before that
				// State changes. The item becomes Idle even if it was in neither list.
				ArrayList list = ((item.State != DownloadItem.DownloadState.Stopped) ? Added : Removed);
				list.Remove(item);
				item.State = DownloadItem.DownloadState.Idle;
			}
		}

		public void Transition(DownloadItem item, DownloadItem.DownloadState newState)
		{
			// When the state is unchanged this returns at once, so Pending and both lists stay as
			// they are.
			if (item.State == newState)
			{
				return;
			}
			if (newState == DownloadItem.DownloadState.Paused)
			{
				if (!Pending.Contains(item))
				{
					Pending.Add(item);
				}
			}
			else
			{
				Pending.Remove(item);
			}
			// For Stopped the item leaves Added and is appended to Removed. Because its State is
			// now Stopped, the next block also runs, removing it and appending it again, so it
			// ends up once at the end of Removed.
			if (newState == DownloadItem.DownloadState.Stopped)
			{
				Added.Remove(item);
				item.State = DownloadItem.DownloadState.Stopped;
				AddToState(newState, item);
			}
			// Leaving Stopped, the item is taken out of Removed and appended to Added with its new
			// state.
			if (item.State == DownloadItem.DownloadState.Stopped)
			{
				Removed.Remove(item);
				item.State = newState;
				AddToState(newState, item);
			}
			item.State = newState;
		}

		public DownloadItem FindFirstInState(DownloadItem.DownloadState state)
		{
			// Branches the same way as PopItem but leaves the item in place and keeps its State.
			if (state == DownloadItem.DownloadState.Stopped)
			{
				if (Removed.Count > 0)
				{
					return (DownloadItem)Removed[0];
				}
				return null;
			}
			foreach (DownloadItem item in Added)
			{
				if (item.State == state)
				{
					return item;
				}
			}
			return null;
		}

		public void ResetState(DownloadItem.DownloadState state)
		{
			// Stopped clears Removed without touching any item's State. Other states iterate a
			// ToArray snapshot, because removing from Added while enumerating it would throw.
			if (state == DownloadItem.DownloadState.Stopped)
			{
				Removed.Clear();
				return;
			}
			foreach (DownloadItem item in Added.ToArray())
			{
				if (item.State == state)
				{
					item.State = DownloadItem.DownloadState.Idle;
					Added.Remove(item);
				}
			}
		}

		public int CountInState(DownloadItem.DownloadState state)
		{
			if (state == DownloadItem.DownloadState.Stopped)
			{
				return Removed.Count;
			}
			int count = 0;
			foreach (DownloadItem item in Added)
			{
				if (item.State == state)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// True only when some item in Added is Failed and not verified.
		/// </summary>
		public bool HasAdded()
		{
			foreach (DownloadItem item in Added)
			{
				if (item.State != DownloadItem.DownloadState.Failed)
				{
					continue;
				}
				if (!item.IsVerified)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasPendingChanges()
		{
			bool result = false;
			lock (this)
			{
				// True when either Added or Pending is non-empty, whatever the states of the
				// items.
				if (Added.Count == 0 && Pending.Count == 0)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		public bool HasPendingItems()
		{
			bool result = default(bool);
			lock (this)
			{
				result = ((Pending.Count > 0) ? true : false);
			}
			return result;
		}

		public bool HasModifications()
		{
			bool result = default(bool);
			lock (this)
			{
				// True when Pending has items or Added holds an item whose State is Paused.
				if (Pending.Count > 0 || CountInState(DownloadItem.DownloadState.Paused) > 0)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		public DownloadItem FindItem(string name, string owner, bool searchRemoved)
		{
			// A non-null name matches on Name and ignores owner; otherwise the match is on Owner.
			// Items whose compared value is null never match.
			ArrayList list = (searchRemoved ? Removed : Added);
			bool useName = name != null;
			string target = (useName ? name : owner);
			foreach (DownloadItem item in list)
			{
				string value = (useName ? item.Name : item.Owner);
				if (value != null && value == target)
				{
					return item;
				}
			}
			return null;
		}

		internal void MoveItem(int from, int to, bool shift)
		{
			// With shift, the item moves to index to and the items in between slide over; without
			// it, the two entries swap. For example, [A,B,C] from 2 to 0 gives [C,A,B] with shift
			// and [C,B,A] without it.
			if (shift)
			{
				object item = Added[from];
				Added.RemoveAt(from);
				Added.Insert(to, item);
			}
			else
			{
				object other = Added[to];
				Added[to] = Added[from];
				Added[from] = other;
			}
		}

		internal int InsertAddedAt(int index, bool shift)
		{
			// Index 0, or an index past the end, is returned unchanged. Shift sends the item to
			// the front; otherwise it swaps one step up, so index 2 becomes 1.
			if (index <= 0 || index > Added.Count - 1)
			{
				return index;
			}
			int newIndex = (shift ? 0 : (index - 1));
			MoveItem(index, newIndex, shift);
			return newIndex;
		}

		internal int ReplaceAddedAt(int index, bool shift)
		{
			// The last index, or an index out of range, is returned unchanged. Shift sends the
			// item to the end; for example, with Count 4, index 1 moves to 3 and 3 is returned.
			if (index < 0 || index >= Added.Count - 1)
			{
				return index;
			}
			int newIndex = (shift ? (Added.Count - 1) : (index + 1));
			MoveItem(index, newIndex, shift);
			return newIndex;
		}
	}
}
