// Stand-in for Syncfusion's PDF library (page graphics and text layout), handing the real work on to PDFsharp.
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfWordWrapType
    {
        Word,
        Character
    }

    public class PdfStringFormat
    {
        public PdfWordWrapType WordWrap { get; set; } = PdfWordWrapType.Word;
    }

    public class PdfGraphicsState
    {
        internal PdfGraphicsState(XGraphicsState state, float transparency)
        {
            State = state;
            Transparency = transparency;
        }

        internal XGraphicsState State { get; }
        internal float Transparency { get; }
    }

    // Coordinates are points, y downwards, from the top-left corner of the page's area inside the margins
    // (PdfPage translates the PDFsharp graphics by the margins).
    public class PdfGraphics
    {
        private readonly XGraphics m_Gfx;
        private float m_Transparency = 1f;

        internal PdfGraphics(XGraphics gfx) => m_Gfx = gfx;

        internal void Dispose() => m_Gfx.Dispose();

        public PdfGraphicsState Save() => new PdfGraphicsState(m_Gfx.Save(), m_Transparency);

        public void Restore(PdfGraphicsState state)
        {
            m_Gfx.Restore(state.State);
            m_Transparency = state.Transparency;
        }

        // alpha: 0 (invisible) .. 1 (opaque), for everything drawn after this call.
        public void SetTransparency(float alpha) => m_Transparency = alpha;

        public void RotateTransform(float angle) => m_Gfx.RotateTransform(angle);

        public void DrawRectangle(PdfBrush brush, RectangleF rectangle) =>
            m_Gfx.DrawRectangle(brush.ToXBrush(m_Transparency), rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

        public void DrawImage(PdfImage image, float x, float y, float width, float height) =>
            m_Gfx.DrawImage(image.Image, x, y, width, height);

        public void DrawString(string s, PdfFont font, PdfBrush brush, float x, float y) =>
            DrawLines(Layout(s, font, 0, PdfWordWrapType.Word), font, brush, x, y, 0);

        // The text is filled with the brush only: PDFsharp draws no text outlines (its core build makes no glyph
        // paths), so the pen is not drawn.
        public void DrawString(string s, PdfFont font, PdfPen pen, PdfBrush brush, float x, float y) =>
            DrawString(s, font, brush, x, y);

        // Wraps the text to the rectangle's width; lines below its height are left out (a height of 0 has no limit).
        public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format) =>
            DrawLines(Layout(s, font, layoutRectangle.Width, format.WordWrap), font, brush,
                layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Height);

        private void DrawLines(List<string> lines, PdfFont font, PdfBrush brush, float x, float y, float maxHeight)
        {
            var xBrush = brush.ToXBrush(m_Transparency);

            for (var i = 0; i < lines.Count; i++)
            {
                if (i > 0 && maxHeight > 0 && (i + 1) * font.Height > maxHeight + 0.01f)
                {
                    break;
                }

                m_Gfx.DrawString(font.Map(lines[i]), font.Font, xBrush, x, y + i * font.Height, XStringFormats.TopLeft);
            }
        }

        // Splits the text at line breaks and, for a width above 0, where a line would grow wider than it:
        // between words (a word wider than the line is split between characters) or between any characters.
        private static List<string> Layout(string s, PdfFont font, float width, PdfWordWrapType wrap)
        {
            var lines = new List<string>();
            foreach (var paragraph in s.Replace("\r\n", "\n").Split('\n'))
            {
                if (width <= 0 || font.MeasureWidth(paragraph) <= width)
                {
                    lines.Add(paragraph);
                }
                else if (wrap == PdfWordWrapType.Character)
                {
                    BreakCharacters(paragraph, font, width, lines);
                }
                else
                {
                    BreakWords(paragraph, font, width, lines);
                }
            }

            return lines;
        }

        private static void BreakWords(string paragraph, PdfFont font, float width, List<string> lines)
        {
            var line = string.Empty;
            foreach (var word in paragraph.Split(' '))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                if (font.MeasureWidth(candidate) <= width)
                {
                    line = candidate;
                    continue;
                }

                if (line.Length > 0)
                {
                    lines.Add(line);
                }

                if (font.MeasureWidth(word) <= width)
                {
                    line = word;
                }
                else
                {
                    BreakCharacters(word, font, width, lines);
                    line = lines[^1];
                    lines.RemoveAt(lines.Count - 1);
                }
            }

            lines.Add(line);
        }

        private static void BreakCharacters(string paragraph, PdfFont font, float width, List<string> lines)
        {
            var line = new StringBuilder();
            foreach (var c in paragraph)
            {
                if (line.Length > 0 && font.MeasureWidth(line.ToString() + c) > width)
                {
                    lines.Add(line.ToString());
                    line.Clear();
                }

                line.Append(c);
            }

            lines.Add(line.ToString());
        }
    }
}
