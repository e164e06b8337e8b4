using System.Drawing;
using System.Text.RegularExpressions;

namespace App.Settings
{
    public partial class EventBinding
    {
        // Types used only as keys of the hidden-string lookups.
        public partial class l
        {
        }

        public partial class e
        {
        }

        internal static string GetGroupValue<T0, T1>(T1 match, T0 groupName, int key1, int key2) where T0 : class where T1 : Match
        {
            if ((key1 ^ key2) != 15)
            {
                return null;
            }
            return match.Groups[(string)(object)groupName].Value;
        }

        internal static Icon GetInformationIcon(int key1, int key2)
        {
            if ((key1 ^ key2) != 40)
            {
                return null;
            }
            return SystemIcons.Information;
        }

        public partial class EventBinder
        {
            internal static Color GetColor(int key1, int key2)
            {
                if ((key1 ^ key2) != 58)
                {
                    return default(Color);
                }
                return SystemColors.Window;
            }

            /// <summary>
            /// Gives the control background colour when key1 ^ key2 is 58 and the control text
            /// colour when it is 59; any other pair gives the default colour.
            /// </summary>
            internal static Color GetControlOrTextColor(int key1, int key2)
            {
                switch ((key1 ^ key2) - 58)
                {
                    case 0:
                        return SystemColors.Control;
                    case 1:
                        return SystemColors.ControlText;
                    default:
                        return default(Color);
                }
            }
        }
    }
}
