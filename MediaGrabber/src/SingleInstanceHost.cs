using System;
using System.Threading;
using System.Windows.Forms;

namespace MediaGrabber {
    public class SingleInstanceHost{
        private static Mutex  instanceMutex;

        /// <summary>
        /// A second instance returns here without showing the form.
        /// </summary>
        public static void RunSingleInstance(Form form){
            if (!TryAcquireInstance()){
                return;
            }
            UrlCodec.RegisterExitHandler(new EventHandler(OnApplicationExit), 375, 305);
            Application.Run (form);
        }

        public static bool TryAcquireInstance () {
            if (instanceMutex == null){
                // The mutex is created unowned, so ownership comes only from the wait below.
                instanceMutex = new Mutex(false, OptionsPanel2.DecodeString(22, 1, 129426241, 6L));
            }
            // A zero timeout means the wait never blocks; false means another process holds the
            // name.
            return MediaToolbar.WaitForHandle<WaitHandle>(instanceMutex, TimeSpan.Zero, false, 59, 36);
        }

        private static void OnApplicationExit (object sender, EventArgs e){
            // The mutex is released before it is closed, on the exit path that acquired it.
            RegistrySettings.Entry.ReleaseMutex(instanceMutex, 889, 809);
            instanceMutex.Close();
        }

        static SingleInstanceHost(){
            OptionsPanel.RegisterResourceResolver();
        }
    }
}
