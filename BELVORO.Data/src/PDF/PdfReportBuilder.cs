/*
 * Lays out checkpoint results on A4 pages, then optional notes, up to two chart images and a
 * signature image, all in one PDF document that is later saved to a stream. Every draw method
 * shares one vertical cursor, currentY, and calls AddPage when the next block would reach the
 * 30-point bottom margin. CountPages replays the same height arithmetic without drawing, so the
 * page total shown in every header and used to find the last page for signing is known in advance.
 * The fonts must exist before any height is measured, because line counts come from measuring text
 * in normalFont.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Data.PDF;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Security;

namespace BELVORO.Data.PDF;

internal class PdfReportBuilder
{
    /// <summary>
    /// Most drawing code repeats these values as literals, so a change here must be made at each
    /// literal too: for example, 67.5 is 30 plus 37.5, and 340 is 15 plus 310 plus 15.
    /// </summary>
    private const float TitleFontSize = 11f;
    private const float NormalFontSize = 8.25f;
    private const float HeaderFontSize = 19f;
    private const float TitleLineHeight = 15f;
    private const float TitleRectangleHeight = 13f;
    private const float ChartHeight = 310f;
    private const float SignatureHeight = 42f;
    private const float LineHeight = 11f;
    private const float HeaderHeight = 37.5f;
    private const float CheckMarkX = 190f;
    private const float DescriptionX = 200f;
    private const float IndentX = 50f;
    private const float AcceptedX = 510f;
    private const float MarginX = 40f;
    private const float MarginBottom = 30f;
    private const int MaxLineLength = 110;
    /// <summary>
    /// Total page count computed in advance; headers print it and SignDocument uses it to find the
    /// last page.
    /// </summary>
    private readonly int pageCount;
    private readonly string[] noteLines;
    private readonly float pageHeight;
    private readonly string headerFormat;
    private readonly float pageWidth;
    /// <summary>
    /// One-based number of the page being drawn, incremented by AddPage before its header is drawn.
    /// </summary>
    private int currentPage;
    private readonly PdfDocument document;
    private PdfFont titleFont;
    private PdfFont normalFont;
    private PdfFont headerFont;
    private PdfFont symbolFont;
    private readonly PdfBrush titleBrush;
    /// <summary>
    /// Vertical drawing cursor on the current page, in points from the top; every draw method
    /// advances it.
    /// </summary>
    private float currentY;

    public async Task SaveAndView(string fileName, ISaveAndViewPdf savePdf)
    {
        // The stream is disposed only after the awaited save-and-view call completes, so the
        // consumer can read it until then.
        using var memoryStream = new MemoryStream();
        document.Save(memoryStream);
        document.Close();
        // Rewinds the stream, which Save leaves at its end, so the consumer reads from the first
        // byte.
        memoryStream.Position = 0L;
        await savePdf.SaveAndView(fileName, "application/pdf", memoryStream);
    }

    private void DrawCharts(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string chartsFolder)
    {
        // Only the first title in each array is used; a chart whose array is empty is drawn
        // without a title.
        CheckpointResult[] firstResults = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(results, (CheckpointResult r) => r.Title.StartsWith("2")));
        CheckpointResult[] secondResults = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(results, (CheckpointResult r) => r.Title.StartsWith("3")));
        if (TryGetChartFile(chartsFolder, 2, out var chartFile))
        {
            // Breaks the page unless the title bar (15), the chart (310) and the bottom margin
            // (30) all fit.
            if (currentY + 15f + 310f + 30f > pageHeight)
            {
                graphics = AddPage();
            }
            graphics.DrawRectangle(titleBrush, new RectangleF(new PointF(40f, currentY), new SizeF(pageWidth - 80f, 13f)));
            graphics.DrawString(firstResults.Length > 0 ? firstResults[0].Title : string.Empty, titleFont, PdfBrushes.Black, 40f, currentY);
            currentY += 15f;
            PdfBitmap chartBitmap;
            using (FileStream stream = File.OpenRead(chartFile))
            {
                chartBitmap = new PdfBitmap(stream);
            }
            graphics.DrawImage(chartBitmap, 40f, currentY, pageWidth - 80f, 310f);
            // Advances past the 310-point chart plus 15 points of spacing, matching the 340 per
            // chart that GetChartsHeight reserves.
            currentY += 325f;
            chartBitmap.Dispose();

            // The second chart is considered only when the first chart file exists.
            if (TryGetChartFile(chartsFolder, 3, out var chartFile2))
            {
                if (currentY + 15f + 310f + 30f > pageHeight)
                {
                    graphics = AddPage();
                }
                graphics.DrawRectangle(titleBrush, new RectangleF(new PointF(40f, currentY), new SizeF(pageWidth - 80f, 13f)));
                graphics.DrawString(secondResults.Length > 0 ? secondResults[0].Title : string.Empty, titleFont, PdfBrushes.Black, 40f, currentY);
                currentY += 15f;
                PdfBitmap chartBitmap2;
                using (FileStream stream2 = File.OpenRead(chartFile2))
                {
                    chartBitmap2 = new PdfBitmap(stream2);
                }
                graphics.DrawImage(chartBitmap2, 40f, currentY, pageWidth - 80f, 310f);
                currentY += 325f;
                chartBitmap2.Dispose();
            }
        }
    }

    private PdfGraphics DrawNotes(PdfGraphics graphics, string title)
    {
        string[] lines = noteLines;
        int i;
        string text;

        // The whole notes block moves to a new page if it does not fit, so notes are never split
        // across pages.
        if (currentY + GetNotesHeight() + 30f > pageHeight)
        {
            graphics = AddPage();
        }
        graphics.DrawRectangle(titleBrush, new RectangleF(new PointF(40f, currentY), new SizeF(pageWidth - 80f, 13f)));
        graphics.DrawString(title, titleFont, PdfBrushes.Black, 40f, currentY);
        currentY += 15f;
        for (i = 0; i < lines.Length; i++)
        {
            text = lines[i];
            graphics.DrawString(text, normalFont, PdfBrushes.Black, 50f, currentY);
            currentY += 11f;
        }
        currentY += 11f;
        return graphics;
    }

    private void DrawHeader(PdfGraphics graphics)
    {
        // The header format gets the current page as argument 0 and the precomputed total as
        // argument 1, for example 2 and 3.
        string text = string.Format(headerFormat, currentPage, pageCount);
        graphics.DrawString(text, headerFont, PdfBrushes.Black, 40f, currentY);
        currentY += 37.5f;
    }

    private void DrawCheckpointResult(PdfGraphics graphics, CheckpointResult result, string accepted)
    {
        float descriptionWidth;
        PdfStringFormat stringFormat;

        graphics.DrawRectangle(titleBrush, new RectangleF(new PointF(40f, currentY), new SizeF(pageWidth - 80f, 13f)));
        graphics.DrawString(result.Title, titleFont, PdfBrushes.Black, 40f, currentY);
        currentY += 15f;
        // The description column starts at x 200 and stops 40 points from the right edge.
        descriptionWidth = pageWidth - 200f - 40f;
        foreach (CheckpointItem item in result.Items)
        {
            int lineCount = GetLineCount(descriptionWidth, item.Description ?? string.Empty);
            float itemHeight = lineCount * 11f;
            stringFormat = new PdfStringFormat();
            // For descriptions estimated at more than two lines, wrapping switches to character
            // breaks, so the text fills the rectangle sized from the measured width.
            if (lineCount > 2)
            {
                stringFormat.WordWrap = PdfWordWrapType.Character;
            }
            graphics.DrawString(item.Title, normalFont, PdfBrushes.Black, 50f, currentY);
            graphics.DrawString(item.Description ?? string.Empty, normalFont, PdfBrushes.Black, new RectangleF(200f, currentY, descriptionWidth, itemHeight), stringFormat);
            // A mark is drawn only for items that show a mark and are not valid: an orange symbol
            // with the bracketed accepted text at x 510 when the item is accepted, otherwise a red
            // symbol.
            if (item.ShowCheckMark && !item.Valid)
            {
                if (item.AcceptedValid)
                {
                    graphics.DrawString("3", symbolFont, PdfBrushes.DarkOrange, 190f, currentY - 1f);
                    graphics.DrawString("[" + accepted + "]", normalFont, PdfBrushes.DarkOrange, 510f, currentY);
                }
                else
                {
                    graphics.DrawString("8", symbolFont, PdfBrushes.Red, 190f, currentY - 1f);
                }
            }
            // Advances by the estimated line count times 11, the same amount GetResultHeight adds,
            // so the layout matches the page count.
            currentY += itemHeight;
        }
        currentY += 11f;
    }

    private PdfGraphics DrawResults(PdfGraphics graphics, ObservableCollection<CheckpointResult> results, string accepted)
    {
        foreach (CheckpointResult result in results)
        {
            // A result that would cross the bottom margin starts a new page; one taller than a
            // page is still drawn whole on the new page.
            if (currentY + GetResultHeight(result) + 30f > pageHeight)
            {
                graphics = AddPage();
            }
            DrawCheckpointResult(graphics, result, accepted);
        }
        return graphics;
    }

    private void SignDocument(PdfExportArgs args)
    {
        if (args.SigningCertificate == null)
        {
            throw new System.ArgumentNullException("SigningCertificate", "certificate can not be null");
        }
        if (currentY + 42f + 30f > pageHeight)
        {
            AddPage();
        }
        PdfCertificate certificate = new PdfCertificate(args.SigningCertificate);
        // Signs the last page, index pageCount minus one, so CountPages must agree with the pages
        // actually added.
        PdfSignature pdfSignature = new PdfSignature(document, document.Pages[pageCount - 1], certificate, "Signature");
        pdfSignature.EnableValidationAppearance = true;
        pdfSignature.ContactInfo = args.SigningCertificate.GetNameInfo(X509NameType.SimpleName, forIssuer: false);
        PdfBitmap symbolBitmap;
        using (FileStream stream = new FileStream(args.PathToSigningSymbol, FileMode.Open, FileAccess.Read))
        {
            symbolBitmap = new PdfBitmap(stream);
        }
        // The scale maps the image height to 42 points while keeping its aspect ratio: a 210 by 84
        // image gives scale 2 and is drawn 105 by 42.
        float scale = (float)symbolBitmap.PhysicalDimension.Height / 42f;
        pdfSignature.Reason = "Document creator";
        pdfSignature.LocationInfo = args.Location;
        // The signature bounds match the drawn image exactly, at currentY just below the last
        // drawn content.
        pdfSignature.Bounds = new RectangleF(new PointF(40f, currentY), new SizeF((float)symbolBitmap.PhysicalDimension.Width / scale, (float)symbolBitmap.PhysicalDimension.Height / scale));
        document.Pages[pageCount - 1].Graphics.DrawImage(symbolBitmap, 40f, currentY, (float)symbolBitmap.PhysicalDimension.Width / scale, (float)symbolBitmap.PhysicalDimension.Height / scale);
        symbolBitmap.Dispose();
    }

    private void DrawWatermark(PdfPage page, string text, float transparency)
    {
        PdfGraphics graphics = page.Graphics;
        PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 90f);
        // The saved state is restored after drawing, so the transparency and the -45 degree
        // rotation do not affect later drawing on the page.
        PdfGraphicsState state = graphics.Save();
        graphics.SetTransparency(transparency);
        graphics.RotateTransform(-45f);
        graphics.DrawString(text, font, PdfPens.DarkMagenta, PdfBrushes.DarkMagenta, -350f, 400f);
        graphics.Restore(state);
    }

    private float GetChartsHeight(string chartsFolder)
    {
        float height = 0f;
        if (TryGetChartFile(chartsFolder, 2, out var chartFile))
        {
            height += 340f;
        }
        if (height > 0f && TryGetChartFile(chartsFolder, 3, out chartFile))
        {
            height += 340f;
        }
        return height;
    }

    private float GetNotesHeight()
    {
        // Example: three note lines give 33, plus 15 because lines exist, plus 15 more, making 63;
        // no lines give 15.
        float height = noteLines.Length * 11f;
        if (height > 0f)
        {
            height += 15f;
        }
        return height + 15f;
    }

    private int AddHeight(ref float y, int pages, float height)
    {
        // Mirrors AddPage: when the block does not fit above the bottom margin, it starts at 67.5,
        // which is the 30 top offset plus the 37.5 header, on a new page.
        if (y + height + 30f > pageHeight)
        {
            y = 67.5f + height;
            return pages + 1;
        }
        y = y + height;
        return pages;
    }

    private float GetResultHeight(CheckpointResult result)
    {
        float height = 15f;
        float descriptionWidth = pageWidth - 200f - 40f;
        foreach (CheckpointItem item in result.Items)
        {
            // Uses the same measurement as DrawCheckpointResult, so the estimated height matches
            // what is drawn.
            int lineCount = GetLineCount(descriptionWidth, item?.Description ?? string.Empty);
            height += (float)lineCount * 11f;
        }
        height += 11f;
        return height;
    }

    private bool TryGetChartFile(string chartsFolder, int index, out string chartFile)
    {
        // Charts are looked up by fixed names, chart2.png and chart3.png, inside the given folder.
        chartFile = Path.Combine(chartsFolder, $"chart{index}.png");
        return File.Exists(chartFile);
    }

    private void CreateDocument(PdfExportArgs args)
    {
        PdfGraphics graphics = null;
        document.PageSettings.Margins.All = 0f;
        document.PageSettings.Size = PdfPageSize.A4;
        document.DocumentInformation.Author = "CyneRa Software GmbH";
        document.DocumentInformation.Creator = "WELVALIX-LiveStream Validator";
        document.DocumentInformation.CreationDate = System.DateTime.Now;
        graphics = AddPage();
        graphics = DrawResults(graphics, args.Results, args.Accepted);
        // Notes are drawn only when SplitNotes produced at least one line.
        if (noteLines.Length != 0)
        {
            graphics = DrawNotes(graphics, args.NotesTitle);
        }
        if (args.IncludeCharts)
        {
            // DrawCharts does not return its graphics, so later steps that need the last page use
            // pageCount instead.
            DrawCharts(graphics, args.Results, args.ChartsFolder);
        }
        // Signing runs last so that currentY points below all content on the final page.
        if (args.SigningCertificate != null)
        {
            SignDocument(args);
        }
    }

    private PdfGraphics AddPage()
    {
        PdfPage pdfPage = document.Pages.Add();
        currentPage++;
        // Each page starts drawing 30 points from the top, because page margins were set to zero.
        currentY = 30f;
        PdfGraphics graphics = pdfPage.Graphics;
        DrawHeader(graphics);
        return graphics;
    }

    private int GetLineCount(float width, string text)
    {
        // Example: a text measuring 700 points in a 315-point column gives 700 / 315 = 2.22,
        // truncated to 2, plus 1, which is 3 lines; any text narrower than the column counts as 1
        // line.
        var textWidth = normalFont.MeasureString(text).Width;
        if (textWidth < width)
        {
            return 1;
        }
        return (int)(textWidth / width) + 1;
    }

    private int CountPages(PdfExportArgs args)
    {
        int pages = 1;
        // Starts below the first page's header, the same position AddPage and DrawHeader leave.
        float y = 67.5f;
        foreach (CheckpointResult result in args.Results)
        {
            float resultHeight = GetResultHeight(result);
            pages = AddHeight(ref y, pages, resultHeight);
        }
        float notesHeight = noteLines.Length != 0 ? GetNotesHeight() : 0f;
        pages = AddHeight(ref y, pages, notesHeight);
        float chartsHeight = (args.IncludeCharts ? GetChartsHeight(args.ChartsFolder) : 0f);
        pages = AddHeight(ref y, pages, chartsHeight);
        // Reserves the 42-point signature height only when a certificate is given.
        return AddHeight(ref y, pages, args.SigningCertificate != null ? 42f : 0f);
    }

    private void CreateFonts()
    {
        // The sizes repeat the constants above; the symbol font draws the status marks in
        // DrawCheckpointResult.
        titleFont = new PdfStandardFont(PdfFontFamily.Helvetica, 11f, PdfFontStyle.Bold);
        normalFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8.25f);
        headerFont = new PdfStandardFont(PdfFontFamily.Helvetica, 19f, PdfFontStyle.Bold);
        symbolFont = new PdfStandardFont(PdfFontFamily.ZapfDingbats, 11f);
    }

    private string[] SplitNotes(string notes)
    {
        List<string> list;
        string[] parts;
        string[] lines;
        int i, j;
        string text;
        list = new List<string>();
        if (string.IsNullOrEmpty(notes))
        {
            return list.ToArray();
        }
        // Splits on carriage returns first, and falls back to line feeds only when no carriage
        // return is present.
        parts = notes.Split('\r');
        if (parts.Length == 1)
        {
            parts = notes.Split('\n');
        }
        lines = parts;
        for (i = 0; i < lines.Length; i++)
        {
            text = lines[i];
            // Wraps long lines at the last space at or before index 110. Example: a 150-character
            // line with its last such space at index 100 gives a first line of 100 characters, and
            // the rest after the space, 49 characters, is checked again.
            while (text.Length > 110)
            {
                int breakIndex = 110;
                for (j = 110; j > 0; j--)
                {
                    if (text[j] != ' ')
                    {
                        continue;
                    }
                    breakIndex = j;
                    break;
                }
                list.Add(text.Substring(0, breakIndex));
                text = text.Substring(text[breakIndex] == ' ' ? breakIndex + 1 : breakIndex);
            }
            list.Add(text);
        }
        return list.ToArray();
    }
}
