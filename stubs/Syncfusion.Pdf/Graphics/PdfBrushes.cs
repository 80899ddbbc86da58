// Stand-in for Syncfusion's PDF library (colours, brushes, pens, margins), handing the real work on to PDFsharp.
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public struct PdfColor
    {
        public PdfColor(Color color)
        {
            A = color.A;
            R = color.R;
            G = color.G;
            B = color.B;
        }

        internal PdfColor(byte r, byte g, byte b)
        {
            A = 255;
            R = r;
            G = g;
            B = b;
        }

        internal byte A { get; }
        internal byte R { get; }
        internal byte G { get; }
        internal byte B { get; }

        // transparency: 0 (invisible) .. 1 (opaque), as set by PdfGraphics.SetTransparency
        internal XColor ToXColor(float transparency) => XColor.FromArgb((int)(A * transparency + 0.5f), R, G, B);
    }

    public abstract class PdfBrush
    {
        internal abstract XBrush ToXBrush(float transparency);
    }

    public class PdfSolidBrush : PdfBrush
    {
        private readonly PdfColor m_Color;

        public PdfSolidBrush(PdfColor color) => m_Color = color;

        internal override XBrush ToXBrush(float transparency) => new XSolidBrush(m_Color.ToXColor(transparency));
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfSolidBrush(new PdfColor(0x00, 0x00, 0x00));
        public static PdfBrush DarkMagenta => new PdfSolidBrush(new PdfColor(0x8B, 0x00, 0x8B));
        public static PdfBrush DarkOrange => new PdfSolidBrush(new PdfColor(0xFF, 0x8C, 0x00));
        public static PdfBrush Red => new PdfSolidBrush(new PdfColor(0xFF, 0x00, 0x00));
    }

    // PdfGraphics draws no text outlines (see there), so a pen only carries its colour.
    public class PdfPen
    {
        internal PdfPen(PdfColor color) => Color = color;

        internal PdfColor Color { get; }
    }

    public static class PdfPens
    {
        public static PdfPen DarkMagenta => new PdfPen(new PdfColor(0x8B, 0x00, 0x8B));
    }

    public class PdfMargins
    {
        public float All
        {
            get => Left;
            set => Left = Top = Right = Bottom = value;
        }

        internal float Left { get; private set; } = 40;
        internal float Top { get; private set; } = 40;
        internal float Right { get; private set; } = 40;
        internal float Bottom { get; private set; } = 40;
    }
}
