/*
 * Keeps a list of AppLauncher objects behind one holder and routes every mutation and query
 * through the same pattern: get a sync root for the list from GetSyncRoot, pass it to RunLocked,
 * do the work in a try block, and call Monitor.Exit on that root in finally. The constructor
 * stores the ArrayList returned by Synchronize in the holder, and every member after that reads
 * holder.items. Lookups scan by index, some from the end backwards. The static helpers below the
 * list members are thin generic wrappers over WinForms, reflection and string calls.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

#nullable disable
namespace MediaGrabber;

public class ThreadSafeList {
  /// <summary>
  /// Holds the single ArrayList shared by all members; nothing else here replaces it after
  /// construction.
  /// </summary>
  private Monitor2.ItemHolder holder = new Monitor2.ItemHolder();

  /// <summary>
  /// Returns the stored list itself without taking the sync root, unlike the other members.
  /// </summary>
  public ArrayList Items {
    get {
      return this.holder.items;
    }
  }

  /// <summary>
  /// The runtime runs this before the first instance is built or any static member is used, so
  /// RegisterResourceResolver is called first.
  /// </summary>
  static ThreadSafeList() {
    OptionsPanel.RegisterResourceResolver();
  }

  public ThreadSafeList() {
    object local1 = DownloadQueue.Synchronize<ArrayList>(new ArrayList(), 'κ', 921);
    this.holder.items = (ArrayList) local1;
  }

  public void Add(AppLauncher launcher) {
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 654, 705), 507, 'Ɣ');
    try {
      UiHelpers.AddListItem<ArrayList, object>(this.holder.items, launcher, 54, 109);
    }
    finally {
      // Sits in finally so the monitor is released even when AddListItem throws.
      Monitor.Exit(syncRoot);
    }
  }

  public void RemoveAt(int index) {
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 334, 257), 124, '\u0013');
    try {
      this.holder.items.RemoveAt(index);
    }
    finally {
      Monitor.Exit(syncRoot);
    }
  }

  public void Remove(AppLauncher launcher) {
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 399, 448), 626, 'ȝ');
    try {
      this.holder.items.Remove(launcher);
    }
    finally {
      Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Expects a nonempty list: with no items the computed index is -1.
  /// </summary>
  public AppLauncher Pop() {
    int index;
    object launcher;
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 928, 1007), 390, 'ǩ');
    try {
      // Takes the last item, so with a list of five items index 4 is read and then removed, giving
      // stack order.
      index = DownloadQueue.CountItems<ArrayList>(this.holder.items, '\u030F', '\u0315') - 1;
      launcher = (AppLauncher) UiHelpers.GetListItem<ArrayList>(this.holder.items, index, 'ɷ', 572);
      this.holder.items.RemoveAt(index);
    }
    finally {
      Monitor.Exit(syncRoot);
    }
    // The explicit cast above already throws InvalidCastException for an item that is not an
    // AppLauncher, so this as yields the same reference.
    return launcher as AppLauncher;
  }

  public void Clear() {
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 41, 102), 817, '\u035E');
    try {
      this.holder.items.Clear();
    }
    finally {
      Monitor.Exit(syncRoot);
    }
  }

  public int Count() {
    object syncRoot;
    int num;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 404, 475), 236, '\u0083');
    try {
      num = DownloadQueue.CountItems<ArrayList>(this.holder.items, '«', '±');
    }
    finally {
      Monitor.Exit(syncRoot);
    }
    return num;
  }

  /// <summary>
  /// A null name never matches, so the result is then false; the early return still runs both
  /// finally blocks, disposing the enumerator and exiting the monitor.
  /// </summary>
  public bool Contains(string name) {
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 305, 382), 416, 'Ǐ');
    try {
      IEnumerator enumerator = PageCache.GetEnumeratorOf<ArrayList>(this.holder.items, 672, 676);
      try {
        while (enumerator.MoveNext()) {
          AppLauncher launcher = (AppLauncher) enumerator.Current;
          if (name != null && launcher.Spec != null && DialButton.TextMatches<string, string>(name, launcher.Spec.ap, 978, 'Ϩ'))
            return true;
        }
      }
      finally {
        IDisposable disposable = enumerator as IDisposable;
        if (disposable != null)
          disposable.Dispose();
      }
      return false;
    }
    finally {
      Monitor.Exit(syncRoot);
    }
  }

  public int IndexOf(AppLauncher launcher) {
    object syncRoot;
    int num2;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 446, 497), 601, 'ȶ');
    try {
      num2 = -1;
      // Scans from the end and compares references, so for the list a, b, a the call IndexOf(a)
      // returns 2, not 0.
      for (int index = DownloadQueue.CountItems<ArrayList>(this.holder.items, 'ż', 'Ŧ') - 1; index >= 0; --index) {
        object candidate = UiHelpers.GetListItem<ArrayList>(this.holder.items, index, 'I', 2) as AppLauncher;
        if (candidate == launcher) {
          num2 = index;
          break;
        }
      }
    }
    finally {
      Monitor.Exit(syncRoot);
    }
    return num2;
  }

  /// <summary>
  /// Searches backwards from start down to 0 and returns the first index whose Item.Resolution
  /// equals the argument, or -1.
  /// </summary>
  public int FindIndexFrom(Severity resolution, int start) {
    object syncRoot;
    int num;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 801, 878), 557, 'ɂ');
    try {
      num = -1;
      // A start at or past the count gives -1 without scanning; a negative start also gives -1
      // because the loop never runs.
      if (start < DownloadQueue.CountItems<ArrayList>(this.holder.items, 'Ɠ', 'Ɖ')) {
        for (int index = start; index >= 0; --index) {
          AppLauncher launcher = UiHelpers.GetListItem<ArrayList>(this.holder.items, index, 'Ó', 152) as AppLauncher;
          // Entries that are not AppLauncher or that have no Item are skipped rather than failing
          // the scan.
          if (launcher == null)
            continue;
          if (launcher.Item == null)
            continue;
          if (launcher.Item.Resolution == resolution) {
            num = index;
            break;
          }
        }
      }
    }
    finally {
      Monitor.Exit(syncRoot);
    }
    return num;
  }

  /// <summary>
  /// Returns null for an empty list.
  /// </summary>
  public string[] ToPairArray() {
    string[] array = null;
    object syncRoot;
    ConfirmDialog.RunLocked<object>(syncRoot = RegistrySettings.GetSyncRoot<ArrayList>(this.holder.items, 546, 621), 765, 'ʒ');
    try {
      if (DownloadQueue.CountItems<ArrayList>(this.holder.items, '\'', '=') != 0) {
        // Slots 0 and 1 stay null; item i fills 2i+2 with Spec.ap and 2i+3 with Spec.Ⴍ, so two
        // items give a length of 6 using slots 2 to 5.
        array = new string[DownloadQueue.CountItems<ArrayList>(this.holder.items, '˽', '˧') * 2 + 2];
        int num = DownloadQueue.CountItems<ArrayList>(this.holder.items, 'G', ']');
        for (int index = 0; index < num; ++index)
        {
          AppLauncher launcher = (AppLauncher) UiHelpers.GetListItem<ArrayList>(this.holder.items, index, 'Ώ', 964);
          array[index * 2 + 2] = launcher.Spec.ap;
          array[index * 2 + 3] = launcher.Spec.Ⴍ;
        }
      }
    }
    finally {
      Monitor.Exit(syncRoot);
    }
    return array;
  }

  /// <summary>
  /// In these wrappers the check and seed arguments are not read by the body.
  /// </summary>
  internal static void SetCheckedState<T0>(T0 checkBox, bool isChecked, char check, int seed) where T0 : CheckBox {
    checkBox.Checked = isChecked;
  }

  internal static int ParseInt<T0>(T0 value, short check, int seed) where T0 : class {
    // Throws InvalidCastException when value is not a string and FormatException when its text is
    // not an integer.
    return int.Parse((string) (object) value);
  }

  internal static string GetFileName<T0>(T0 module, char check, int seed) where T0 : ProcessModule {
    return module.FileName;
  }

  /// <summary>
  /// Returns -1 when the character does not occur.
  /// </summary>
  internal static int LastIndexOfChar<T0>(T0 text, char value, int check, int seed) where T0 : class {
    return ((string) (object) text).LastIndexOf(value);
  }

  internal static void SetTabIndex<T0>(T0 pictureBox, int tabIndex, char check, short seed) where T0 : PictureBox {
    pictureBox.TabIndex = tabIndex;
  }

  internal static Assembly CurrentAssembly(short check, short seed) {
    return Assembly.GetExecutingAssembly();
  }

  internal static Encoding GetUtf8Encoding(char check, int seed) {
    return Encoding.UTF8;
  }

  internal static void SetToolTipText<T0, T1, T2>(T0 toolTip, T1 control, T2 text, char check, int seed)
    where T0 : ToolTip
    where T1 : Control
    where T2 : class
  {
    toolTip.SetToolTip(control, (string) (object) text);
  }

  internal static ListView.SelectedListViewItemCollection GetSelectedItems<T0>(T0 listView, int check, int seed) where T0 : ListView {
    return listView.SelectedItems;
  }
}
