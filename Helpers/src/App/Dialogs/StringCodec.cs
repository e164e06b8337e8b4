using System.Text;
using System.Web;

namespace App.Dialogs
{
    public partial class StringCodec
    {
        /// <summary>
        /// Decodes %XX, %uXXXX and '+' escapes; bytes are read as Latin-1, as the program's other
        /// copy of this decoder (MediaGrabber.UrlCodec) does. Null stays null.
        /// </summary>
        public static string Decode(string text)
        {
            return HttpUtility.UrlDecode(text, Encoding.GetEncoding(28591));
        }
    }
}
