/*
 * Defines an exception that carries only a message, plus static wrappers that each forward one
 * call to a framework object: removing an ArrayList entry, creating a decryptor, setting a
 * control's client size and flushing a stream. The static constructor runs Record.Initialize
 * before the type is first used.
 */
namespace Helpers
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    public class DataLoadException : Exception
    {
        public DataLoadException(string message) : base(message)
        {
        }

        static DataLoadException()
        {
            Record.Initialize();
        }

        internal static void RemoveItemAt<T0>(T0 list, int index, short key1, char key2) where T0 : ArrayList
        {
            // Throws ArgumentOutOfRangeException when index is negative or not less than the
            // list's Count.
            list.RemoveAt(index);
        }

        internal static ICryptoTransform GetDecryptor<T0>(T0 algorithm, char key1, char key2) where T0 : SymmetricAlgorithm
        {
            // The parameterless CreateDecryptor uses the algorithm's current Key and IV, so both
            // must be set beforehand.
            return algorithm.CreateDecryptor();
        }

        internal static void SetClientSize<T0>(T0 control, Size size, int key1, int key2) where T0 : Control
        {
            control.ClientSize = size;
        }

        internal static void FlushStream<T0>(T0 stream, char key1, int key2) where T0 : Stream
        {
            stream.Flush();
        }

        [StructLayout(LayoutKind.Auto)]
        internal struct PromptControls
        {
            internal Label PromptLabel;
            internal TextBox FirstTextBox;
            internal TextBox SecondTextBox;
            internal Button FirstButton;
            internal Button SecondButton;
            internal Container Components;
        }
    }
}
