/*
 * A signing certificate as the settings page lists it; the thumbprint is the value saved in the
 * settings. The second constructor makes the "not used" entry.
 */
using System.Security.Cryptography.X509Certificates;

namespace BELVORO.Data.Model
{
    public class CertificateWrapper
    {
        public CertificateWrapper(X509Certificate2 certificate)
        {
            SubjectName = certificate.GetNameInfo(X509NameType.SimpleName, false);
            IssuerName = certificate.GetNameInfo(X509NameType.SimpleName, true);
            Thumbprint = certificate.Thumbprint;
        }

        public CertificateWrapper(string subjectName, string thumbprint)
        {
            SubjectName = subjectName;
            IssuerName = string.Empty;
            Thumbprint = thumbprint;
        }

        public string SubjectName { get; }
        public string IssuerName { get; }
        public string Thumbprint { get; }
    }
}
