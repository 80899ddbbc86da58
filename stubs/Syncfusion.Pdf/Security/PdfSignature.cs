// Stand-in for Syncfusion's PDF library (certificate signatures), handing the real work on to PDFsharp.
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Annotations;
using PdfSharp.Pdf.Signatures;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Security
{
    public class PdfCertificate
    {
        public PdfCertificate(X509Certificate2 certificate) => Certificate = certificate;

        internal X509Certificate2 Certificate { get; }
    }

    // Signs the document when it is saved: PDFsharp writes the signature field and the /ByteRange, the
    // detached CMS (PKCS#7) signature over those bytes is made with the certificate's private key.
    public class PdfSignature
    {
        private readonly PdfCertificate m_Certificate;
        private readonly PdfPage m_Page;

        // PDFsharp names the signature field itself ("Signature1"), so signatureName is not written.
        public PdfSignature(PdfDocument document, PdfPage page, PdfCertificate certificate, string signatureName)
        {
            m_Page = page;
            m_Certificate = certificate;
            document.Signature = this;
        }

        // Same coordinates as the page graphics.
        public RectangleF Bounds { get; set; }
        public string? Reason { get; set; }
        public string? LocationInfo { get; set; }
        public string? ContactInfo { get; set; }

        // true: the field shows PDFsharp's own appearance (signer, location, reason, date as text);
        // false: the field draws nothing. Readers report the signature's validity either way.
        public bool EnableValidationAppearance { get; set; }

        internal IDigitalSigner CreateSigner() => new CmsSigner(m_Certificate.Certificate);

        internal DigitalSignatureOptions CreateOptions()
        {
            StandardFontResolver.Register();

            // PDFsharp wants the field in PDF user space: points from the bottom-left corner of the page.
            var pageHeight = m_Page.Page.Height.Point;
            var x = m_Page.MarginLeft + Bounds.X;
            var y = pageHeight - (m_Page.MarginTop + Bounds.Y + Bounds.Height);

            return new DigitalSignatureOptions
            {
                PageIndex = m_Page.Index,
                Rectangle = new XRect(x, y, Bounds.Width, Bounds.Height),
                Reason = Reason ?? string.Empty,
                Location = LocationInfo ?? string.Empty,
                ContactInfo = ContactInfo ?? string.Empty,
                AppearanceHandler = EnableValidationAppearance ? null : new EmptyAppearance()
            };
        }

        private sealed class EmptyAppearance : IAnnotationAppearanceHandler
        {
            public void DrawAppearance(XGraphics gfx, XRect rect)
            {
            }
        }

        private sealed class CmsSigner : IDigitalSigner
        {
            private readonly X509Certificate2 m_Certificate;

            public CmsSigner(X509Certificate2 certificate) => m_Certificate = certificate;

            public string CertificateName => m_Certificate.GetNameInfo(X509NameType.SimpleName, false);

            // The signature's length for this certificate, plus room for the signing time's varying length.
            public Task<int> GetSignatureSizeAsync() => Task.FromResult(Sign(new byte[] { 0 }).Length + 64);

            // PDFsharp's stream over the byte ranges is handed on at the end of the written file and can't seek:
            // it is set back to its start and read in a plain loop.
            public async Task<byte[]> GetSignatureAsync(Stream stream)
            {
                stream.Position = 0;
                var data = new MemoryStream();
                var buffer = new byte[81920];
                int read;
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                {
                    data.Write(buffer, 0, read);
                }

                return Sign(data.ToArray());
            }

            private byte[] Sign(byte[] data)
            {
                var cms = new SignedCms(new ContentInfo(data), detached: true);
                var signer = new System.Security.Cryptography.Pkcs.CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, m_Certificate)
                {
                    DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1") // SHA-256
                };
                signer.SignedAttributes.Add(new Pkcs9SigningTime());
                cms.ComputeSignature(signer);
                return cms.Encode();
            }
        }
    }
}
