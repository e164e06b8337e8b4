using System;
using System.Reflection;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;

namespace MediaGrabber{
    /// <summary>
    /// Pairs the registry-backed settings with the options state so that loading and saving always
    /// touch both.
    /// </summary>
    public class AppState{
        private OptionsPanel2.ReferenceHolder references;
        public RegistrySettings Shell{
            get {
                return references.Settings;
            }
        }
        public OptionsState Monitor{
            get {
                return references.Options;
            }
        }
        public AppState(){
            references.Settings = new RegistrySettings();
            references.Options = new OptionsState();
        }

        /// <summary>
        /// Use this rather than the constructor when stored values are wanted; the constructor only
        /// builds empty holders.
        /// </summary>
        public static AppState Create () {
            AppState state = new AppState();
            // Settings load before options, and Refresh saves them in the same order.
            state.references.Settings.LoadValues();
            state.references.Options.Load();
            return state;
        }

        public void Refresh () {
            references.Settings.SaveValues();
            references.Options.Save();
        }

        /// <summary>
        /// Runs once before any member of this type is used, so the resolver is registered before
        /// the helpers below run.
        /// </summary>
        static AppState(){
            OptionsPanel.RegisterResourceResolver();
        }

        /// <summary>
        /// The action comes from (key2 ^ key1) - 91, so only the XOR of the two keys matters. For
        /// example, key1 = 0 and key2 = 93 give 2, which brings the control to front. Results 0 and
        /// 1 both suspend layout, and any other result does nothing.
        /// </summary>
        internal static void ConfigureControl <T0>(T0 control, short key1, char key2) where T0:Control {
            switch ((key2 ^ key1) - 91){
                case 0:
                case 1:
                    control.SuspendLayout ();
                    break;
                case 2:
                    control.BringToFront ();
                    break;
                case 3:
                    control.Hide();
                    break;
            }
        }
        /// <summary>
        /// Returns null unless key1 ^ key2 equals 23, so a null result cannot be told apart from a
        /// wrong key pair.
        /// </summary>
        internal static object GetExceptionObject <T0>(T0 args, short key1, int key2) where T0:UnhandledExceptionEventArgs {
            if ((key1 ^ key2) - 23 == 0){
                return args.ExceptionObject;
            }
            return null;
        }
        internal static byte[] GetEncodedBytes <T0, T1>(T0 encoding, T1 text, short key1, int key2) where T0:Encoding where T1:class {
            if ((key1 ^ key2) - 56 == 0){
                return encoding.GetBytes ((string)(object)text);
            }
            return null;
        }
        internal static Delegate CombineDelegates <T0, T1>(T0 first, T1 second, int key1, int key2) where T0:Delegate where T1:Delegate {
            if ((key2 ^ key1) - 80 == 0){
                return Delegate.Combine (first, second);
            }
            return null;
        }
        internal static Evidence GetEvidence <T0>(T0 assembly, short key1, short key2) where T0:Assembly {
            if ((key2 ^ key1) - 100 == 0){
                return assembly.Evidence;
            }
            return null;
        }
        /// <summary>
        /// A key pair that does not match shows nothing and returns DialogResult.None.
        /// </summary>
        internal static DialogResult ShowMessage <T0, T1>(T0 owner, T1 text, short key1, char key2) where T0:IWin32Window where T1:class {
            if ((key1 ^ key2) - 63 == 0){
                return MessageBox.Show (owner, (string)(object)text);
            }
            return DialogResult.None;
        }
        internal static void CloseForm <T0>(T0 form, short key1, short key2) where T0:Form {
            switch ((key2 ^ key1) - 100){
                case 0:
                    form.Close ();
                    break;
                case 1:
                    form.Activate();
                    break;
            }
        }
        /// <summary>
        /// The text is replaced for result 0 and concatenated for result 1. Any other result
        /// returns null, so callers must expect null.
        /// </summary>
        internal static string ByteTable <T0, T1, T2>(T1 text, T0 first, T2 second, short key1, short key2) where T0:class where T1:class where T2:class {
            switch ((key2 ^ key1) - 39){
                case 0:
                    return ((string)(object)text).Replace ((string)(object)first, (string)(object)second);
                case 1:
                    return string.Concat ((string)(object)text, (string)(object)first, (string)(object)second);
                default:
                    return null;
            }
        }
        /// <summary>
        /// The same value goes to whichever of the four ListView flags the XOR selects.
        /// Out-of-range results leave the list unchanged.
        /// </summary>
        internal static void CharTable <T0>(T0 listView, bool value, short key1, short key2) where T0:ListView {
            switch ((key2 ^ key1) - 45){
                case 0:
                    listView.CheckBoxes = value;
                    break;
                case 1:
                    listView.FullRowSelect = value;
                    break;
                case 2:
                    listView.HideSelection = value;
                    break;
                case 3:
                    listView.LabelEdit = value;
                    break;
            }
        }
    }
}
