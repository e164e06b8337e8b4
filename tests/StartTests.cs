using System;
using System.Drawing;
using System.Windows.Forms;
using App.Settings;
using Helpers;
using Microsoft.Win32;
using Xunit;

public class StartTests
{
    // Runs action on the UI thread's next timer tick (modal dialogs and Application.Run block the test).
    private static void After(int ms, Action action)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = ms;
        timer.Tick += delegate { timer.Stop(); timer.Dispose(); action(); };
        timer.Start();
    }

    // Exit closes the program's registry keys; later tests in this process need them open again.
    private static void ReopenRegistry()
    {
        MainForm.RunKeyUser = Registry.CurrentUser.CreateSubKey(@"Software\" + MainForm.AppFolderName);
        MainForm.RunKeyMachine = Registry.LocalMachine.CreateSubKey(@"Software\" + MainForm.AppFolderName);
    }

    [Fact]
    public void StartShowsTheWindowAndFileExitKeepsItsBoundsForTheNextStart()
    {
        Point location = new Point(120, 90);
        Size size = new Size(820, 460); // above the window's minimum size
        bool usable = false;
        Exception error = null;
        // Cancel on the registration dialog, as an unregistered user does.
        After(300, delegate
        {
            foreach (Form open in Application.OpenForms)
                if (open is SplashForm2)
                {
                    open.CancelButton.PerformClick();
                    break;
                }
        });
        try
        {
            MainForm form = MainForm.CreateForm(false);
            // No downloads: Exit must still save.
            form.GetSettingsStore().Added.Clear();
            form.GetSettingsStore().Removed.Clear();
            form.Shown += delegate
            {
                After(100, delegate
                {
                    try
                    {
                        usable = form.Enabled && form.Visible;
                        form.WindowState = FormWindowState.Normal;
                        form.Location = location;
                        form.ClientSize = size;
                        form.Menu.MenuItems[0].MenuItems[6].PerformClick(); // File > Exit
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                        Application.Exit();
                    }
                });
            };
            MainForm.RunForm(form, false, null);
        }
        finally
        {
            ReopenRegistry();
        }
        Assert.Null(error);
        Assert.True(usable);
        WindowSettings saved = new WindowSettings();
        saved.LoadSettings();
        Assert.Equal(location, saved.Location);
        Assert.Equal(size, saved.WindowSize);
        // The next start puts the window back where and as large as it was.
        using (MainForm next = MainForm.CreateForm(true))
        {
            Assert.Equal(location, next.Location);
            Assert.Equal(size, next.ClientSize);
        }
    }

    [Fact]
    public void SavingTheStoresAddsNoKeyThatLoadsAsADownload()
    {
        // Every subkey of the machine key loads as a download (LoadStartupEntries); the cookies
        // kept there once came back as a failed download dated today.
        MainForm.RunKeyMachine.DeleteSubKeyTree("Cookies", false);
        string[] before = MainForm.RunKeyMachine.GetSubKeyNames();
        ResourceHost.Create().Save(); // what the 5 s tick and Exit save
        Assert.Equal(before, MainForm.RunKeyMachine.GetSubKeyNames());
    }
}
