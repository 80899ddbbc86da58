/*
 * Lays out a paginated A4 PDF report of checkpoint results with Syncfusion. Each result becomes a
 * shaded heading bar with item rows and optional status marks, followed by wrapped note lines, up
 * to two chart images read from a folder, and an optional certificate signature on the last page.
 * All drawing methods share one vertical cursor, _y, and call AddPage for a fresh page whenever
 * the next block plus the bottom margin would pass the page height. CountPages replays the same
 * height arithmetic without drawing, so the page total can be known before the headers are drawn.
 * BuildDocument fixes the drawing order, and SelectRequest saves, closes and hands off the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.PDF;

using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Security;

namespace BELVORO.Data.Structs
{
    /// <summary>
    /// Holds the layout state for one report. InitializeFonts must run before any measuring or
    /// drawing, because GetLineCount and every DrawString call read the font fields.
    /// </summary>
    internal class TestConnectionStruct
    {
        /// <summary>
        /// Total printed in every page header and used as the last page's index when signing, so it
        /// has to match the pages AddPage actually creates.
        /// </summary>
        private readonly int _pageCount;

        private readonly string[] _noteLines;

        private readonly float _pageHeight;

        private readonly string _pageHeaderFormat;

        private readonly float _pageWidth;

        /// <summary>
        /// Becomes 1 on the first AddPage and goes up by one with each later page.
        /// </summary>
        private int _currentPage;

        private readonly PdfDocument _document;

        private PdfFont _headingFont;

        private PdfFont _textFont;

        private PdfFont _titleFont;

        private PdfFont _symbolFont;

        private readonly PdfBrush _headerBrush;

        /// <summary>
        /// Shared vertical cursor in points from the page top. Each draw method advances it, and
        /// AddPage resets it.
        /// </summary>
        private float _y;

        public async Task SelectRequest(string fileName, ISaveAndViewPdf savePdf)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The stream is written before Close, and rewound afterwards so SaveAndView reads
                // the PDF from its first byte.
                _document.Save(stream);
                _document.Close();
                stream.Position = 0L;
                await savePdf.SaveAndView(fileName, InterceptorConnectionStruct.ChangeIssuer(26780), stream);
            }
        }

        private void DrawCharts(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string chartsFolder)
        {
            // Both arrays are indexed at [0] below, so drawing a chart needs at least one result
            // whose title starts with the matching prefix.
            CheckpointResult[] firstResults = results.Where(result => result.Title.StartsWith(InterceptorConnectionStruct.ChangeIssuer(26774))).ToArray<CheckpointResult>();
            CheckpointResult[] secondResults = results.Where(result => result.Title.StartsWith(InterceptorConnectionStruct.ChangeIssuer(16316))).ToArray<CheckpointResult>();
            string firstChartPath;
            // The second chart is only looked for inside this branch, so it is drawn only when the
            // first chart file exists.
            if (TryGetChartPath(chartsFolder, 2, out firstChartPath))
            {
                // Same fit test as the other blocks: heading spacing 15 plus chart 310 plus bottom
                // margin 30 must still fit below _y.
                if (_y + SectionSpacing + ChartHeight + BottomMargin > _pageHeight)
                {
                    graphics = AddPage();
                }
                // The bar spans the page width minus the 40-point margin on each side.
                graphics.DrawRectangle(_headerBrush, new RectangleF(new PointF(Margin, _y), new SizeF(_pageWidth - 80f, HeaderBarHeight)));
                graphics.DrawString(firstResults[0].Title, _headingFont, PdfBrushes.Black, Margin, _y);
                _y += SectionSpacing;
                PdfBitmap firstChart;
                // The file stream is closed as soon as the bitmap is built; the bitmap itself is
                // disposed after drawing.
                using (FileStream firstStream = File.OpenRead(firstChartPath))
                {
                    firstChart = new PdfBitmap(firstStream);
                }
                graphics.DrawImage(firstChart, Margin, _y, _pageWidth - 80f, ChartHeight);
                // 325 is the 310-point chart plus 15 points of gap. Added to the heading's 15,
                // this gives the 340 per chart that GetChartsHeight reserves.
                _y += 325f;
                firstChart.Dispose();
                string secondChartPath;
                if (TryGetChartPath(chartsFolder, 3, out secondChartPath))
                {
                    if (_y + SectionSpacing + ChartHeight + BottomMargin > _pageHeight)
                    {
                        graphics = AddPage();
                    }
                    graphics.DrawRectangle(_headerBrush, new RectangleF(new PointF(Margin, _y), new SizeF(_pageWidth - 80f, HeaderBarHeight)));
                    graphics.DrawString(secondResults[0].Title, _headingFont, PdfBrushes.Black, Margin, _y);
                    _y += SectionSpacing;
                    PdfBitmap secondChart;
                    using (FileStream secondStream = File.OpenRead(secondChartPath))
                    {
                        secondChart = new PdfBitmap(secondStream);
                    }
                    graphics.DrawImage(secondChart, Margin, _y, _pageWidth - 80f, ChartHeight);
                    _y += 325f;
                    secondChart.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the graphics it finished on, because the fit check can start a new page that the
        /// caller must keep drawing on.
        /// </summary>
        private PdfGraphics DrawNotes(PdfGraphics graphics, string title)
        {
            // GetNotesHeight includes an extra SectionSpacing on top of the heading and lines, so
            // the page break here is slightly conservative.
            if (_y + GetNotesHeight() + BottomMargin > _pageHeight)
            {
                graphics = AddPage();
            }
            graphics.DrawRectangle(_headerBrush, new RectangleF(new PointF(Margin, _y), new SizeF(_pageWidth - 80f, HeaderBarHeight)));
            graphics.DrawString(title, _headingFont, PdfBrushes.Black, Margin, _y);
            _y += SectionSpacing;

            foreach (string line in _noteLines)
            {
                graphics.DrawString(line, _textFont, PdfBrushes.Black, ItemTitleX, _y);
                _y += LineHeight;
            }

            _y += LineHeight;
            return graphics;
        }

        private void DrawPageHeader(PdfGraphics graphics)
        {
            // Formats the header pattern with the current page as argument 0 and the total as
            // argument 1.
            string header = string.Format(_pageHeaderFormat, _currentPage, _pageCount);
            graphics.DrawString(header, _titleFont, PdfBrushes.Black, Margin, _y);
            _y += HeaderSpacing;
        }

        /// <summary>
        /// Draws one result block on the given graphics without any page check. DrawResults decides
        /// on page breaks beforehand using GetResultHeight, which applies the same line arithmetic.
        /// </summary>
        private void DrawResult(PdfGraphics graphics, CheckpointResult result, string accepted)
        {
            float descriptionWidth = _pageWidth - DescriptionX - Margin;
            graphics.DrawRectangle(_headerBrush, new RectangleF(new PointF(Margin, _y), new SizeF(_pageWidth - 80f, HeaderBarHeight)));
            graphics.DrawString(result.Title, _headingFont, PdfBrushes.Black, Margin, _y);
            _y += SectionSpacing;

            foreach (CheckpointItem item in result.Items)
            {
                // A null description is treated as empty, which still counts as one line.
                int lineCount = GetLineCount(descriptionWidth, item.Description ?? string.Empty);
                float itemHeight = lineCount * LineHeight;
                PdfStringFormat format = new PdfStringFormat();
                // Descriptions estimated at three or more lines switch to character-level wrapping
                // so the text stays inside the reserved rectangle height.
                if (lineCount > 2)
                {
                    format.WordWrap = PdfWordWrapType.Character;
                }
                graphics.DrawString(item.Title, _textFont, PdfBrushes.Black, ItemTitleX, _y);
                graphics.DrawString(item.Description ?? string.Empty, _textFont, PdfBrushes.Black, new RectangleF(DescriptionX, _y, descriptionWidth, itemHeight), format);
                // A mark is drawn only for items that request one and are not valid. Orange marks
                // items that were accepted anyway and appends the accepted text; red marks the
                // rest. Valid items get no mark.
                if (item.ShowCheckMark && !item.Valid)
                {
                    if (item.AcceptedValid)
                    {
                        // Moved up by one point to line the larger symbol font up with the text
                        // row.
                        graphics.DrawString(InterceptorConnectionStruct.ChangeIssuer(16316), _symbolFont, PdfBrushes.DarkOrange, CheckMarkX, _y - 1f);
                        graphics.DrawString(InterceptorConnectionStruct.ChangeIssuer(11014) + accepted + InterceptorConnectionStruct.ChangeIssuer(11020), _textFont, PdfBrushes.DarkOrange, AcceptedTextX, _y);
                    }
                    else
                    {
                        graphics.DrawString(InterceptorConnectionStruct.ChangeIssuer(16322), _symbolFont, PdfBrushes.Red, CheckMarkX, _y - 1f);
                    }
                }
                // Each row advances by its estimated line count times 11 points, e.g. a 3-line
                // description moves _y by 33.
                _y += itemHeight;
            }
            // One empty line separates this block from the next.
            _y += LineHeight;
        }

        private PdfGraphics DrawResults(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string accepted)
        {
            foreach (CheckpointResult result in results)
            {
                // Each result is kept whole on one page. A result taller than a full page still
                // gets a new page, but it overflows that page.
                if (_y + GetResultHeight(result) + BottomMargin > _pageHeight)
                    graphics = AddPage();
                DrawResult(graphics, result, accepted);
            }
            return graphics;
        }

        private void SignDocument(PdfExportArgs args)
        {
            PdfCertificate certificate = null;
            PdfSignature signature;
            if (args.SigningCertificate != null)
            {
                certificate = new PdfCertificate(args.SigningCertificate);

                // The signature field sits on the last page, taken by index from _pageCount, at
                // the current cursor.
                signature = new PdfSignature(_document, _document.Pages[_pageCount - 1], certificate, InterceptorConnectionStruct.ChangeIssuer(16426))
                {
                    EnableValidationAppearance = true,
                    ContactInfo = args.SigningCertificate.GetNameInfo(X509NameType.SimpleName, false)
                };
                PdfBitmap symbol;
                using (FileStream stream = new FileStream(args.PathToSigningSymbol, FileMode.Open, FileAccess.Read))
                {
                    symbol = new PdfBitmap(stream);
                }
                // Scales the symbol to 42 points high while keeping its aspect ratio, e.g. an
                // image 210 by 84 gives scale 2 and is drawn 105 by 42.
                float scale = symbol.PhysicalDimension.Height / SignatureHeight;

                signature.Bounds = new RectangleF(new PointF(Margin, _y), new SizeF(symbol.PhysicalDimension.Width / scale, symbol.PhysicalDimension.Height / scale));
                signature.Reason = InterceptorConnectionStruct.ChangeIssuer(16448);
                signature.LocationInfo = args.Location;
                // The signature itself has no page-break check; CountPages reserves
                // SignatureHeight for it at the end.
                _document.Pages[_pageCount - 1].Graphics.DrawImage(symbol, Margin, _y, symbol.PhysicalDimension.Width / scale, symbol.PhysicalDimension.Height / scale);
                symbol.Dispose();
                return;
            }
            // Reached only when no certificate is given; BuildDocument calls this method only with
            // a certificate present.
            throw new ArgumentNullException(InterceptorConnectionStruct.ChangeIssuer(16328), InterceptorConnectionStruct.ChangeIssuer(16368));
        }

        private void DrawWatermark(PdfPage page, string text, float transparency)
        {
            PdfGraphics graphics = page.Graphics;
            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 90f);
            // The saved state is restored after drawing, so the transparency and the -45 degree
            // rotation don't affect anything drawn later on this page.
            PdfGraphicsState state = graphics.Save();
            graphics.SetTransparency(transparency);
            graphics.RotateTransform(-45f);
            graphics.DrawString(text, font, PdfPens.DarkMagenta, PdfBrushes.DarkMagenta, -350f, 400f);
            graphics.Restore(state);
        }

        private float GetChartsHeight(string chartsFolder)
        {
            // Each chart file found adds 340 points: a 15-point heading plus the 325 that
            // DrawCharts advances.
            float height = 0f;
            if (TryGetChartPath(chartsFolder, 2, out string _))
                height += 340f;
            if (TryGetChartPath(chartsFolder, 3, out string _))
                height += 340f;
            return height;
        }

        private float GetNotesHeight()
        {
            // For example, three note lines give 33, plus 15 for the heading, plus another 15, for
            // 63 in total. With no notes it still returns 15.
            float height = _noteLines.Length * LineHeight;
            if (height > 0)
            {
                height += SectionSpacing;
            }
            return height + SectionSpacing;
        }

        /// <summary>
        /// Simulates placing a block of the given height. If it doesn't fit, the block is counted
        /// on a new page whose cursor starts at 67.5, which is the 30-point top offset plus the
        /// 37.5-point header.
        /// </summary>
        private int AddHeight(ref float y, int pages, float height)
        {
            if (y + height + BottomMargin > _pageHeight)
            {
                y = 67.5f + height;
                pages++;
            }
            else
            {
                y = y + height;
            }
            return pages;
        }

        private float GetResultHeight(CheckpointResult result)
        {
            // Starts with the 15-point heading and ends with one 11-point gap line, mirroring what
            // DrawResult advances.
            float height = SectionSpacing;
            float descriptionWidth = _pageWidth - DescriptionX - Margin;

            foreach (CheckpointItem item in result.Items)
            {
                int lineCount = GetLineCount(descriptionWidth, item?.Description ?? string.Empty);
                height += lineCount * LineHeight;
            }
            height += LineHeight;
            return height;
        }

        private bool TryGetChartPath(string chartsFolder, int chartNumber, out string path)
        {
            // The file name comes from a format pattern filled with the chart number; the result
            // is true only if that file exists.
            path = Path.Combine(chartsFolder, string.Format(InterceptorConnectionStruct.ChangeIssuer(16484), chartNumber));
            return File.Exists(path);
        }

        private void BuildDocument(PdfExportArgs args)
        {
            // Zero page margins make every coordinate in this class measured from the paper edge.
            _document.PageSettings.Size = PdfPageSize.A4;
            _document.PageSettings.Margins.All = 0f;
            _document.DocumentInformation.Author = InterceptorConnectionStruct.ChangeIssuer(16512);
            _document.DocumentInformation.Creator = InterceptorConnectionStruct.ChangeIssuer(16556);
            _document.DocumentInformation.CreationDate = DateTime.Now;

            // The order matters: results, then notes, charts and the signature, which is drawn
            // last because it uses the final cursor on the last page. CountPages follows the same
            // sequence.
            PdfGraphics graphics = AddPage();
            graphics = DrawResults(graphics, args.Results, args.Accepted);
            if (_noteLines.Length != 0)
            {
                graphics = DrawNotes(graphics, args.NotesTitle);
            }
            if (args.IncludeCharts)
            {
                // DrawCharts may add pages, but it returns nothing, so nothing after it draws on
                // this graphics.
                DrawCharts(graphics, args.Results, args.ChartsFolder);
            }
            if (args.SigningCertificate != null)
            {
                SignDocument(args);
            }
        }

        private PdfGraphics AddPage()
        {
            PdfPage page = _document.Pages.Add();
            _currentPage++;
            // A new page starts with the cursor at 30; the header then pushes it down to 67.5.
            _y = BottomMargin;
            PdfGraphics graphics = page.Graphics;
            DrawPageHeader(graphics);
            return graphics;
        }

        /// <summary>
        /// Estimates line count from the single-line width of the text. For example, 800 points of
        /// text in a 355-point column gives (int)2.25 + 1 = 3 lines, and a width exactly equal to
        /// the column gives 2.
        /// </summary>
        private int GetLineCount(float availableWidth, string text)
        {
            SizeF size = _textFont.MeasureString(text);
            float width = size.Width;
            if (width < availableWidth)
            {
                return 1;
            }
            return (int)(width / availableWidth) + 1;
        }

        private int CountPages(PdfExportArgs args)
        {
            // Starts as if one page has been opened and its header drawn, matching AddPage's
            // cursor of 30 plus 37.5.
            int pages = 1;
            float y = 67.5f;

            foreach (CheckpointResult result in args.Results)
            {
                pages = AddHeight(ref y, pages, GetResultHeight(result));
            }
            // Notes are always counted here, even when there are none, in which case 15 points are
            // reserved.
            pages = AddHeight(ref y, pages, GetNotesHeight());
            pages = AddHeight(ref y, pages, args.IncludeCharts ? GetChartsHeight(args.ChartsFolder) : 0f);
            pages = AddHeight(ref y, pages, args.SigningCertificate != null ? SignatureHeight : 0f);
            return pages;
        }

        private void InitializeFonts()
        {
            _titleFont = new PdfStandardFont(PdfFontFamily.Helvetica, TitleFontSize, PdfFontStyle.Bold);
            _textFont = new PdfStandardFont(PdfFontFamily.Helvetica, TextFontSize, PdfFontStyle.Regular);
            _headingFont = new PdfStandardFont(PdfFontFamily.Helvetica, HeadingFontSize, PdfFontStyle.Bold);
            // ZapfDingbats provides the check-mark glyphs drawn by DrawResult.
            _symbolFont = new PdfStandardFont(PdfFontFamily.ZapfDingbats, HeadingFontSize, PdfFontStyle.Regular);
        }

        private string[] SplitNotes(string notes)
        {
            List<string> lines = new List<string>();
            if (string.IsNullOrEmpty(notes))
            {
                return lines.ToArray();
            }

            // Splits on carriage returns first. If there are none, it splits on line feeds
            // instead. With CRLF input, every part after the first begins with a leading '\n',
            // which is removed below.
            string[] parts = notes.Split(new char[]
            {
                '\r'
            });
            if (parts.Length == 1)
            {
                parts = notes.Split(new char[]
                {
                    '\n'
                });
            }
            foreach (string part in parts)
            {
                string line = part.StartsWith("\n") ? part.Substring(1) : part;
                // Wraps at 110 characters. The loop searches back from index 110 for a space and
                // breaks there, dropping the space. With no space in indexes 1 to 110 it makes a
                // hard break at 110. For example, 150 characters with a space at index 100 yield a
                // 100-character line and then a 49-character remainder.
                while (line.Length > MaxLineLength)
                {
                    int breakIndex = MaxLineLength;
                    for (int index = MaxLineLength; index > 0; index--)
                    {
                        if (line[index] == ' ')
                        {
                            breakIndex = index;
                            break;
                        }
                    }
                    lines.Add(line.Substring(0, breakIndex));
                    int nextStart = line[breakIndex] == ' ' ? breakIndex + 1 : breakIndex;
                    line = line.Substring(nextStart, line.Length - nextStart);
                }
                // Empty parts are kept, so blank lines in the notes become blank rows.
                lines.Add(line);
            }
            return lines.ToArray();
        }

        private const float HeadingFontSize = 11f;

        private const float TextFontSize = 8.25f;

        private const float TitleFontSize = 19f;

        private const float SectionSpacing = 15f;

        private const float HeaderBarHeight = 13f;

        private const float ChartHeight = 310f;

        private const float SignatureHeight = 42f;

        private const float LineHeight = 11f;

        /// <summary>
        /// Vertical space taken by the page header line below the 30-point top offset.
        /// </summary>
        private const float HeaderSpacing = 37.5f;

        private const float CheckMarkX = 190f;

        private const float DescriptionX = 200f;

        private const float ItemTitleX = 50f;

        private const float AcceptedTextX = 510f;

        private const float Margin = 40f;

        private const float BottomMargin = 30f;

        /// <summary>
        /// Maximum characters per note line before SplitNotes wraps it.
        /// </summary>
        private const int MaxLineLength = 110;
    }
}
