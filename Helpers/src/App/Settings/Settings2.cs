namespace App.Settings
{
    using Microsoft.Win32;
    using System;
    using System.Globalization;
    using System.Net;
    using System.Windows.Forms;

    public class Settings2 : ICloneable
    {
        public bool StartWithWindows;
        public bool MinimizeToTray;
        public DateTime CreatedAt = DateTime.Now;
        public DateTime ModifiedAt = DateTime.Now;
        public byte FlagBits;
        public bool ConfirmOnExit;
        public DateTime LastRun = DateTime.Now;

        public void CopyFrom(Settings2 other)
        {
            // A null source leaves every field unchanged.
            if (other == null)
            {
                return;
            }
            this.FlagBits = other.FlagBits;
            this.StartWithWindows = other.StartWithWindows;
            this.MinimizeToTray = other.MinimizeToTray;
            this.ModifiedAt = other.ModifiedAt;
            this.CreatedAt = other.CreatedAt;
            this.ConfirmOnExit = other.ConfirmOnExit;
            this.LastRun = other.LastRun;
        }

        public object Clone()
        {
            Settings2 copy = new Settings2();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Packs the flags into bits 0 to 6 with bit 7 left clear, e.g. only first and third set
        /// gives 5.
        /// </summary>
        public static byte PackFlags(bool first, bool second, bool third, bool fourth, bool fifth, bool sixth, bool seventh) =>
            (byte) ((first ? 1 : 0) |
            (second ? 2 : 0) |
            (third ? 4 : 0) |
            (fourth ? 8 : 0) |
            (fifth ? 0x10 : 0) |
            (sixth ? 0x20 : 0) |
            (seventh ? 0x40 : 0));

        public bool[] GetFlags() =>
            UnpackFlags(this.FlagBits);

        /// <summary>
        /// Always returns seven entries, and bit 7 of the value is ignored.
        /// </summary>
        public static bool[] UnpackFlags(byte value) =>
            new bool[] {
                (value & 1) == 1,
                (value & 2) == 2,
                (value & 4) == 4,
                (value & 8) == 8,
                (value & 0x10) == 0x10,
                (value & 0x20) == 0x20,
                (value & 0x40) == 0x40
            };

        public void LoadFromRegistry()
        {
            // If a read fails, fields read before it keep their new values and later ones keep
            // their old ones.
            try
            {
                RegistryKey registryKey = MainForm.RunKeyUser;
                this.StartWithWindows = Shared.IsNonZero((int) registryKey.GetValue("FTimeEnabled", 0));
                this.MinimizeToTray = Shared.IsNonZero((int) registryKey.GetValue("FDateEnabled", 0));
                this.CreatedAt = (DateTime) Shared.ResolveValue(registryKey.GetValue("FTime", DateTime.Now.ToString()).ToString(), Shared.Channel.Secondary, DateTime.Now);
                // ModifiedAt starts equal to the loaded CreatedAt, so saving without a date change
                // writes back the same date.
                this.ModifiedAt = this.CreatedAt;
                // The registry value comes back boxed as an int, so it is unboxed to int first and
                // then cut to its low byte.
                this.FlagBits = (byte) (int) registryKey.GetValue("artp", 0);
                this.ConfirmOnExit = Shared.IsNonZero((int) registryKey.GetValue("sautdel", 0));
                this.LastRun = (DateTime) Shared.ResolveValue(registryKey.GetValue("lautdel", DateTime.Now.ToString()).ToString(), Shared.Channel.Secondary, DateTime.Now);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Get Error" + exception.Message + "---" + exception.StackTrace);
            }
        }

        public void SaveToRegistry()
        {
            try
            {
                RegistryKey registryKey = MainForm.RunKeyUser;
                registryKey.SetValue("FTimeEnabled", Shared.BoolToInt(this.StartWithWindows));
                registryKey.SetValue("FDateEnabled", Shared.BoolToInt(this.MinimizeToTray));
                // Takes the date from ModifiedAt and the time of day from CreatedAt, e.g.
                // ModifiedAt 2/3 with CreatedAt 09:15:00 gives 2/3 09:15:00.
                this.CreatedAt = new DateTime(this.ModifiedAt.Year, this.ModifiedAt.Month, this.ModifiedAt.Day, this.CreatedAt.Hour, this.CreatedAt.Minute, this.CreatedAt.Second);
                // DateTime.ToString() uses the current culture, so the stored text follows the
                // culture that wrote it.
                registryKey.SetValue("FTime", this.CreatedAt.ToString());
                registryKey.SetValue("artp", (int) this.FlagBits);
                registryKey.SetValue("sautdel", Shared.BoolToInt(this.ConfirmOnExit));
                registryKey.SetValue("lautdel", this.LastRun.ToString());
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Set Error" + exception.Message + "---" + exception.StackTrace);
            }
        }

        /// <summary>
        /// Runs the hook once, before the type is first used.
        /// </summary>
        static Settings2()
        {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// The helpers below act only when their two keys XOR to the fixed value, and otherwise
        /// return null or false or do nothing.
        /// </summary>
        internal static string ConcatText<T0, T1>(T1 first, T0 second, int key1, int key2) =>
            ((key1 ^ key2) - 40) == 0 ? string.Concat(first, second) : null;

        internal static bool IsEmptyText<T0>(T0 text, char key1, short key2) where T0 : class =>
            ((key2 ^ key1) - 0x4b) == 0 && string.IsNullOrEmpty(text as string);

        internal static NumberFormatInfo GetInvariantFormat(int key1, char key2) =>
            ((key1 ^ key2) - 8) == 0 ? NumberFormatInfo.InvariantInfo : null;

        internal static void ShutdownApp(int key1, int key2)
        {
            if (((key1 ^ key2) - 40) == 0)
            {
                Application.Exit();
            }
        }

        internal static void SetControlName<T0, T1>(T0 control, T1 name, char key1, short key2) where T0 : Control where T1 : class
        {
            if (((key1 ^ key2) - 0x4b) == 0)
            {
                control.Name = name as string;
            }
        }

        internal static void SetDecompression<T0>(T0 request, DecompressionMethods methods, int key1, char key2) where T0 : HttpWebRequest
        {
            if (((key1 ^ key2) - 8) == 0)
            {
                request.AutomaticDecompression = methods;
            }
        }

        internal static string GetNodeText<T0>(T0 node, short key1, char key2) where T0 : TreeNode =>
            ((key2 ^ key1) - 94) == 0 ? node.Text : null;
    }
}
