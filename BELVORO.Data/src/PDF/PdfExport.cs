/*
 * Builds an A4 PDF report in memory with Syncfusion when the object is constructed, and writes it
 * out through Export. The constructor first estimates the total page count by adding up block
 * heights, without drawing anything. The page titles display that estimate, and it also decides
 * which page receives the digital signature. CreateDocument then draws checkpoint results, notes,
 * optional charts and an optional signature in that order. A single vertical cursor, m_OffsetY, is
 * shared across all the drawing methods. Before each block is drawn, its height is compared with
 * the space left on the page, and a new titled page is started when the block does not fit.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Security;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using Color = Syncfusion.Drawing.Color;
using SizeF = Syncfusion.Drawing.SizeF;
using RectangleF = Syncfusion.Drawing.RectangleF;
using System.Security.Cryptography.X509Certificates;

namespace BELVORO.Data.PDF
{
   
    //https://www.syncfusion.com/kb/12173/how-to-create-and-sign-digital-signature-in-asp-net-core-pdf-library
    internal class PdfExport
    {
        /// <summary>
        /// Font sizes in points for the standard Helvetica fonts created in InitializeFonts.
        /// </summary>
        private const float FontSizeHeader = 11f;
        private const float FontSizeStandard = 8.25f;
        private const float FontSizeTitle = 19f;

        /// <summary>
        /// Vertical steps in points that the drawing and height-estimating methods add to the
        /// cursor. Both sides must use the same values, or the page estimate drifts from the pages
        /// actually drawn.
        /// </summary>
        private const float HeightHeaderText = 15f;
        private const float HeightHeaderBackground = 13f;
        private const float HeightImage = 310f;
        private const float HeightSignature = 42f;
        private const float HeightStandardText = 11f;
        private const float HeightTitleText = 37.5f;

        /// <summary>
        /// Horizontal start positions in points: the glyph column, the description column, the
        /// item-title column and the accepted label.
        /// </summary>
        private const float IndentCheckMark = 190f;            
        private const float IndentDescription = 200f;
        private const float IndentResultLine = 50f;
        private const float IndentAcceptedText = 510f;

        /// <summary>
        /// With the document margins set to zero, these act as page margins. The 40-point side
        /// margin on each side explains the m_PageWidth - 80 widths of header bars and charts.
        /// </summary>
        private const float MarginX = 40f;
        private const float MarginY = 30f;

        /// <summary>
        /// Maximum number of characters in one note line before SplitNotesInLines breaks it.
        /// </summary>
        private const int WrapAfterCharacter = 110;

        /// <summary>
        /// Page count estimated before any drawing happens. It is shown as the total in each page
        /// title and selects the page that receives the signature.
        /// </summary>
        private readonly int m_MaxPages;
        private readonly string[] m_Notes;
        private readonly float m_PageHeight;
        private readonly string m_PageTitle;
        private readonly float m_PageWidth;

        /// <summary>
        /// Number of pages added so far. It is incremented in CreateNewPageGraphics, so the first
        /// page is 1.
        /// </summary>
        private int m_CurrentPage;

        private readonly PdfDocument m_Document;
        private PdfFont m_FontHeader;
        private PdfFont m_FontStandard;
        private PdfFont m_FontTitle;
        private PdfFont m_FontZapfDingbats;
        private readonly PdfBrush m_BrushGray;

        /// <summary>
        /// Current vertical drawing position in points on the newest page. It is reset to MarginY
        /// on each new page.
        /// </summary>
        private float m_OffsetY;

        /// <summary>
        /// The order matters. Fonts and m_Notes must exist before GetRequiredPages, which measures
        /// text and note lines, and m_MaxPages must be set before CreateDocument draws titles that
        /// show it.
        /// </summary>
        public PdfExport(PdfExportArgs pdfExportArgs)
        {
            m_PageHeight = PdfPageSize.A4.Height;
            m_PageWidth = PdfPageSize.A4.Width;
            SyncfusionLicenseProvider.RegisterLicense(
                "YOUR-SYNCFUSION-LICENSE-KEY");
            InitializeFonts();
            m_BrushGray = new PdfSolidBrush(new PdfColor(Color.LightGray));
            m_Notes = SplitNotesInLines(pdfExportArgs.Notes);
            m_CurrentPage = 0;
            m_MaxPages = GetRequiredPages(pdfExportArgs);
            m_PageTitle = pdfExportArgs.PageTitle;
            m_Document = new PdfDocument();
            CreateDocument(pdfExportArgs);
        }

        /// <summary>
        /// Saves the finished document into a memory stream and then closes the document. The
        /// stream is handed to savePdf and disposed only after SaveAndView has completed.
        /// </summary>
        public async Task Export(string fileName, ISaveAndViewPdf savePdf)
        {
            var stream = new MemoryStream();
            try
            {
                m_Document.Save(stream);
                m_Document.Close();
                // Rewinds the stream after saving, so the consumer reads the PDF from its first
                // byte.
                stream.Position = 0;
                await savePdf.SaveAndView(fileName, "application/pdf", stream);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws at most two charts, chart2.png and chart3.png from imageFolder. Each chart is
        /// headed by the title of the first result whose Title starts with "2" or "3" respectively.
        /// </summary>
        private void AddCharts(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string imageFolder)
        {
            var chartsVertical = results.Where(r => r.Title.StartsWith("2")).ToArray();
            var chartsHorizontal = results.Where(r => r.Title.StartsWith("3")).ToArray();

            PdfBitmap image;

            #region

            if (ChartExist(imageFolder, 2, out var fileName))
            {
                // A chart block (header, 310-point image and trailing gap) is never split across
                // pages. If it does not fit above the bottom margin, a new page is started.
                if (m_OffsetY + HeightHeaderText + HeightImage + MarginY > m_PageHeight)
                {
                    graphics = CreateNewPageGraphics();
                }

                graphics.DrawRectangle(m_BrushGray, new RectangleF(new PointF(MarginX, m_OffsetY), new SizeF(m_PageWidth - 80, HeightHeaderBackground)));
                graphics.DrawString(chartsVertical[0].Title, m_FontHeader, PdfBrushes.Black, MarginX, m_OffsetY);
                m_OffsetY += HeightHeaderText;

                using (var stream = File.OpenRead(fileName))
                {
                    image = new PdfBitmap(stream);
                }
                // The image is stretched to the full content width and a fixed 310-point height,
                // whatever its own aspect ratio.
                graphics.DrawImage(image, MarginX, m_OffsetY, m_PageWidth - 80, HeightImage);
                // Adds a header-sized gap below the image. This matches the 340 points per chart
                // counted by CalculateChartsHeight.
                m_OffsetY += HeightImage + HeightHeaderText;
                image.Dispose();
            }
            #endregion

            #region Horizontal images

            if (ChartExist(imageFolder, 3, out fileName))
            {
                if (m_OffsetY + HeightHeaderText + HeightImage + MarginY > m_PageHeight)
                {
                    graphics = CreateNewPageGraphics();
                }

                graphics.DrawRectangle(m_BrushGray, new RectangleF(new PointF(MarginX, m_OffsetY), new SizeF(m_PageWidth - 80, HeightHeaderBackground)));
                graphics.DrawString(chartsHorizontal[0].Title, m_FontHeader, PdfBrushes.Black, MarginX, m_OffsetY);
                m_OffsetY += HeightHeaderText;

                using (var stream = File.OpenRead(fileName))
                {
                    image = new PdfBitmap(stream);
                }
                graphics.DrawImage(image, MarginX, m_OffsetY, m_PageWidth - 80, HeightImage);
                m_OffsetY += HeightImage + HeightHeaderText;
                image.Dispose();
            }
            #endregion

        }

        /// <summary>
        /// Returns the graphics to keep drawing on, which is a new page's graphics if a page break
        /// happened here.
        /// </summary>
        private PdfGraphics AddNotes(PdfGraphics graphics, string notesTitle)
        {
            // Uses the same height formula as the page estimate, so the notes block moves to a new
            // page as a whole rather than being split.
            if (m_OffsetY + CalculateNotesHeight() + MarginY > m_PageHeight)
            {
                graphics = CreateNewPageGraphics();
            }

            graphics.DrawRectangle(m_BrushGray, new RectangleF(new PointF(MarginX, m_OffsetY), new SizeF(m_PageWidth - 80, HeightHeaderBackground)));
            graphics.DrawString(notesTitle, m_FontHeader, PdfBrushes.Black, MarginX, m_OffsetY);
            m_OffsetY += HeightHeaderText;

            foreach (var t in m_Notes)
            {
                graphics.DrawString(t, m_FontStandard, PdfBrushes.Black, IndentResultLine, m_OffsetY);
                m_OffsetY += HeightStandardText;
            }

            m_OffsetY += HeightStandardText;

            return graphics;
        }

        /// <summary>
        /// m_PageTitle is used as a composite format string: {0} receives the current page number
        /// and {1} the estimated total.
        /// </summary>
        private void AddPageTitle(PdfGraphics graphics)
        {
            var pageTitle = string.Format(m_PageTitle, m_CurrentPage, m_MaxPages);
            graphics.DrawString(pageTitle, m_FontTitle, PdfBrushes.Black, MarginX, m_OffsetY);
            m_OffsetY += HeightTitleText;
        }

        /// <summary>
        /// Draws a gray header bar with the result title, then one row per item. Each row holds the
        /// item title and a description box as tall as the description needs, plus a status glyph
        /// for invalid items.
        /// </summary>
        private void AddResult(PdfGraphics graphics, CheckpointResult? result, string accepted)
        {
            graphics.DrawRectangle(m_BrushGray, new RectangleF(new PointF(MarginX, m_OffsetY), new SizeF(m_PageWidth - 80, HeightHeaderBackground)));
            graphics.DrawString(result.Title, m_FontHeader, PdfBrushes.Black, MarginX, m_OffsetY);
            m_OffsetY += HeightHeaderText;

            // On A4 (595 points wide) this gives 595 - 200 - 40 = 355 points for descriptions.
            var widthDescription = m_PageWidth - IndentDescription - MarginX;

            foreach (var item in result.Items)
            {
                // The same line count feeds CalculateResultHeight, so the row height drawn here
                // matches the height used for page-break decisions.
                var lines = GetRequiredLines(widthDescription, item.Description ?? string.Empty);
                var height = lines * HeightStandardText;

                PdfStringFormat format = new PdfStringFormat();
                // Descriptions estimated at three or more lines are wrapped by character instead
                // of the default, letting them fill the computed box.
                if (lines > 2)
                {
                    format.WordWrap = PdfWordWrapType.Character;
                }

                graphics.DrawString(item.Title, m_FontStandard, PdfBrushes.Black, IndentResultLine, m_OffsetY);
                graphics.DrawString(item.Description ?? string.Empty, m_FontStandard, PdfBrushes.Black, new RectangleF(IndentDescription, m_OffsetY, widthDescription, height), format);

                // Valid items and items with ShowCheckMark false get no glyph. Invalid items get
                // an orange glyph plus the bracketed accepted label if AcceptedValid, otherwise a
                // red glyph.
                if (item.ShowCheckMark && !item.Valid)
                {
                    if (item.AcceptedValid)
                    {
                        // The glyph is drawn one point higher than the row so it lines up with the
                        // text baseline of the larger ZapfDingbats font.
                        graphics.DrawString("3", m_FontZapfDingbats, PdfBrushes.DarkOrange, IndentCheckMark, m_OffsetY - 1);
                        graphics.DrawString("[" + accepted + "]", m_FontStandard, PdfBrushes.DarkOrange, IndentAcceptedText, m_OffsetY);
                    }
                    else
                    {
                        graphics.DrawString("8", m_FontZapfDingbats, PdfBrushes.Red, IndentCheckMark, m_OffsetY - 1);
                    }
                }

                // The cursor advances by the full description height, so multi-line descriptions
                // push the next item down.
                m_OffsetY += height;
            }

            m_OffsetY += HeightStandardText;
        }

        /// <summary>
        /// Each result block is tested as a whole against the remaining space before it is drawn.
        /// The returned graphics may belong to a later page than the one passed in.
        /// </summary>
        private PdfGraphics AddResults(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string accepted)
        {
            foreach (var r in results)
            {
                if (m_OffsetY + CalculateResultHeight(r) + MarginY > m_PageHeight)
                {
                    graphics = CreateNewPageGraphics();
                }

                AddResult(graphics, r, accepted);
            }

            return graphics;
        }

        /// <summary>
        /// Draws the signing-symbol image at the current cursor position and places a signature
        /// field over the same rectangle. Throws if no certificate is supplied.
        /// </summary>
        private void AddDigitalSignatureToLastPage(PdfExportArgs args)
        {
            //Create a new PDF signature field.
            if (args.SigningCertificate == null)
                throw new ArgumentNullException("SigningCertificate", "certificate can not be null");
            var certificate = new PdfCertificate(args.SigningCertificate);
            // The signature goes on page index m_MaxPages - 1. This relies on the page estimate
            // matching the number of pages actually added.
            var signature = new PdfSignature(m_Document, m_Document.Pages[m_MaxPages - 1], certificate, "Signature");
            PdfBitmap? image;
            using (var stream = new FileStream(args.PathToSigningSymbol, FileMode.Open, FileAccess.Read))
            {
                image = new PdfBitmap(stream);
            }
            // Scales the image to 42 points high while keeping its aspect ratio. For example, a
            // 210×84 image gives a factor of 2, producing a 105×42 box.
            var scaleFactor = image.PhysicalDimension.Height / HeightSignature;

            // Set the size of the signature field.
            signature.Bounds = new RectangleF(new PointF(MarginX, m_OffsetY),
                new SizeF(image.PhysicalDimension.Width / scaleFactor,
                    image.PhysicalDimension.Height / scaleFactor));
            //Set the reason for adding the digital signature.
            signature.Reason = "Document creator";
            //Set the location where the signature is being added.
            signature.LocationInfo = args.Location;
            signature.EnableValidationAppearance = true;
            signature.ContactInfo = args.SigningCertificate.GetNameInfo(X509NameType.SimpleName, false);

            m_Document.Pages[m_MaxPages-1].Graphics.DrawImage(image, MarginX, m_OffsetY, image.PhysicalDimension.Width / scaleFactor,
                image.PhysicalDimension.Height / scaleFactor);
            image.Dispose();
        }
        /// <summary>
        /// Draws large, semi-transparent Helvetica text rotated 45° counter-clockwise across the
        /// page.
        /// </summary>
        private void AddWatermarkText(PdfPage page, string text, float transparency)
        {
            var graphic = page.Graphics;
            var waterMarkText = new PdfStandardFont(PdfFontFamily.Helvetica, 90f);
            // Saving and restoring the graphics state stops the transparency and rotation from
            // affecting anything drawn later on the page.
            var state = graphic.Save();
            graphic.SetTransparency(transparency);
            graphic.RotateTransform(-45);
            graphic.DrawString(text, waterMarkText, PdfPens.DarkMagenta, PdfBrushes.DarkMagenta, -350, 400);
            graphic.Restore(state);
        }

        /// <summary>
        /// Each existing chart counts header + image + gap = 15 + 310 + 15 = 340 points, so both
        /// charts together count 680.
        /// </summary>
        private float CalculateChartsHeight(string chartsFolder)
        {
            var chartsHeight = 0f;

            if (ChartExist(chartsFolder, 2, out _))
            {
                chartsHeight += HeightHeaderText + HeightImage + HeightHeaderText;
            }

            if (ChartExist(chartsFolder, 3, out _))
            {
                chartsHeight += HeightHeaderText + HeightImage + HeightHeaderText;
            }

            return chartsHeight;
        }

        /// <summary>
        /// For three note lines: 3 × 11 = 33, plus 15 for the header, plus 11 trailing = 59 points.
        /// This matches what AddNotes advances.
        /// </summary>
        private float CalculateNotesHeight()
        {
            var notesHeight = m_Notes.Length * (float)HeightStandardText;

            if (notesHeight > 0)
            {
                notesHeight += HeightHeaderText;
            }

            return notesHeight + HeightStandardText;
        }

        /// <summary>
        /// Returns the updated page count and updates currentPageHeight in place. For example, at
        /// 800 points, adding 50 points on an 842-point page overflows (880 &gt; 842), so the
        /// height restarts at 30 + 37.5 + 50 = 117.5 and the count grows by one.
        /// </summary>
        private int CalculatePageHeight(ref float currentPageHeight, int currentPageCount, float newHeight)
        {
            if (currentPageHeight + newHeight + MarginY > m_PageHeight)
            {
                currentPageHeight = MarginY + HeightTitleText + newHeight;
                currentPageCount++;
            }
            else
            {
                currentPageHeight += newHeight;
            }

            return currentPageCount;
        }

        /// <summary>
        /// Mirrors AddResult: header 15 points, 11 points per description line per item, and 11
        /// points trailing. Any change to AddResult's spacing must be repeated here.
        /// </summary>
        private float CalculateResultHeight(CheckpointResult result)
        {
            var widthDescription = m_PageWidth - IndentDescription - MarginX;
            var resultHeight = HeightHeaderText;

            foreach (var item in result.Items)
            {
                var lines = GetRequiredLines(widthDescription, item?.Description ?? string.Empty);
                resultHeight += lines * HeightStandardText;
            }

            resultHeight += HeightStandardText;

            return resultHeight;
        }

        /// <summary>
        /// Builds the path chart{checkpoint}.png in the folder through the out parameter. The
        /// result only reports whether that file exists now.
        /// </summary>
        private bool ChartExist(string chartsFolder, int checkpoint, out string fileName)
        {
            fileName = Path.Combine(chartsFolder, $"chart{checkpoint}.png");
            return File.Exists(fileName);
        }

        /// <summary>
        /// Draws the blocks in the same order that GetRequiredPages estimates them (results, notes,
        /// charts, signature), which keeps the estimated and actual page counts aligned.
        /// </summary>
        private void CreateDocument(PdfExportArgs args)
        {
            m_Document.PageSettings.Size = PdfPageSize.A4;
            // Zero document margins make all drawing coordinates absolute page coordinates.
            // MarginX and MarginY supply the visible margins.
            m_Document.PageSettings.Margins.All = 0;
            m_Document.DocumentInformation.Author = "CyneRa Software GmbH";
            m_Document.DocumentInformation.Creator = "WELVALIX-LiveStream Validator";
            m_Document.DocumentInformation.CreationDate = DateTime.Now;
            
            // The first page is always created, so a report with no results and no notes still has
            // one titled page.
            var graphics = CreateNewPageGraphics();
            graphics = AddResults(graphics, args.Results, args.Accepted);

            if (m_Notes.Length > 0)
            {
                graphics = AddNotes(graphics, args.NotesTitle);
            }

            //always signature should be on the last page
            //the signature should be the shown even if no charts exist
            if (args.IncludeCharts)
            {
                AddCharts(graphics, args.Results, args.ChartsFolder);
            }

            if (args.SigningCertificate != null)
            {
                if (m_OffsetY + HeightSignature + MarginY > m_PageHeight)
                {
                    // Only the side effects are needed here: a new titled page is added and
                    // m_OffsetY is reset, so the signature is drawn below the new title.
                    CreateNewPageGraphics();
                }
                AddDigitalSignatureToLastPage(args);
            }
        }

        /// <summary>
        /// Adds a page, advances the page counter and puts the cursor at the top margin. It then
        /// draws the title, which leaves the cursor at 30 + 37.5 = 67.5 points.
        /// </summary>
        private PdfGraphics CreateNewPageGraphics()
        {
            var page = m_Document.Pages.Add();
            m_CurrentPage++;

            m_OffsetY = MarginY;
            var graphics = page.Graphics;
            AddPageTitle(graphics);

            return graphics;
        }

        /// <summary>
        /// Estimates wrapped lines from the single-line width of the text in the standard font. For
        /// example, 800 points in a 355-point box gives (int)(800 / 355) + 1 = 3 lines. A width
        /// exactly equal to the box counts as 2 lines.
        /// </summary>
        private int GetRequiredLines(float width, string? text)
        {
            var textWidth = m_FontStandard.MeasureString(text).Width;

            if (textWidth < width)
            {
                return 1;
            }
            else
            {
                return (int)(textWidth / width) + 1;
            }
        }

        /// <summary>
        /// Simulates the layout with heights only, adding each block through CalculatePageHeight.
        /// It starts from one page with the cursor just below the title.
        /// </summary>
        private int GetRequiredPages(PdfExportArgs args)
        {
            var requiredPages = 1;
            var currentPageHeight = MarginY + HeightTitleText;

            foreach (var r in args.Results)
            {
                var resultHeight = CalculateResultHeight(r);
                requiredPages = CalculatePageHeight(ref currentPageHeight, requiredPages, resultHeight);
            }

            // Notes and charts are each added as a single block. A zero height from an absent
            // block never forces a new page.
            var notesHeight = m_Notes.Length > 0 ? CalculateNotesHeight() : 0f;
            requiredPages = CalculatePageHeight(ref currentPageHeight, requiredPages, notesHeight);

            var chartsHeight = args.IncludeCharts ? CalculateChartsHeight(args.ChartsFolder) : 0f;
            requiredPages = CalculatePageHeight(ref currentPageHeight, requiredPages, chartsHeight);

            requiredPages = CalculatePageHeight(ref currentPageHeight, requiredPages, args.SigningCertificate != null ? HeightSignature : 0);

            return requiredPages;
        }

        private void InitializeFonts()
        {
            m_FontTitle = new PdfStandardFont(PdfFontFamily.Helvetica, FontSizeTitle, PdfFontStyle.Bold);
            m_FontStandard = new PdfStandardFont(PdfFontFamily.Helvetica, FontSizeStandard);
            m_FontHeader = new PdfStandardFont(PdfFontFamily.Helvetica, FontSizeHeader, PdfFontStyle.Bold);
            m_FontZapfDingbats = new PdfStandardFont(PdfFontFamily.ZapfDingbats, FontSizeHeader);
        }

        /// <summary>
        /// Turns free-form notes into display lines. Null or empty notes give an empty array, which
        /// makes CreateDocument skip the notes block.
        /// </summary>
        private string[] SplitNotesInLines(string? notes)
        {
            var list = new List<string>();

            if (!string.IsNullOrEmpty(notes))
            {
                // CRLF pairs are turned into a single CR first, so Windows line endings do not
                // produce empty extra lines.
                var s = notes.Replace("\r\n", "\r").Split('\r');

                // If no CR was found, the text is split on LF instead, which also handles Unix
                // line endings.
                if (s.Length == 1)
                {
                    s = notes.Split('\n');
                }

                foreach (var part in s)
                {
                    var i = part;
                    // Example: a 250-character line without spaces becomes pieces of 110, 110 and
                    // 30 characters.
                    while (i.Length > WrapAfterCharacter)
                    {
                        var index = WrapAfterCharacter;
                        // Searches backwards from position 110 down to position 1 for the nearest
                        // space. If none is found, the line is broken hard at 110 characters.
                        for (var j = WrapAfterCharacter; j > 0; j--)
                        {
                            if (i[j] == ' ')
                            {
                                index = j;
                                break;
                            }
                        }

                        list.Add(i.Substring(0, index));
                        // A break at a space drops the space; a forced break keeps every character.
                        i = i[index] == ' ' ? i.Substring(index + 1) : i.Substring(index);
                    }

                    list.Add(i);
                }
            }

            return list.ToArray();
        }
    }
}
