/*
 * Bundles every input for exporting checkpoint results as a signed PDF report: the results, page
 * title, chart options, notes, acceptance text, signing certificate, signing-symbol image path and
 * location.
 */
using BELVORO.Data.Model;
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;

namespace BELVORO.Data.PDF;

public record PdfExportArgs(ObservableCollection<CheckpointResult> Results,
                            string PageTitle,
                            bool IncludeCharts,
                            string ChartsFolder,
                            string NotesTitle,
                            string Notes,
                            string Accepted,
                            X509Certificate2 SigningCertificate,
                            string PathToSigningSymbol,
                            string Location);
