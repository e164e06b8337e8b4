/*
 * Defines an exception type that carries a message and an inner exception, and holds static
 * pass-through helpers for string equality, HTTP status, stream position, toolbar button image
 * index and closing a writer. The static constructor calls Record.Initialize before the type is
 * first used.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Helpers
{
	/// <summary>
	/// 此類實作常用到的方法。
	/// </summary>
	public class WrappedException : Exception
	{
        public WrappedException(string message, Exception inner) : base(message, inner)
		{
		}

        static WrappedException()
        {
            Record.Initialize();
        }

        internal static bool StringEquals<TFirst, TSecond>(TFirst first, TSecond second, int check1, int check2) where TFirst : class where TSecond : class
        {
            // Both arguments are cast to string, so a non-string argument throws
            // InvalidCastException and a null first argument throws NullReferenceException, and
            // the comparison is ordinal.
            return ((string)(object)first).Equals((string)(object)second);
        }

        internal static HttpStatusCode GetResponseStatus<TResponse>(TResponse response, char check1, int check2) where TResponse : HttpWebResponse
        {
            return response.StatusCode;
        }

        internal static void SeekStream<TStream>(TStream stream, long position, int check1, char check2) where TStream : Stream
        {
            stream.Position = position;
        }

        internal static int GetButtonImageIndex<TButton>(TButton button, int check1, int check2) where TButton : ToolBarButton
        {
            return button.ImageIndex;
        }

        internal static void CloseWriter<TWriter>(TWriter writer, short check1, char check2) where TWriter : TextWriter
        {
            writer.Close();
        }
	}
}
