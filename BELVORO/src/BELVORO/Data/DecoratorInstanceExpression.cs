/*
 * Reads a CSV file into an array of DatabaseItem records and answers queries against that array.
 * LoadDataFromFile fills the single serverSpecification field, and every Get overload and the
 * Errors property read from it. The Get methods dereference the field without a null check on the
 * field itself, so LoadDataFromFile has to run before any Get call. Each later load replaces the
 * earlier result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Watchers;
using FluentCsv.CsvParser.Results;
using FluentCsv.FluentReader;

namespace BELVORO.Data;

internal class DecoratorInstanceExpression : IDatabaseAccess
{
    /// <summary>
    /// Holds the outcome of the latest load, both the parsed rows (ResultSet) and the per-line
    /// parse errors (Errors).
    /// </summary>
    ArrayCsvResult<DatabaseItem> serverSpecification;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool LoadDataFromFile(string path)
    {
        // For a missing file, a result built from null is stored so that the Get methods return
        // empty lists through their ResultSet null check, and false reports the failure.
        if (!File.Exists(path))
        {
            serverSpecification = new ArrayCsvResult<DatabaseItem>(null);
            return false;
        }

        // The CSV text comes from DicInstanceExpression.SearchEvent for this path, and the parser
        // works on that string rather than on the file directly.
        var output = new DicInstanceExpression().SearchEvent(path);

        // The replacement text comes from the same key, 73186, as the column name that is mapped
        // to LastChange below.
        output = output.Replace(EventProxyWatcher.PublishDecorator(73158), EventProxyWatcher.PublishDecorator(73186));

        // Header(1) takes column names from the first line, and each Put maps a named column to a
        // property. The fixed culture sets how the two DateTime columns are parsed, whatever the
        // machine's culture is.
        serverSpecification = Read.Csv.FromString(output)
           .With.Header(1)
           .And.CultureInfo(EventProxyWatcher.PublishDecorator(73210))
           .ThatReturns.ArrayOf<DatabaseItem>()
           .Put.Column(EventProxyWatcher.PublishDecorator(73224)).Into(d => d.ServiceType)
           .Put.Column(EventProxyWatcher.PublishDecorator(73256)).Into(d => d.Manufacturer)
           .Put.Column(EventProxyWatcher.PublishDecorator(73284)).Into(d => d.Model)
           .Put.Column(EventProxyWatcher.PublishDecorator(73298)).Into(d => d.Version)
           .Put.Column(EventProxyWatcher.PublishDecorator(73316)).Into(d => d.TypeLabel)
           .Put.Column(EventProxyWatcher.PublishDecorator(73338)).Into(d => d.HomologationNr)
           .Put.Column(EventProxyWatcher.PublishDecorator(73370)).As<DateTime>().Into(d => d.HomologationDate)
           .Put.Column(EventProxyWatcher.PublishDecorator(73406)).Into(d => d.HomologationBy)
           .Put.Column(EventProxyWatcher.PublishDecorator(73438)).Into(d => d.Expires)
           .Put.Column(EventProxyWatcher.PublishDecorator(73186)).As<DateTime>().Into(d => d.LastChange)
           .GetAll();

        // True only when GetAll reported zero errors. Any single bad line makes the load report
        // failure.
        return serverSpecification.Errors.Length == 0;
    }

    /// <summary>
    /// ResultSet is read when the method is called, but the Where filter runs lazily on
    /// enumeration. An enumerable returned before a reload therefore still walks the older array.
    /// Manufacturer uses == and so matches by exact, case-sensitive value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer)
    {
        if (serverSpecification.ResultSet == null) return new List<DatabaseItem>();
        return serverSpecification.ResultSet.Where(i => i.Manufacturer == manufacturer);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType)
    {
        if (serverSpecification.ResultSet == null) return new List<DatabaseItem>();
        // ServiceType ignores case, so "abc" matches a stored "ABC", while Manufacturer still has
        // to match exactly.
        return serverSpecification.ResultSet.Where(i => i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model)
    {
        if (serverSpecification.ResultSet == null) return new List<DatabaseItem>();
        return serverSpecification.ResultSet.Where(i => i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model);
    }

    /// <summary>
    /// Each overload adds one more exact-match field to the same filter chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version)
    {
        if (serverSpecification.ResultSet == null) return new List<DatabaseItem>();
        return serverSpecification.ResultSet.Where(i => i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model && i.Version == version);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel)
    {
        if (serverSpecification.ResultSet == null) return new List<DatabaseItem>();
        return serverSpecification.ResultSet.Where(i => i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model && i.Version == version && i.TypeLabel == typeLabel);
    }

    public string Errors
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Null when no load has run yet, and that case yields an empty string.
            var errors = serverSpecification?.Errors;
            if (errors == null) return string.Empty;

            string output = string.Empty;

            // Builds one entry per error from its line number, column name, zero-based column
            // index and message, with separator text between the values.
            for (int i = 0; i < errors.Length; i++)
            {
                var error = errors[i];

                output += $"{EventProxyWatcher.PublishDecorator(73456)}{error.LineNumber}{EventProxyWatcher.PublishDecorator(73470)}{error.ColumnName}{EventProxyWatcher.PublishDecorator(73492)}{error.ColumnZeroBasedIndex}{EventProxyWatcher.PublishDecorator(66742)}{error.ErrorMessage}{EventProxyWatcher.PublishDecorator(73512)}";
            }

            return output;
        }
    }
}
