/*
 * Accepts a server certificate only when its problem code is zero; the static constructor runs
 * Record.Initialize before first use, and two static wrappers set menu text and read dictionary
 * keys, ignoring their extra parameters.
 */
using System.Collections;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Helpers
{
    public class CertificateAcceptor : ICertificatePolicy
    {
        public CertificateAcceptor()
        {
        }

        static CertificateAcceptor()
        {
            Record.Initialize();
        }

        public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            // Any nonzero problem code, whatever its meaning, rejects the certificate.
            bool accepted = certificateProblem == 0;
            return accepted;
        }

        internal static void SetMenuText<T0, T1>(T0 menuItem, T1 text, char keyA, short keyB) where T0 : MenuItem where T1 : class
        {
            menuItem.Text = (string)(object)text;
        }

        internal static object GetEntryKey(ref DictionaryEntry entry, int keyA, char keyB)
        {
            return entry.Key;
        }
    }
}
