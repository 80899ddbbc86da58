/*
 * Builds an A4 PDF report of checkpoint results, with optional notes, chart images and a visible
 * digital signature, and saves it through an ISaveAndViewPdf. SetupDocument drives the drawing in
 * a fixed order: result tables, then notes, then charts, then the signature. Every drawing step
 * shares the vertical cursor curTableY. Before a section would pass PageHeight minus BottomMargin,
 * CreateContentPage adds a page, resets the cursor and draws the page text at the top. CountPages
 * replays the same height estimates without drawing, so it can predict the page count that the
 * page text and the signature page use.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.PDF;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Security;
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;

namespace PdfReporting
{
    internal class PdfReportWriter
    {
        // ===================================================================
        // LAYOUT KONSTANTY
        // ===================================================================
        private const float TitleFontSize = 11f;
        private const float DataFontSize = 8.25f;
        private const float HeaderFontSize = 19f;
        private const float HeaderLineH = 15f;
        private const float HeaderBarH = 13f;
        private const float ChartSectionH = 310f;
        private const float SignatureH = 42f;
        private const float LineH = 11f;
        private const float FooterH = 37.5f;
        private const float CheckMarkX = 190f;
        private const float DescriptionX = 200f;
        private const float TextX = 50f;
        private const float NoteX = 510f;
        private const float LeftX = 40;
        /// <summary>
        /// Space kept free at the bottom of each page; every page-break check adds it to the height
        /// of the next section.
        /// </summary>
        private const float BottomMargin = 30f;
        /// <summary>
        /// Maximum number of characters in a notes line before NotesRow wraps it.
        /// </summary>
        private const int MaxLineLength = 110;

        /// <summary>
        /// Total page count shown in the page text and used to pick the page that carries the
        /// signature.
        /// </summary>
        private readonly int exportLength;
        private readonly string[] notesRow;
        private readonly float PageHeight;
        private readonly string footer;
        private readonly float PageWidth;
        /// <summary>
        /// Incremented by CreateContentPage, so it holds the number of the page currently being
        /// drawn.
        /// </summary>
        private int pageCount = 0;
        private readonly PdfDocument? pdf;
        private PdfFont? titleFont, dataNonBold, headerFont, symbolFont;
        private readonly PdfBrush fillBrush;
        /// <summary>
        /// Shared vertical drawing position on the current page; each Draw method reads it and
        /// advances it by the height it used.
        /// </summary>
        private float curTableY = 0;

        // == Ulozeni do PDF.
        public async Task SaveReportAsync(string fileName, ISaveAndViewPdf savePdf)
        {
            using MemoryStream ms = new MemoryStream();
            // The document is written to the memory stream and closed, then the stream is rewound
            // to position 0 so the consumer reads it from the start.
            pdf!.Save(ms);
            pdf.Close();
            ms.Position = 0;
            await savePdf.SaveAndView(fileName, "application/pdf", ms);
        }

        // Bearbeitung Kopfzeile (Überschrift) + Graph
        private void DrawHeader(PdfGraphics g, ObservableCollection<CheckpointResult> results, string graphicsFolder)
        {
            // The chart titles come from the results: the first result whose title starts with "2"
            // labels chart2, and the first starting with "3" labels chart3.
            CheckpointResult[] headers = results.Where(r => r.Title.StartsWith("2")).ToArray();
            CheckpointResult[] score = results.Where(r => r.Title.StartsWith("3")).ToArray();
            if (File.Exists(Path.Combine(graphicsFolder, "chart2.png")))
            {
                // The title bar and the whole chart must fit together, so the check uses 15 + 310
                // + 30 points and opens a new page if they would not fit.
                if (curTableY + HeaderLineH + ChartSectionH + BottomMargin > PageHeight) g = CreateContentPage();
                g.DrawRectangle(fillBrush,
                    new RectangleF(new PointF(LeftX, curTableY), new SizeF(PageWidth - 2 * LeftX, HeaderBarH)));
                g.DrawString(headers[0].Title, titleFont, PdfBrushes.Black, LeftX, curTableY);
                curTableY += HeaderLineH;

                PdfBitmap image;
                // The bitmap is built while the file stream is open, and the stream is closed
                // right after loading.
                using (FileStream stream = File.OpenRead(Path.Combine(graphicsFolder, "chart2.png")))
                    image = new PdfBitmap(stream);

                g.DrawImage(image, LeftX, curTableY, PageWidth - (2 * LeftX), ChartSectionH);
                // Advances by the chart height plus a 15-point gap, matching the 340 points per
                // chart that ChartsHeight reserves.
                curTableY += ChartSectionH + 15;
                image.Dispose();
            }

                if (File.Exists(Path.Combine(graphicsFolder, "chart3.png")))
                {
                    if (curTableY + HeaderLineH + ChartSectionH + BottomMargin > PageHeight) g = CreateContentPage();
                    g.DrawRectangle(fillBrush,
                        new RectangleF(new PointF(LeftX, curTableY), new SizeF(PageWidth - 2 * LeftX, HeaderBarH)));
                    g.DrawString(score[0].Title, titleFont, PdfBrushes.Black, LeftX, curTableY);
                    curTableY += HeaderLineH;

                    PdfBitmap image2;
                    using (FileStream stream = File.OpenRead(Path.Combine(graphicsFolder, "chart3.png")))
                        image2 = new PdfBitmap(stream);

                    g.DrawImage(image2, LeftX, curTableY, PageWidth - (2 * LeftX), ChartSectionH);
                    curTableY += ChartSectionH + 15;
                    image2.Dispose();
                }
        }

        private PdfGraphics DrawNotes(PdfGraphics g, string title)
        {
            // The whole notes block is kept on one page, using the estimate from NotesHeight.
            if (curTableY + NotesHeight() + BottomMargin > PageHeight)
                g = CreateContentPage();

            g.DrawRectangle(fillBrush,
                new RectangleF(new PointF(LeftX, curTableY), new SizeF(PageWidth - 2 * LeftX, HeaderBarH)));
            g.DrawString(title, titleFont, PdfBrushes.Black, LeftX, curTableY);
            curTableY += HeaderLineH;

            // Each entry was already wrapped to at most 110 characters by NotesRow, so every entry
            // takes exactly one 11-point line.
            foreach (string note in notesRow)
            {
                g.DrawString(note, dataNonBold, PdfBrushes.Black, TextX, curTableY);
                curTableY += LineH;
            }

            // An extra blank line separates the notes from whatever is drawn next.
            curTableY += LineH;
            return g;
        }

        private void DrawFooter(PdfGraphics g)
        {
            // The footer string is a format string: {0} receives the current page number and {1}
            // the total page count.
            string str = String.Format(footer, pageCount, exportLength);
            g.DrawString(str, headerFont, PdfBrushes.Black, LeftX, curTableY);
            // The text is drawn at y = 30 by CreateContentPage, so the cursor ends at 67.5, the
            // same start position that CountPages assumes.
            curTableY += FooterH;
        }

        // metoda pro kresbu tabulky kontrolních bodů.
        // volana metodou DrawResults2.
        private void DrawCheckpointTable(PdfGraphics g, CheckpointResult r, string accepted)
        {
            g.DrawRectangle(fillBrush,
                            new RectangleF(new PointF(LeftX, curTableY),
                            new SizeF(PageWidth - 2 * LeftX, HeaderBarH)));

            g.DrawString(r.Title, titleFont, PdfBrushes.Black, LeftX, curTableY);

            curTableY += HeaderLineH;

            // The description column starts at x = 200 and ends 40 points from the right edge.
            float descriptionW = PageWidth - DescriptionX - LeftX;

            foreach (CheckpointItem item in r.Items)
            {
                int lineCount = GetLineCount(descriptionW, item.Description ?? String.Empty);
                float cellHeight = lineCount * LineH;
                PdfStringFormat format = new PdfStringFormat();
                // Descriptions longer than two lines wrap by character, so long unbroken text
                // still fills the rectangle sized by GetLineCount.
                if (lineCount > 2)
                    format.WordWrap = PdfWordWrapType.Character;

                g.DrawString(item.Title, dataNonBold, PdfBrushes.Black, TextX, curTableY);
                g.DrawString(item.Description ?? String.Empty, dataNonBold, PdfBrushes.Black, new RectangleF(DescriptionX, curTableY, descriptionW, cellHeight), format);

                // A symbol is drawn only for visible, invalid items: an accepted one gets an
                // orange glyph plus the bracketed accepted label at x = 510, otherwise a red glyph
                // is drawn.
                if (item.ShowCheckMark && !item.Valid)
                {
                    if (item.AcceptedValid)
                    {
                        // The glyph is raised by one point, so the larger symbol font lines up
                        // with the 8.25-point row text.
                        g.DrawString("3", symbolFont, PdfBrushes.DarkOrange, CheckMarkX, curTableY - 1);
                        g.DrawString($"[{accepted}]", dataNonBold, PdfBrushes.DarkOrange, NoteX, curTableY);
                    }
                    else
                    {
                        g.DrawString("8", symbolFont, PdfBrushes.Red, CheckMarkX, curTableY - 1);
                    }
                }

                curTableY += cellHeight;
            }
            // An 11-point gap follows each table; LineHeight adds the same amount.
            curTableY += 11;
        }

        private PdfGraphics DrawResults2(PdfGraphics g, ObservableCollection<CheckpointResult> results, string accepted)
        {
            foreach (CheckpointResult result in results)
            {
                // A table is never split: if its full estimated height plus the bottom margin does
                // not fit, it starts on a new page.
                if (curTableY + LineHeight(result) + BottomMargin > PageHeight)
                {
                    g = CreateContentPage();
                }
                DrawCheckpointTable(g, result, accepted);
            }
            return g;
        }

        private void SetDevicePdfProperties(PdfExportArgs args)
        {
            PdfCertificate? cert = null;

            if (args.SigningCertificate is null)
                throw new ArgumentNullException(nameof(args.SigningCertificate), "certificate can not be null");
            else
                cert = new PdfCertificate(args.SigningCertificate);

            float ratio = 42;
            if (curTableY + SignatureH + BottomMargin > PageHeight) CreateContentPage();
            // The signature is attached to page index exportLength - 1, the last page by the
            // predicted count, at the current cursor.
            PdfSignature signature = new PdfSignature(pdf!, pdf.Pages[exportLength - 1], cert, "Signature");

            PdfBitmap bitmap;
            using (FileStream imgStream = new FileStream(args.PathToSigningSymbol!, FileMode.Open, FileAccess.Read))
                bitmap = new PdfBitmap(imgStream);

            // Scales the symbol image to a height of 42 points while keeping its aspect ratio; for
            // example, a 210 by 84 image gives a ratio of 2, so it is drawn at 105 by 42.
            ratio = bitmap.PhysicalDimension.Height / SignatureH;
            signature.Bounds = new RectangleF(new PointF(LeftX, curTableY), new SizeF(bitmap.PhysicalDimension.Width / ratio, bitmap.PhysicalDimension.Height / ratio));
            // The contact text is the simple name taken from the signing certificate's subject.
            signature.ContactInfo = args.SigningCertificate.GetNameInfo(X509NameType.SimpleName, false);
            signature.LocationInfo = args.Location;
            signature.EnableValidationAppearance = true;
            signature.Reason = "Document creator";
            // The same scaled image is also drawn on the page graphics, so the symbol appears
            // inside the signature bounds.
            pdf.Pages[exportLength - 1].Graphics.DrawImage(bitmap, LeftX, curTableY, bitmap.PhysicalDimension.Width / ratio, bitmap.PhysicalDimension.Height / ratio);
            bitmap.Dispose();
        }

        private void DrawWatermark(PdfPage page, string text, float opacity)
        {
            PdfGraphics graphics = page.Graphics;
            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 90);

            // The graphics state is saved and then restored, so the transparency and the -45
            // degree rotation apply only to the watermark text.
            PdfGraphicsState state = graphics.Save();
            graphics.SetTransparency(opacity);
            graphics.RotateTransform(-45);
            graphics.DrawString(text, font, PdfPens.DarkMagenta, PdfBrushes.DarkMagenta, -350, 400);
            graphics.Restore(state);
        }

        private float ChartsHeight(string folder)
        {
            float height = 0f;

            // Each chart file that exists adds 15 + 310 + 15 = 340 points.
            if (ChartAvailable(folder, 2, out string chartFile))
                height += HeaderLineH + ChartSectionH + HeaderLineH;

            if (ChartAvailable(folder, 3, out chartFile))
                height += HeaderLineH + ChartSectionH + HeaderLineH;

            return height;
        }

        private float NotesHeight()
        {
            // Example: three note lines give 33 + 15 + 15 = 63 points; with no notes it still
            // returns 15.
            float height = notesRow.Length * LineH;
            if (height > 0)
                height += HeaderLineH;
            return height + HeaderLineH;
        }

        // lokální, aktualizce renderovací pozice Y.
        private int UpdateRenderPosition(ref float pos, int count, float h)
        {
            // Example: with PageHeight 842, pos 700 and h 150, 700 + 150 + 30 > 842, so the
            // section moves to a new page, pos becomes 67.5 + 150 = 217.5 and the count rises by
            // one.
            if (pos + h + BottomMargin > PageHeight)
            {
                // 67.5 is the cursor position after the text at the top of a new page (30 + 37.5).
                pos = 67.5f + h;
                count++;
            }
            else
                pos += h;
            return count;
        }

        // lokální, výpočet délky text za řádku.
        private float LineHeight(CheckpointResult r)
        {
            float colWidth = PageWidth - DescriptionX - LeftX;
            // Mirrors DrawCheckpointTable: title bar 15, then 11 per wrapped description line,
            // then the 11-point gap. Two items of one and three lines give 15 + 11 + 33 + 11 = 70.
            float lines = HeaderLineH;
            foreach (CheckpointItem? item in r.Items)
            {
                float itemLines = GetLineCount(colWidth, item?.Description ?? String.Empty);
                lines += itemLines * 11;
            }

            lines += 11;
            return lines;
        }

        private bool ChartAvailable(string folder, int transDiff, out string fileName)
        {
            fileName = Path.Combine(folder, $"chart{transDiff}.png");
            return File.Exists(fileName);
        }

        // přípravná metoda pro vytvoření dokumentu (stránky).
        private void SetupDocument(PdfExportArgs args)
        {
            // With zero page margins, all coordinates are measured from the page edge; LeftX
            // supplies the visible left and right margin.
            pdf!.PageSettings.Size = PdfPageSize.A4;
            pdf.PageSettings.Margins.All = 0;
            pdf.DocumentInformation.Author = "CyneRa Software GmbH";
            pdf.DocumentInformation.Creator = "WELVALIX-LiveStream Validator";
            pdf.DocumentInformation.CreationDate = DateTime.Now;

            PdfGraphics g = CreateContentPage();
            // Drawing methods that can break pages return the graphics of the page they ended on,
            // so g is reassigned after each call.
            g = DrawResults2(g, args.Results, args.Accepted);

            if (notesRow.Length > 0)
                g = DrawNotes(g, args.NotesTitle);

            if (args.IncludeCharts)
                DrawHeader(g, args.Results, args.ChartsFolder);

            if (args.SigningCertificate != null)
                SetDevicePdfProperties(args);
        }

        private PdfGraphics CreateContentPage()
        {
            // Every page added through here gets its page text first, and drawing then continues
            // from y = 67.5.
            PdfPage page = pdf!.Pages.Add();
            pageCount++;
            curTableY = 30;
            PdfGraphics g = page.Graphics;
            DrawFooter(g);
            return g;
        }

        // metoda pro zjištění počtu řádků.
        private int GetLineCount(float colWidth, string text)
        {
            // Needs dataNonBold, so CreateFonts must run before any height estimate or table
            // drawing.
            float textWidth = dataNonBold!.MeasureString(text).Width;

            if (textWidth < colWidth)
                return 1;

            // The count comes from the measured single-line width: 250 points of text in a
            // 100-point column gives (int)2.5 + 1 = 3 lines, and text exactly as wide as the
            // column gives 2.
            return (int)(textWidth / colWidth) + 1;
        }

        private int CountPages(PdfExportArgs args)
        {
            int pages = 1;
            // Replays the drawing order (results, notes, charts, signature) with the same height
            // estimates, starting below the page text.
            float pos = 67.5f;

            foreach (CheckpointResult result in args.Results)
                pages = UpdateRenderPosition(ref pos, pages, LineHeight(result));

            pages = UpdateRenderPosition(ref pos, pages, NotesHeight());

            float chartsHeight = args.IncludeCharts ? ChartsHeight(args.ChartsFolder) : 0f;
            pages = UpdateRenderPosition(ref pos, pages, chartsHeight);
            pages = UpdateRenderPosition(ref pos, pages, args.SigningCertificate != null ? SignatureH : 0f);
            return pages;
        }

        // lokální metody pro definici fontů.
        private void CreateFonts()
        {
            headerFont = new PdfStandardFont(PdfFontFamily.Helvetica, HeaderFontSize, PdfFontStyle.Bold);
            dataNonBold = new PdfStandardFont(PdfFontFamily.Helvetica, DataFontSize, PdfFontStyle.Regular);
            titleFont = new PdfStandardFont(PdfFontFamily.Helvetica, TitleFontSize, PdfFontStyle.Bold);
            symbolFont = new PdfStandardFont(PdfFontFamily.ZapfDingbats, TitleFontSize, PdfFontStyle.Regular);
        }

        private string[] NotesRow(string notes)
        {
            List<string> lines = new List<string>();
            if (string.IsNullOrEmpty(notes))
                return lines.ToArray();

            // CRLF is first turned into CR and the text is split on CR; if that yields a single
            // part, the text is split on LF instead, which handles LF-only input.
            string[] parts = notes.Replace("\r\n", "\r").Split('\r');
            if (parts.Length == 1)
                parts = notes.Split('\n');

            foreach (string part in parts)
            {
                string line = part;
                while (line.Length > MaxLineLength)
                {
                    int cut = MaxLineLength;
                    int skip = 0;
                    // Searches backwards from index 110 down to 1 for a space; if one is found,
                    // the line is cut there and the space is dropped.
                    for (int pos = MaxLineLength; pos > 0; pos--)
                    {
                        if (line[pos] == ' ')
                        {
                            cut = pos;
                            skip = 1;
                            break;
                        }
                    }
                    // Example: a 150-character line with its last space before index 110 at index
                    // 100 yields 100 characters, and the rest continues from index 101. With no
                    // space at all, the line is cut hard at 110 characters.
                    lines.Add(line.Substring(0, cut));
                    line = line.Substring(cut + skip);
                }
                lines.Add(line);
            }
            return lines.ToArray();
        }
    }
}
