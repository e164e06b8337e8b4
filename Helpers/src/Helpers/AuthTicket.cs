using System;
using System.Windows.Forms;

namespace Helpers
{
    /// <summary>
    /// The registration the online re-check sends: the stored name (Value) and code (Nonce), and the
    /// key part the server hands back (Token; none yet, so SaveSettings uses its default).
    /// </summary>
    public partial class AuthTicket
    {
        public string Value;
        public string Token;
        public string Nonce;
        public Orientation Layout;
        public string Product;
        public string Edition;
        public string Version;
        public DateTime Issued;

        public AuthTicket(Orientation layout, string product, string edition, string version, string code, string name, DateTime issued)
        {
            Layout = layout;
            Product = product;
            Edition = edition;
            Version = version;
            Nonce = code;
            Value = name;
            Issued = issued;
        }
    }
}
