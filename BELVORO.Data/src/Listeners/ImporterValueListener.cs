using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using BELVORO.Data.Attributes;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.PDF;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Security;

namespace BELVORO.Data.Listeners
{
    /// <summary>
    /// This is a helper class to print PDF file
    /// </summary>
    class ImporterValueListener
    {
        #region Constants

        /// <summary>
        /// Gap after each chapter result
        /// </summary>
        private const float ChapterResultGap = 11;

        /// <summary>
        /// Size of the description font
        /// </summary>
        private const float DescriptionFontSize = 8.25f;

        /// <summary>
        /// Size of the title font
        /// </summary>
        private const float TitleFontSize = 19;

        /// <summary>
        /// Y coordinate gap
        /// </summary>
        private const float YGap = 15;

        /// <summary>
        /// Height of the rectangle border
        /// </summary>
        private const float BorderHeight = 13;

        /// <summary>
        /// Height of the image
        /// </summary>
        private const float ImageHeight = 310;

        /// <summary>
        /// Divisor of the physical dimension of the signature
        /// </summary>
        private const float SignatureDivisor = 42;

        /// <summary>
        /// Height of a text line
        /// </summary>
        private const float LineHeight = 11;

        /// <summary>
        /// Y gap after the page header
        /// </summary>
        private const float HeaderGap = 37.5f;

        /// <summary>
        /// X gap to draw AC/NC punchlist item
        /// </summary>
        private const float MarkX = 190;

        /// <summary>
        /// X gap for PunchList values
        /// </summary>
        private const float DescriptionX = 200;

        /// <summary>
        /// X coordinate of the item titles
        /// </summary>
        private const float ItemTitleX = 50;

        /// <summary>
        /// X coordinate of the accepted value
        /// </summary>
        private const float AcceptedX = 510;

        /// <summary>
        /// Left most x coordinate
        /// </summary>
        private const float LeftX = 40;

        /// <summary>
        /// The top most y coordinate
        /// </summary>
        private const float TopY = 30;

        /// <summary>
        /// Size of the line after which the text must go to new line
        /// </summary>
        private const int MaxLineLength = 110;

        #endregion

        #region Fields

        /// <summary>
        /// Total number of pages
        /// </summary>
        private readonly int _totalPages;

        /// <summary>
        /// Lines of the notes
        /// </summary>
        private readonly string[] _notesLines;

        /// <summary>
        /// Maximum y gap
        /// </summary>
        private readonly float _maxY;

        /// <summary>
        /// Template of the page header
        /// </summary>
        private readonly string _pageHeaderTemplate;

        /// <summary>
        /// Width of the printing area
        /// </summary>
        private readonly float _printWidth;

        /// <summary>
        /// Absolute page number
        /// </summary>
        private int _pageNumber;

        /// <summary>
        /// PDF document context
        /// </summary>
        private readonly PdfDocument _document;

        /// <summary>
        /// Font to be used for titles
        /// </summary>
        private PdfFont _titleFont;

        /// <summary>
        /// Font to be used for description
        /// </summary>
        private PdfFont _descriptionFont;

        /// <summary>
        /// Font to be used to draw the page header
        /// </summary>
        private PdfFont _pageHeaderFont;

        /// <summary>
        /// Font to be used to draw the punch list marks
        /// </summary>
        private PdfFont _markFont;

        /// <summary>
        /// Gray brush
        /// </summary>
        private readonly PdfBrush _grayBrush;

        /// <summary>
        /// Current y gap
        /// </summary>
        private float _currentY;

        #endregion

        #region Methods

        /// <summary>
        /// Save the check point results and start its viewing
        /// </summary>
        /// <param name="fileName">Name of the file on which the results must be saved</param>
        /// <param name="savePdf">Interface used to save the pdf file</param>
        public async Task StartClient(string fileName, ISaveAndViewPdf savePdf)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                this._document.Save(memoryStream);
                this._document.Close();
                memoryStream.Position = 0;
                await savePdf.SaveAndView(fileName, ListenerCallbackAttribute.ConcatIndexer(26402), memoryStream);
            }
        }

        /// <summary>
        /// Draw the chart images found in the charts folder, each one below its title
        /// </summary>
        /// <param name="graphics">This is the page graphics on which we will draw the images</param>
        /// <param name="results">This has the results context, used to get the titles of the charts</param>
        /// <param name="chartsFolder">Location of the folder where the chart images are located</param>
        private void DrawCharts(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string chartsFolder)
        {
            CheckpointResult[] r = results.Where((result) => result.Title.StartsWith(ListenerCallbackAttribute.ConcatIndexer(26396))).ToArray();
            CheckpointResult[] s = results.Where((result) => result.Title.StartsWith(ListenerCallbackAttribute.ConcatIndexer(15998))).ToArray();

            if (TryGetChartFile(chartsFolder, 2, out string x))
            {
                if (_currentY + YGap + ImageHeight + TopY > _maxY)
                    graphics = NewPage();

                graphics.DrawRectangle(_grayBrush, new RectangleF(new PointF(LeftX, _currentY), new SizeF(_printWidth - 80, BorderHeight)));
                graphics.DrawString(r[0].Title, _titleFont, PdfBrushes.Black, LeftX, _currentY);
                _currentY += YGap;

                PdfBitmap image;
                using (FileStream inputStream = File.OpenRead(x))
                    image = new PdfBitmap(inputStream);
                graphics.DrawImage(image, LeftX, _currentY, _printWidth - 80, ImageHeight);
                _currentY += 325;

                image.Dispose();

                if (TryGetChartFile(chartsFolder, 3, out string fi))
                {
                    if (_currentY + YGap + ImageHeight + TopY > _maxY)
                        graphics = NewPage();

                    graphics.DrawRectangle(_grayBrush, new RectangleF(new PointF(LeftX, _currentY), new SizeF(_printWidth - 80, BorderHeight)));
                    graphics.DrawString(s[0].Title, _titleFont, PdfBrushes.Black, LeftX, _currentY);
                    _currentY += YGap;

                    PdfBitmap bitmap;
                    using (FileStream stream = File.OpenRead(fi))
                        bitmap = new PdfBitmap(stream);
                    graphics.DrawImage(bitmap, LeftX, _currentY, _printWidth - 80, ImageHeight);
                    _currentY += 325;

                    bitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Draw the notes part at the bottom of the document
        /// </summary>
        /// <param name="graphics">This is the page graphics on which we will draw the text</param>
        /// <param name="notesTitle">This is the title of the notes part</param>
        /// <returns>The graphics context used at the end of the drawing</returns>
        private PdfGraphics DrawNotes(PdfGraphics graphics, string notesTitle)
        {
            if (_currentY + GetNotesHeight() + TopY > _maxY)
            {
                graphics = NewPage();
            }

            graphics.DrawRectangle(_grayBrush, new RectangleF(new PointF(LeftX, _currentY), new SizeF(_printWidth - 80, BorderHeight)));
            graphics.DrawString(notesTitle, _titleFont, PdfBrushes.Black, LeftX, _currentY);
            _currentY += YGap;

            foreach (string line in _notesLines)
            {
                graphics.DrawString(line, _descriptionFont, PdfBrushes.Black, ItemTitleX, _currentY);
                _currentY += LineHeight;
            }
            _currentY += LineHeight;

            return graphics;
        }

        /// <summary>
        /// Draw the header (page X/X) of the page
        /// </summary>
        /// <param name="graphics">This is the page graphics on which we will draw the header</param>
        private void DrawPageHeader(PdfGraphics graphics)
        {
            string header = string.Format(_pageHeaderTemplate, _pageNumber, _totalPages);
            graphics.DrawString(header, _pageHeaderFont, PdfBrushes.Black, LeftX, _currentY);
            _currentY += HeaderGap;
        }

        /// <summary>
        /// Draw a result with its title and all its items
        /// </summary>
        /// <param name="graphics">This is the page graphics on which we will draw the result</param>
        /// <param name="result">This is the result to be drawn</param>
        /// <param name="accepted">Text shown beside the items that were accepted</param>
        private void DrawResult(PdfGraphics graphics, CheckpointResult result, string accepted)
        {
            graphics.DrawRectangle(_grayBrush, new RectangleF(new PointF(LeftX, _currentY), new SizeF(_printWidth - 80, BorderHeight)));
            graphics.DrawString(result.Title, _titleFont, PdfBrushes.Black, LeftX, _currentY);
            _currentY += YGap;

            float maxSize = _printWidth - DescriptionX - LeftX;
            foreach (CheckpointItem item in result.Items)
            {
                int numOfLines = GetLineCount(maxSize, item.Description);
                float itemHeight = numOfLines * LineHeight;
                PdfStringFormat format = new PdfStringFormat();
                if (numOfLines > 2)
                {
                    format.WordWrap = PdfWordWrapType.Word;
                }

                graphics.DrawString(item.Title, _descriptionFont, PdfBrushes.Black, ItemTitleX, _currentY);
                graphics.DrawString(item.Description, _descriptionFont, PdfBrushes.Black, new RectangleF(DescriptionX, _currentY, maxSize, itemHeight), format);

                if (item.ShowCheckMark && !item.Valid)
                {
                    if (item.AcceptedValid)
                    {
                        graphics.DrawString(ListenerCallbackAttribute.ConcatIndexer(15998), _markFont, PdfBrushes.DarkOrange, MarkX, _currentY - 1);
                        graphics.DrawString(ListenerCallbackAttribute.ConcatIndexer(10878) + accepted + ListenerCallbackAttribute.ConcatIndexer(10884), _descriptionFont, PdfBrushes.DarkOrange, AcceptedX, _currentY);
                    }
                    else
                    {
                        graphics.DrawString(ListenerCallbackAttribute.ConcatIndexer(16004), _markFont, PdfBrushes.Red, MarkX, _currentY - 1);
                    }
                }

                _currentY += itemHeight;
            }

            _currentY += ChapterResultGap;
        }

        /// <summary>
        /// Draw all the results, going to a new page when a result does not fit
        /// </summary>
        /// <param name="graphics">This is the page graphics on which we will start drawing</param>
        /// <param name="results">Results to be drawn</param>
        /// <param name="accepted">Text shown beside the items that were accepted</param>
        /// <returns>The graphics context used at the end of the drawing</returns>
        private PdfGraphics DrawResults(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string accepted)
        {
            foreach (CheckpointResult result in results)
            {
                if (_currentY + GetResultHeight(result) + TopY > _maxY)
                {
                    graphics = NewPage();
                }

                DrawResult(graphics, result, accepted);
            }

            return graphics;
        }

        /// <summary>
        /// Sign the document and draw the signing symbol on the last page
        /// </summary>
        /// <param name="d">Params containing the certificate and the signing symbol</param>
        /// <exception cref="ArgumentNullException">No signing certificate is given</exception>
        private void DrawSignature(BELVORO.Data.PDF.PdfExportArgs d)
        {
            if (d.SigningCertificate == null)
            {
                throw new ArgumentNullException(ListenerCallbackAttribute.ConcatIndexer(16010), ListenerCallbackAttribute.ConcatIndexer(16050));
            }

            PdfCertificate certificate = new PdfCertificate(d.SigningCertificate);
            PdfSignature signature = new PdfSignature(this._document, this._document.Pages[this._totalPages - 1], certificate, ListenerCallbackAttribute.ConcatIndexer(16108));

            PdfBitmap sealImage;
            using (FileStream stream = new FileStream(d.PathToSigningSymbol, FileMode.Open, FileAccess.Read))
            {
                sealImage = new PdfBitmap(stream);
            }

            SizeF imageSize = sealImage.PhysicalDimension;
            float imageHeight = imageSize.Height / SignatureDivisor;

            signature.Bounds = new RectangleF(new PointF(LeftX, _currentY), new SizeF(imageSize.Width / imageHeight, imageSize.Height / imageHeight));
            signature.Reason = ListenerCallbackAttribute.ConcatIndexer(16130);
            signature.LocationInfo = d.Location;
            signature.EnableValidationAppearance = true;
            signature.ContactInfo = d.SigningCertificate.GetNameInfo(X509NameType.SimpleName, false);

            this._document.Pages[this._totalPages - 1].Graphics.DrawImage(sealImage, LeftX, _currentY, imageSize.Width / imageHeight, imageSize.Height / imageHeight);

            sealImage.Dispose();
        }

        private void DrawWatermark(PdfPage page, string text, float transparency)
        {
            PdfGraphics x = page.Graphics;

            PdfFont r = new PdfStandardFont(PdfFontFamily.Helvetica, 90f);
            PdfGraphicsState s = x.Save();

            x.SetTransparency(transparency);
            x.RotateTransform(-45);
            x.DrawString(text, r, PdfPens.DarkMagenta, PdfBrushes.DarkMagenta, -350, 400);
            x.Restore(s);
        }

        /// <summary>
        /// Calcul the extra y space to be taken up into consideration for the chart images
        /// </summary>
        /// <param name="chartsFolder">This is the folder where the images must be located</param>
        /// <returns>Return the extra y space required</returns>
        private float GetChartsHeight(string chartsFolder)
        {
            float consumedSpace = 0f;

            if (TryGetChartFile(chartsFolder, 2, out string _))
            {
                consumedSpace += 340f;
            }
            if (consumedSpace > 0f && TryGetChartFile(chartsFolder, 3, out string _))
            {
                consumedSpace += 340f;
            }

            return consumedSpace;
        }

        /// <summary>
        /// Extra y space that is taken up by the notes part, the top header and the bottom note header
        /// </summary>
        private float GetNotesHeight()
        {
            float result = _notesLines.Length * LineHeight;

            if (result > 0)
            {
                result += YGap;
            }

            return result + YGap;
        }

        /// <summary>
        /// Change y position by the given height, in order to know how the page space might end,
        /// we will increment local y position and then check'em
        /// if we just keep changing the actuall y position of the page, then we will favor writing more text into the page and not in order
        /// </summary>
        /// <param name="y">This is the y position that we need to increment</param>
        /// <param name="pageCount">This is the number of pages counted so far</param>
        /// <param name="height">This is the height that must be added</param>
        /// <returns>Return the number of pages, incremented when a new page is needed</returns>
        private int AddHeight(ref float y, int pageCount, float height)
        {
            if (y + height + TopY > _maxY)
            {
                y = 67.5f + height;
                pageCount++;
            }
            else
            {
                y = y + height;
            }

            return pageCount;
        }

        /// <summary>
        /// Calculate the y gap from the starting of the result (value or punchlist),
        /// to the ending of the point. Needed since the result value can be broken into multiple lines,
        /// also this method is used to know if we need to continue the result into the next page
        /// </summary>
        /// <param name="result">This has the results context, to be able to calculate the height used by this result during drawing</param>
        /// <returns>Return the y gap used to draw the results</returns>
        private float GetResultHeight(CheckpointResult result)
        {
            float height = YGap;

            float maxSize = _printWidth - DescriptionX - LeftX;
            foreach (CheckpointItem item in result.Items)
            {
                int numOfLines = GetLineCount(maxSize, item.Description);
                height += numOfLines * LineHeight;
            }

            height += ChapterResultGap;

            return height;
        }

        /// <summary>
        /// Prepare the path of the chart file from the given folder
        /// </summary>
        /// <param name="folder">This is the folder where the chart files are located</param>
        /// <param name="fileNumber">This is the file number (2 or 3)</param>
        /// <param name="fileName">This is the chart file name that includes the file path</param>
        /// <returns> Return true if the file exists</returns>
        private bool TryGetChartFile(string folder, int fileNumber, out string fileName)
        {
            fileName = Path.Combine(folder, string.Format(ListenerCallbackAttribute.ConcatIndexer(16166), fileNumber));
            return File.Exists(fileName);
        }

        /// <summary>
        /// Draw all the contents into the page
        /// </summary>
        /// <param name="d">Params containing results and image folder path</param>
        private void DrawContent(BELVORO.Data.PDF.PdfExportArgs d)
        {
            _document.PageSettings.Size = PdfPageSize.A4;
            _document.PageSettings.Margins.All = 0;
            _document.DocumentInformation.Author = ListenerCallbackAttribute.ConcatIndexer(16194);
            _document.DocumentInformation.Creator = ListenerCallbackAttribute.ConcatIndexer(16238);
            _document.DocumentInformation.CreationDate = DateTime.Now;

            PdfGraphics graphics = NewPage();

            graphics = DrawResults(graphics, d.Results, d.Accepted);

            if (_notesLines.Length != 0)
            {
                graphics = DrawNotes(graphics, d.NotesTitle);
            }

            if (d.IncludeCharts)
            {
                DrawCharts(graphics, d.Results, d.ChartsFolder);
            }

            if (d.SigningCertificate != null)
            {
                DrawSignature(d);
            }
        }

        /// <summary>
        /// Creates new page and its graphics
        /// </summary>
        /// <returns>The graphics context</returns>
        private PdfGraphics NewPage()
        {
            // Create page
            var page = _document.Pages.Add();
            _pageNumber++;
            _currentY = TopY;
            var graphics = page.Graphics;
            DrawPageHeader(graphics);
            return graphics;
        }

        /// <summary>
        /// Get the number of lines into which the result string must be broken so that it can be fit in the given width
        /// </summary>
        /// <param name="maxWidth">This is the width into which the text must be fit</param>
        /// <param name="text">This is the result string with which we are working</param>
        /// <returns>Return number of lines</returns>
        private int GetLineCount(float maxWidth, string text)
        {
            SizeF size = _descriptionFont.MeasureString(text);
            float width = size.Width;

            if (width < maxWidth)
            {
                return 1;
            }

            return (int)(width / maxWidth) + 1;
        }

        /// <summary>
        /// Count the pages needed to draw the whole content
        /// </summary>
        /// <returns>Return the number of pages</returns>
        private int CountPages(BELVORO.Data.PDF.PdfExportArgs d)
        {
            int pageCount = 1;
            float currentY = 67.5f;

            foreach (CheckpointResult result in d.Results)
            {
                pageCount = AddHeight(ref currentY, pageCount, GetResultHeight(result));
            }

            float notesExtraY = _notesLines.Length != 0 ? GetNotesHeight() : 0f;
            pageCount = AddHeight(ref currentY, pageCount, notesExtraY);

            float chartsExtraY = d.IncludeCharts ? GetChartsHeight(d.ChartsFolder) : 0f;
            pageCount = AddHeight(ref currentY, pageCount, chartsExtraY);

            pageCount = AddHeight(ref currentY, pageCount, d.SigningCertificate != null ? SignatureDivisor : 0f);

            return pageCount;
        }

        /// <summary>
        /// Initialize font styles of used fonts
        /// </summary>
        private void InitializeFonts()
        {
            _pageHeaderFont = new PdfStandardFont(PdfFontFamily.Helvetica, TitleFontSize, PdfFontStyle.Bold);
            _descriptionFont = new PdfStandardFont(PdfFontFamily.Helvetica, DescriptionFontSize, PdfFontStyle.Regular);
            _titleFont = new PdfStandardFont(PdfFontFamily.Helvetica, 11f, PdfFontStyle.Bold);
            _markFont = new PdfStandardFont(PdfFontFamily.ZapfDingbats, 11f, PdfFontStyle.Regular);
        }

        /// <summary>
        /// Break the string into multiple lines, where after each line break,
        /// length of the line is 110 or less
        /// </summary>
        /// <param name="text">String to be broken into multiple lines</param>
        /// <returns>Return multiple lines</returns>
        private string[] BreakLines(string text)
        {
            List<string> breakenLines = new List<string>();

            if (string.IsNullOrEmpty(text))
            {
                return breakenLines.ToArray();
            }

            string[] newLines = text.Split('\r', StringSplitOptions.None);
            if (newLines.Length == 1)
            {
                newLines = text.Split('\n', StringSplitOptions.None);
            }

            foreach (string newLine in newLines)
            {
                string line = newLine;
                while (line.Length > MaxLineLength)
                {
                    int newLineNo = MaxLineLength;
                    for (int lineNumber = MaxLineLength; lineNumber > 0; lineNumber--)
                    {
                        if (line[lineNumber] == ' ')
                        {
                            newLineNo = lineNumber;
                            break;
                        }
                    }

                    breakenLines.Add(line.Substring(0, newLineNo));
                    int nextStart = line[newLineNo] == ' ' ? newLineNo + 1 : newLineNo;
                    line = line.Substring(nextStart, line.Length - nextStart);
                }

                breakenLines.Add(line);
            }

            return breakenLines.ToArray();
        }

        #endregion
    }
}
