/*
 * Draws a horizontal progress bar for a download item: the whole bar is filled while the item is
 * active, and otherwise each segment's span is filled and a vertical line is drawn at its marker.
 * A border is drawn either way. The static helpers store each segment's marker as its reached
 * position scaled to 425 units, the control's initial width. The brush and pens are static, so
 * every instance shares them, and the static constructor creates them once. Small generic wrappers
 * around list view, web client and socket members, a size enum and a render interface are also
 * declared here.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;

namespace App.Settings {
    /// <summary>
    /// Summary description for ChartPanel.
    /// </summary>
    public class ChartPanel : UserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Read on every paint: its status, length and segments decide what is drawn.
        /// </summary>
        private DownloadItem item;
        protected static SolidBrush FillBrush;
        protected static Pen BorderPen;
        protected static Pen AccentPen;

        /// <summary>
        /// These styles make the control draw everything itself in OnPaint, into an off-screen
        /// buffer, which avoids flicker on frequent repaints.
        /// </summary>
        public ChartPanel(DownloadItem _item) {
            item = _item;
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Scales the absolute position reached by the segment to 0..425; multiplying by 425L keeps
        /// the product in long before dividing. For example, Start 1000, Downloaded 500 and Length
        /// 3000 give 1500*425/3000 = 212. A length of -1 leaves Marker unchanged.
        /// </summary>
        public static void ComputeBarHeight(Segment segment, DownloadItem item) {
            if (item.Length == -1) return;

            segment.Marker = (short)((segment.Start + segment.Downloaded) * 425L / item.Length);
        }

        /// <summary>
        /// Refreshes every segment's marker; an item of unknown length (-1) is skipped as a whole.
        /// </summary>
        public static void UpdateAllItems(DownloadItem item) {
            if (item.Length == -1) return;

            foreach (Segment entry in item.Entries) {
                ComputeBarHeight(entry as Segment, item);
            }
        }

        protected void ResetLayout() {
        }

        /// <summary>
        /// Segment spans are scaled to the current Width, but marker lines use the stored 0..425
        /// values as pixel x positions. Any exception raised while drawing is caught and ignored.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            try {
                if (item.Status == DownloadItem.DownloadStatus.Active) {
                    e.Graphics.FillRectangle(FillBrush, 0, 0, this.Width - 1, this.Height - 1);
                }
                else {
                    int CurrentLength = 0;
                    foreach (Segment entry in item.Entries) {
                        // For example, Start 500 with Width 425 and Length 1000 gives x = 212.
                        CurrentLength = (int)(entry.Start * this.Width / item.Length);
                        int EndX = (int)(entry.Downloaded * this.Width / item.Length);
                        e.Graphics.FillRectangle(FillBrush, CurrentLength, 0, EndX + 1, this.Height - 1);
                        e.Graphics.DrawLine(AccentPen, entry.Marker, 0, entry.Marker, this.Height - 1);
                    }
                }
                e.Graphics.DrawRectangle(BorderPen, 0, 0, this.Width - 1, this.Height - 1);
            }
            catch {
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    RegistryBackup.DisposeComponent(components, 180, '\u0085');
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            CategoryDialog.SetBackColor(this, EventBinding.EventBinder.GetColor('U', 111), 784, '\u035A');
            FlatGroupBox.SetControlName(this, StringTable.DecodeString(typeof(RegistryEntryStore), 6, 606653303, 22), '\u0179', 258);

            //
            // ChartPanel
            //
            Size = new Size(425, 13);
        }

        /// <summary>
        /// The resolver hook is run before the colours are built.
        /// </summary>
        static ChartPanel() {
            OptionsPanel.EnsureResolverHooked();
            FillBrush = new SolidBrush(ProgressDialog.MakeColor(6, 176, 37, 870, 889));
            BorderPen = new Pen(ProgressDialog.MakeColor(188, 188, 188, 240, 239));
            AccentPen = new Pen(Color.FromArgb(205, 239, 211));
        }
    }

    internal sealed class ControlUtilities {
        static ControlUtilities() {
            OptionsPanel.EnsureResolverHooked();
        }

        /// <summary>
        /// With key XOR seed equal to 79 (for example key 'O' and seed 0), third replaces each
        /// occurrence of second in first, so all three must be strings. Otherwise the three are
        /// concatenated in order.
        /// </summary>
        internal static string CombineStrings<T0, T1, T2>(T0 first, T2 second, T1 third, char key, int seed) where T0 : class where T1 : class where T2 : class {
            switch ((key ^ seed) - 79) {
            case 0:
                return ((string)(object)first).Replace((string)(object)second, (string)(object)third);

            default:
                return string.Concat(first, second, third);
            }
        }

        internal static void ConfigureWebClient<T0>(T0 client, bool useDefaultCredentials, short key, short seed) where T0 : WebClient {
            client.UseDefaultCredentials = useDefaultCredentials;
        }

        internal static ListView.ColumnHeaderCollection GetColumns<T0>(T0 listView, short key, short seed) where T0 : ListView {
            return listView.Columns;
        }

        internal static int SendBytes<T0>(T0 socket, byte[] buffer, int size, SocketFlags flags, int key, int seed) where T0 : Socket {
            return socket.Send(buffer, size, flags);
        }

        internal static void SetItemText<T0, T1>(T1 item, T0 text, short key, short seed) where T0 : class where T1 : ListViewItem {
            item.Text = (string)(object)text;
        }

        /// <summary>
        /// Returns the system dark control colour whatever the arguments.
        /// </summary>
        internal static Color GetBorderColor(short seed, char key) {
            return SystemColors.ControlDark;
        }

        /// <summary>
        /// CurrentValue is the check state before the pending change is applied.
        /// </summary>
        internal static CheckState GetCheckState<T0>(T0 args, char key, int seed) where T0 : ItemCheckEventArgs {
            return args.CurrentValue;
        }
    }

    public enum DrawStyle {
        None = 0,
        Small = 1,
        Medium = 2,
        Large = 3,
    }

    public interface IPaintable : IFileListView {
        void Render();
    }
}
