/*
 * Runs the form only if a named mutex can be taken without waiting, and releases that mutex when
 * the application exits.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
	public class SingleInstanceLauncher
	{
		private static Mutex instanceMutex;

		static SingleInstanceLauncher()
		{
			OptionsPanel.EnsureResolverHooked();
		}

		public static void RunSingleInstance(Form form)
		{
			if (!TryAcquire())
			{
				return;
			}
			// The exit handler is registered only after acquiring, so it never releases a mutex
			// that was not taken.
			Application.ApplicationExit += new EventHandler(OnApplicationExit);
			Application.Run(form);
		}

		public static bool TryAcquire()
		{
			bool acquired = false;
			if (instanceMutex == null)
			{
				instanceMutex = new Mutex(false, FileListModel.FileListItem.GetString(196, 135));
			}
			// A zero timeout returns at once, giving false when another holder owns the mutex.
			acquired = instanceMutex.WaitOne(TimeSpan.Zero, false);
			return acquired;
		}

		private static void OnApplicationExit(Object sender, EventArgs e)
		{
			instanceMutex.ReleaseMutex();
			instanceMutex.Close();
		}
	}
}
