namespace App.Settings
{
    public partial class ControlBinder
    {
        // Used only as a typeof key of hidden-string lookups.
        public class Binding
        {
        }

        /// <summary>
        /// FtpRequest sends each command line as it is given.
        /// </summary>
        public static string Prepare(string command)
        {
            return command;
        }
    }
}
