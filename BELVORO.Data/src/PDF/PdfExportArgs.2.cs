using BELVORO.Data.Model;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf.Tables;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
namespace BELVORO.Data.PDF;

/// <summary>
/// Export arguments for PDF-Generation
/// </summary>
public record class PdfExportArgs(ObservableCollection<CheckpointResult> Results, string PageTitle, bool IncludeCharts, string ChartsFolder, string NotesTitle, string Notes, string Accepted, X509Certificate2? SigningCertificate, string PathToSigningSymbol, string Location);
