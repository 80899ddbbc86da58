// Stand-in for Syncfusion's PDF library (standard fonts), handing the real work on to PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica,
        ZapfDingbats
    }

    [Flags]
    public enum PdfFontStyle
    {
        Regular = 0,
        Bold = 1
    }

    public abstract class PdfFont
    {
        private static readonly XGraphics s_Measure =
            XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);

        internal PdfFont(string familyName, float size, PdfFontStyle style)
        {
            StandardFontResolver.Register();
            Font = new XFont(familyName, size, (style & PdfFontStyle.Bold) != 0 ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }

        internal XFont Font { get; }

        // Line spacing in points.
        internal float Height => (float)Font.GetHeight();

        // The text as it is to be drawn with the PDFsharp font.
        internal virtual string Map(string text) => text;

        internal float MeasureWidth(string text) => (float)s_Measure.MeasureString(Map(text), Font).Width;

        public SizeF MeasureString(string? text)
        {
            var lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            return new SizeF(lines.Max(MeasureWidth), lines.Length * Height);
        }
    }

    public class PdfStandardFont : PdfFont
    {
        private readonly PdfFontFamily m_Family;

        public PdfStandardFont(PdfFontFamily fontFamily, float size) : this(fontFamily, size, PdfFontStyle.Regular)
        {
        }

        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
            : base(StandardFontResolver.FamilyName(fontFamily), size, style)
        {
            m_Family = fontFamily;
        }

        internal override string Map(string text) =>
            m_Family == PdfFontFamily.ZapfDingbats ? ZapfDingbatsToUnicode(text) : text;

        // ZapfDingbats draws its own glyphs for the ASCII codes (its built-in encoding); the TrueType font
        // used in its place holds the same marks at their Unicode code points (Dingbats block), e.g. the report's
        // check mark "3" at U+2713 and cross "8" at U+2718.
        private static string ZapfDingbatsToUnicode(string text)
        {
            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                sb.Append(c is > '\u0020' and < '\u007F' ? (char)(c - 0x21 + 0x2701) : c);
            }

            return sb.ToString();
        }
    }

    // PDFsharp's core build needs a font resolver off Windows. The standard fonts are taken from TrueType files:
    // Liberation Sans (Debian fonts-liberation) or Arial for Helvetica, DejaVu Sans (Debian fonts-dejavu-core) or
    // Segoe UI Symbol for the ZapfDingbats marks. Any other family (PDFsharp asks for some itself) gets Helvetica.
    internal sealed class StandardFontResolver : IFontResolver
    {
        private const string Helvetica = "Helvetica";
        private const string HelveticaBold = "Helvetica-Bold";
        private const string ZapfDingbats = "ZapfDingbats";

        private static readonly object s_Lock = new object();

        private static readonly Dictionary<string, string[]> s_Candidates = new Dictionary<string, string[]>
        {
            [Helvetica] = new[] { "LiberationSans-Regular.ttf", "arial.ttf", "DejaVuSans.ttf" },
            [HelveticaBold] = new[] { "LiberationSans-Bold.ttf", "arialbd.ttf", "DejaVuSans-Bold.ttf" },
            [ZapfDingbats] = new[] { "DejaVuSans.ttf", "seguisym.ttf" },
        };

        private readonly Dictionary<string, byte[]> m_Cache = new Dictionary<string, byte[]>();

        internal static string FamilyName(PdfFontFamily family) =>
            family == PdfFontFamily.ZapfDingbats ? ZapfDingbats : Helvetica;

        // Sets this resolver unless the application has set one of its own.
        internal static void Register()
        {
            lock (s_Lock)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new StandardFontResolver();
                }
            }
        }

        public FontResolverInfo? ResolveTypeface(string familyName, bool bold, bool italic)
        {
            if (familyName == ZapfDingbats)
            {
                return new FontResolverInfo(ZapfDingbats);
            }

            return new FontResolverInfo(bold ? HelveticaBold : Helvetica);
        }

        public byte[]? GetFont(string faceName)
        {
            lock (m_Cache)
            {
                if (!m_Cache.TryGetValue(faceName, out var data))
                {
                    data = File.ReadAllBytes(FindFile(faceName));
                    m_Cache[faceName] = data;
                }

                return data;
            }
        }

        private static string FindFile(string faceName)
        {
            var folders = new[]
            {
                "/usr/share/fonts",
                "/usr/local/share/fonts",
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
            }.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)).ToArray();

            foreach (var fileName in s_Candidates[faceName])
            {
                foreach (var folder in folders)
                {
                    var file = Directory.EnumerateFiles(folder, fileName, SearchOption.AllDirectories).FirstOrDefault();
                    if (file != null)
                    {
                        return file;
                    }
                }
            }

            throw new FileNotFoundException(
                $"No font file for {faceName}: looked for {string.Join(", ", s_Candidates[faceName])} under {string.Join(", ", folders)} " +
                "(on Debian install fonts-liberation and fonts-dejavu-core).");
        }
    }
}
