using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
    public partial class BrowserScanner
    {
        // URL history of the add-download dialog (UrlCookieForm), newest first.
        public ArrayList Urls = new ArrayList();
        public bool RememberUrls = true;

        public void AddUrl(string url)
        {
            if (url == null)
                return;
            Urls.Remove(url);
            Urls.Insert(0, url);
        }

        public void SelectUrl(string url)
        {
            // A picked entry moves to the top of the list.
            if (Urls.Contains(url))
                AddUrl(url);
        }

        public void LoadBrowserList()
        {
            try
            {
                RegistryKey key = MainForm.RunKeyUser.CreateSubKey("Urls");
                RememberUrls = (int)key.GetValue("RememberUrls", 1) != 0;
                Urls = new ArrayList();
                for (int i = 0; key.GetValue(i.ToString()) != null; i++)
                    Urls.Add((string)key.GetValue(i.ToString()));
                key.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
            }
        }

        public void SaveToRegistry()
        {
            try
            {
                try
                {
                    // Drops entries left from a longer list.
                    MainForm.RunKeyUser.DeleteSubKeyTree("Urls");
                }
                catch
                {
                }
                RegistryKey key = MainForm.RunKeyUser.CreateSubKey("Urls");
                key.SetValue("RememberUrls", RememberUrls ? 1 : 0);
                for (int i = 0; i < Urls.Count; i++)
                    key.SetValue(i.ToString(), (string)Urls[i]);
                key.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured: " + ex.Message + " at \r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// CookieEditDialog's controls.
        /// </summary>
        public class FormControls
        {
            public System.ComponentModel.Container ComponentContainer;
            public TextBox PathTextBox;
            public System.Windows.Forms.Label InfoLabel;
            public System.Windows.Forms.Label TitleLabel;
            public System.Windows.Forms.Label StatusLabel;
            public Button OkButton;
            public Button CancelButton;
        }

        internal static string ConcatStrings<T0, T1>(T0 first, T1 second, int key1, int key2) where T0 : class where T1 : class
        {
            if ((key1 ^ key2) != 118)
            {
                return null;
            }
            return string.Concat((string)(object)first, (string)(object)second);
        }

        internal static void EmitConstructorCall<T0, T1>(T1 generator, OpCode opCode, T0 constructor, char key1, int key2) where T0 : ConstructorInfo where T1 : ILGenerator
        {
            if ((key1 ^ key2) != 123)
            {
                return;
            }
            generator.Emit(opCode, constructor);
        }

        internal static Control.ControlCollection GetControls<T0>(T0 control, int key1, char key2) where T0 : Control
        {
            if ((key1 ^ key2) != 37)
            {
                return null;
            }
            return control.Controls;
        }

        internal static void SetTabStop<T0>(T0 control, bool tabStop, int key1, int key2) where T0 : Control
        {
            if ((key1 ^ key2) != 32)
            {
                return;
            }
            control.TabStop = tabStop;
        }
    }
}
