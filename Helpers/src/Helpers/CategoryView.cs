/*
 * Routes clicks from the tree panel's menu items and action button to handlers that read the
 * panel's selected data and update the main form's stores and the tree. Adding a category puts it
 * in the toolbar store and the tree, then on a Yes answer ranks matching settings items by its
 * level. Removing sets the rank of items tied to its level to 0xff before dropping the entry and
 * its node. Static helpers at the end wrap single control calls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;


namespace Helpers
{
	public class CategoryView : IChangeListener
	{
		public const string ConfirmRemoveMessage = "Are you sure you want to remove this category?";


		/// <summary>
		/// Holds the panel as FirstValue and the main form as SecondValue; only the constructor
		/// sets them.
		/// </summary>
		private ControlHelpers.ContextState context = new ControlHelpers.ContextState();


		public CategoryView(MainForm mainForm, FileTreePanel panel)
		{
			context.SecondValue = mainForm;
			context.FirstValue = panel;
		}


		/// <summary>
		/// Compares the sender by reference with the panel's controls, runs the first match's
		/// handler and returns; any other sender does nothing.
		/// </summary>
		public void Notify(object sender, EventArgs e)
		{
			if (sender == context.FirstValue.openMenuItem)
			{
				ShowConfirmation();
				return;
			}
			if (sender == context.FirstValue.deleteMenuItem)
			{
				UpdateCategory();
				return;
			}
			if (sender == context.FirstValue.pasteMenuItem)
			{
				ShowCategoryDialog(context.SecondValue);
				return;
			}
			if (sender == context.FirstValue.propertiesMenuItem)
			{
				ConfirmAndRemove();
				return;
			}
			if (sender == context.FirstValue.actionButton)
			{
				CloseDialog();
				return;
			}
		}


		public void CloseDialog()
		{
			context.SecondValue.downloadsView.EnableItemSelection(true);
		}


		public void ShowConfirmation()
		{
			// An AppSettings selection supplies its UserName; any other selection, null included,
			// falls back to the notify store's custom folder path before the suffix is appended.
			Object topic = context.FirstValue.GetSelectedData();
			string name = null;
			if (topic is AppSettings)
			{
				name = ((AppSettings)topic).UserName;
			}
			else
			{
				name = context.SecondValue.GetNotifyStore().Folders.CustomPath;
			}
			DownloadMenuForm.OpenFileLocation(context.SecondValue, TextEventArgs.ConcatStrings(name, ProgramList.DecodeString(2119982875, null, 12, 5), 977, 897));
		}


		public void UpdateCategory()
		{
			Object drag = context.FirstValue.GetSelectedData();
			CategoryForm name = new CategoryForm(drag as AppSettings);
			// Any result other than OK leaves the selected category unchanged.
			if (DialogResult.OK != name.ShowDialog(context.SecondValue))
			{
				return;
			}
			// Copies the three fields onto the selected object itself, so holders of that object
			// see the edit, then rebuilds the node's children.
			Object edit = name.BuildCategory();
			((AppSettings)drag).HostName = ((AppSettings)edit).HostName;
			((AppSettings)drag).Tokens = ((AppSettings)edit).Tokens;
			((AppSettings)drag).UserName = ((AppSettings)edit).UserName;
			context.FirstValue.RebuildChildren(context.FirstValue.GetSelectedNode());
		}


		public void ShowCategoryDialog(Form owner)
		{
			CategoryForm conf = new CategoryForm(context.SecondValue);
			if (DialogResult.OK != conf.ShowDialog(owner))
			{
				return;
			}
			AppSettings dirDown = conf.BuildCategory();

			// The entry is stored before the prompt, so answering No still keeps the new category;
			// only the re-ranking waits on Yes.
			context.SecondValue.GetToolbarStore().AddEntry(dirDown);
			context.FirstValue.AddTreeNode(dirDown);

			string caption = SocketWebResponse.DecodeString(1, 30, 7, 1544756330);
			// The prompt text joins five parts: fixed strings around the category's tokens (joined
			// with a separator) and its host name.
			string[] str = new string[5];
			str[0] = FileDownloader.AbortTransferException.ReadLookupString(1382833775, null, 1);
			str[1] = string.Join(StringDecoder.LookupString(242928799, 1, typeof(GeneratedAttribute), 14L), dirDown.Tokens);
			str[2] = ImageResources.DecryptString(5, 875230225, '0');
			str[3] = dirDown.HostName;
			str[4] = MenuPresenter.ResolveString(5, typeof(ControlHolder.Nested), 571028082, null);
			if (DialogResult.Yes != MessageDialog.ShowMessageBox(owner, null, caption, string.Concat(str), null, ImageResources.DecryptString(3, 875230701, '¡'), SocketWebResponse.DecodeString(19, 7, 7, 1544756248), false, 0, false, null))
			{
				return;
			}
			ICollection topic = context.SecondValue.GetSettingsStore().GetItems();
			foreach (DownloadItem book in (ArrayList)topic)
			{
				// Each settings item whose name matches the new category takes its Level as Rank.
				if (ProgramList.MatchesKey(book.Name, dirDown))
				{
					book.Rank = dirDown.Level;
				}
			}
		}


		public void ConfirmAndRemove()
		{
			// Asks only when the ConfirmRemove setting is on; with it off, removal goes ahead
			// unasked.
			if (context.SecondValue.GetNotifyStore().Prompts.ConfirmRemove
				&& DialogResult.No == WinFormsHelpers.ShowMessageBox<string, IWin32Window, string>(context.SecondValue, SymmetricEncryptor.GetCachedString(1, 14L, 231393263, 11), ProfileEditorForm.Decode(1869459949, 7L, 4, null), MessageBoxButtons.YesNo, 668, 675))
			{
				return;
			}
			Object drag = context.FirstValue.GetSelectedData();
			ICollection topic = context.SecondValue.GetSettingsStore().GetItems();
			foreach (DownloadItem book in (ArrayList)topic)
			{
				// For a category at Level 3, every item with Rank 3 becomes 255; other ranks stay.
				if (book.Rank == ((AppSettings)drag).Level)
				{
					book.Rank = 0xff;
				}
			}
			context.SecondValue.GetToolbarStore().Entries.Remove((AppSettings)drag);
			context.FirstValue.RemoveSelectedNode();
		}


		static CategoryView()
		{
			// Runs once, before the type is first used.
			Record.Initialize();
		}


		internal static void SetControlName<TValue, TControl>(TControl control, TValue value, short seed, char key) where TValue : class where TControl : Control
		{
			// A non-null value that is not a string throws InvalidCastException; null clears the
			// name.
			control.Name = (string)(object)value;
		}


		internal static bool AreHandlesEqual(IntPtr first, nint second, short seed, char key)
		{
			return first == second;
		}


		internal static Size GetFormSize<TForm>(TForm form, char key, int seed) where TForm : Form
		{
			return form.Size;
		}


		internal static ListViewItem GetListViewItem<TList>(TList listView, int x, int y, char key, char seed) where TList : ListView
		{
			// Returns null when no item lies at those client coordinates.
			return listView.GetItemAt(x, y);
		}
	}
}
