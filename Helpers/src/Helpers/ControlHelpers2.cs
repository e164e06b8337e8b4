/*
 * Wrappers that each perform one framework step: a drag effect, the process-wide Expect100Continue
 * flag, a ListViewItem's text, a Cancel flag, a property's setter or an item's current check
 * state. A switch applies the step only when two arguments XORed, minus a constant, equal zero.
 * The loop always stops after its first pass. On a mismatch the setters do nothing, GetSetter
 * returns null and GetCheckState returns Unchecked.
 */
namespace Helpers
{
    #region Using directives.

    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Net;
    using System.Timers;
    using MessageBox = System.Windows.Forms.MessageBox;

    #endregion
    
    #region ControlHelpers2

    internal sealed class ControlHelpers2
    {
        // Used only as a typeof key of hidden-string lookups.
        internal class TypeKey
        {
        }

        static ControlHelpers2()
        {
            Record.Initialize();
        }

        internal static void SetDragEffect<T0>(T0 o, DragDropEffects dde, int virtualkeycode, char c) where T0 : DragEventArgs
        {
            for (int i = 0;; i++)
            {
                // Applied only when virtualkeycode ^ c is 33, for example c 'A' (65) with
                // virtualkeycode 96.
                switch ((virtualkeycode ^ c) - 33 ^ i)
                {
                    case 0:
                        o.Effect = dde;
                        break;
                }
                // c * c + c equals c times (c + 1), which is even even after int overflow, so
                // continue never runs and only i = 0 is tested.
                if ((c * c + c) % 2 != 0)
                {
                    continue;
                }

                break;
            }
        }

        internal static void SetExpect100Continue(bool @bool, short index, short dd)
        {
            for (int j = 0;; j++)
            {
                // Applied only when dd ^ index is 15; the flag is a static ServicePointManager
                // setting.
                switch ((dd ^ index) - 15 ^ j)
                {
                    case 0:
                        System.Net.ServicePointManager.Expect100Continue = @bool;
                        break;
                }
                if ((index * index + index) % 2 != 0)
                {
                    continue;
                }

                break;
            }
        }

        internal static void SetItemText<T0, T1>(T1 o, T0 str, char c, int i)
            where T0 : class where T1 : System.Windows.Forms.ListViewItem
        {
            for (int j = 0;; j++)
            {
                // Set only when c ^ i is 48; a T0 that is not a string fails the cast.
                switch ((c ^ i) - 48 ^ j)
                {
                    case 0:
                        o.Text = (string)(object)str;
                        break;
                }
                if ((c * c + c) % 2 != 0)
                {
                    continue;
                }

                break;
            }
        }

        internal static System.Reflection.MethodInfo GetSetter<T0>(T0 a, short shortValue, int iequal) where T0 : PropertyInfo
        {
            object s = null;

            for (int i=0;; i++)
            {
                // Only when shortValue ^ iequal is 119; GetSetMethod yields the public set
                // accessor or null.
                switch ((shortValue ^ iequal) - 119 ^ i)
                {
                    case 0:
                        s = a.GetSetMethod();
                        break;
                }
                if ((shortValue * shortValue + shortValue)% 2 != 0)
                {
                    continue;
                }

                break;
            }
            return (MethodInfo)s;
        }

        internal static CheckState GetCheckState<T0>(T0 o, char iCurState,int iNewState) where T0 : ItemCheckEventArgs
        {
            CheckState objOldState = CheckState.Unchecked;

            // The switch tests i, which stays 0 while j advances, so the key is iCurState ^
            // iNewState equal to 38.
            for (int i = 0,j=0;; j++)
            {
                switch ((iCurState^ iNewState) - 38^ i)
                {
                    case 0:
                        objOldState = o.CurrentValue;
                        break;
                }
                if ((iCurState * iCurState + iCurState) % 2 != 0)
                {
                    continue;
                }

                break;
            }

            return objOldState;
        }

        internal static void SetCancel<T0>(T0 o, bool c, short b, char a) where T0 : CancelEventArgs
        {
            for (int i = 0;; i++)
            {
                switch ((a ^ b) - 34 ^ i)
                {
                    case 0:
                        o.Cancel = c;
                        break;
                }
                // 562 / 2 - 119 is 162, so the test is false and the loop breaks at once; Cancel
                // is set when a ^ b is 34.
                if (281 < 562 / 2 - 119)
                {
                    continue;
                }

                break;
            }
        }
    }
    #endregion
}
