// Stand-in for Syncfusion's PDF library (document, pages, page settings), handing the real work on to PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Signatures;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using PdfSignature = Syncfusion.Pdf.Security.PdfSignature;

namespace Syncfusion.Pdf
{
    public static class PdfPageSize
    {
        public static SizeF A4 => new SizeF(595, 842);
    }

    public class PdfPageSettings
    {
        public SizeF Size { get; set; } = PdfPageSize.A4;

        public PdfMargins Margins { get; } = new PdfMargins();
    }

    public class PdfDocumentInformation
    {
        private readonly PdfSharp.Pdf.PdfDocumentInformation m_Info;

        internal PdfDocumentInformation(PdfSharp.Pdf.PdfDocumentInformation info) => m_Info = info;

        public string Author { get => m_Info.Author; set => m_Info.Author = value; }
        public string Creator { get => m_Info.Creator; set => m_Info.Creator = value; }
        public DateTime CreationDate { get => m_Info.CreationDate; set => m_Info.CreationDate = value; }
    }

    public class PdfDocument
    {
        internal PdfSharp.Pdf.PdfDocument Document { get; } = new PdfSharp.Pdf.PdfDocument();

        internal PdfSignature? Signature { get; set; }

        public PdfDocument()
        {
            DocumentInformation = new PdfDocumentInformation(Document.Info);
            Pages = new PdfPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public PdfDocumentInformation DocumentInformation { get; }

        public PdfPageCollection Pages { get; }

        public void Save(Stream stream)
        {
            foreach (var page in Pages.Items)
            {
                page.EndGraphics();
            }

            if (Signature != null)
            {
                DigitalSignatureHandler.ForDocument(Document, Signature.CreateSigner(), Signature.CreateOptions());
            }

            Document.Save(stream, false);
        }

        public void Close()
        {
            foreach (var page in Pages.Items)
            {
                page.EndGraphics();
            }

            Document.Close();
        }
    }

    public class PdfPageCollection
    {
        private readonly PdfDocument m_Document;

        internal PdfPageCollection(PdfDocument document) => m_Document = document;

        internal List<PdfPage> Items { get; } = new List<PdfPage>();

        public PdfPage this[int index] => Items[index];

        public PdfPage Add()
        {
            var settings = m_Document.PageSettings;
            var page = m_Document.Document.AddPage();
            page.Width = XUnit.FromPoint(settings.Size.Width);
            page.Height = XUnit.FromPoint(settings.Size.Height);

            var result = new PdfPage(page, Items.Count, settings.Margins.Left, settings.Margins.Top);
            Items.Add(result);
            return result;
        }
    }

    public class PdfPage
    {
        private PdfGraphics? m_Graphics;

        internal PdfPage(PdfSharp.Pdf.PdfPage page, int index, float marginLeft, float marginTop)
        {
            Page = page;
            Index = index;
            MarginLeft = marginLeft;
            MarginTop = marginTop;
        }

        internal PdfSharp.Pdf.PdfPage Page { get; }
        internal int Index { get; }
        internal float MarginLeft { get; }
        internal float MarginTop { get; }

        // Drawing is done in points from the top-left corner of the area inside the margins.
        public PdfGraphics Graphics
        {
            get
            {
                if (m_Graphics == null)
                {
                    var gfx = XGraphics.FromPdfPage(Page, XGraphicsPdfPageOptions.Append);
                    gfx.TranslateTransform(MarginLeft, MarginTop);
                    m_Graphics = new PdfGraphics(gfx);
                }

                return m_Graphics;
            }
        }

        // PDFsharp writes a page's content when its XGraphics is disposed.
        internal void EndGraphics()
        {
            m_Graphics?.Dispose();
            m_Graphics = null;
        }
    }
}
