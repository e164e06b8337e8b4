using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace App.Settings {
    // Moved out of ChartPanel.cs, which is kept out of the build (ChartControl is built).
    internal sealed partial class ControlUtilities {
        // A type used only as a key of the hidden-string lookups.
        public partial class NativeBlock44 {
        }

        static ControlUtilities() {
            OptionsPanel.EnsureResolverHooked();
        }

        internal static string CombineStrings<T0, T1, T2>(T0 first, T2 second, T1 third, char key, int seed) where T0 : class where T1 : class where T2 : class {
            // Only when key XOR seed equals 79 is second replaced by third in first. Any other
            // value concatenates first, second and third in that order.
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

        internal static Color GetBorderColor(short seed, char key) {
            return SystemColors.ControlDark;
        }

        internal static CheckState GetCheckState<T0>(T0 args, char key, int seed) where T0 : ItemCheckEventArgs {
            return args.CurrentValue;
        }
    }
}
