// Stand-in for Syncfusion's PDF library (images), handing the real work on to PDFsharp.
using System;
using System.IO;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public abstract class PdfImage
    {
        internal abstract XImage Image { get; }

        // Size in points.
        public SizeF PhysicalDimension => new SizeF((float)Image.PointWidth, (float)Image.PointHeight);
    }

    public class PdfBitmap : PdfImage, IDisposable
    {
        private readonly XImage m_Image;

        // The caller may close the stream right after this, so the bytes are copied.
        public PdfBitmap(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            m_Image = XImage.FromStream(copy);
        }

        internal override XImage Image => m_Image;

        public void Dispose() => m_Image.Dispose();
    }
}
