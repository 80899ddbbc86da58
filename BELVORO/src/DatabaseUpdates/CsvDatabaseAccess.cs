/*
 * Loads a decrypted CSV text into an array of DatabaseItem records and answers lookups by
 * filtering that array. LoadDataFromFile must run first, because it sets the csvResult field that
 * every other member casts to ParseCsvResult to read ResultSet or Errors. A missing file stores an
 * empty result and returns false. A parse counts as successful only when no errors were recorded.
 * The Get overloads match on more and more fields in a fixed order: manufacturer, service type,
 * model, version, type label.
 */
namespace DatabaseUpdates;

using System.Runtime.CompilerServices;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using FluentCsv.FluentReader;
using FluentCsv.CsvParser.Results;

/// <summary>Stage 1: Load data from file, Stage 2: Get Data.</summary>
internal class CsvDatabaseAccess : IDatabaseAccess
{
    /// <summary>
    /// Holds the last load's outcome, both parsed rows and errors, and is replaced on each call to
    /// LoadDataFromFile.
    /// </summary>
    private ArrayCsvResult<DatabaseItem>? csvResult;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool LoadDataFromFile(string fileName)
    {
        // A missing file returns false before any decryption, but still replaces the previous
        // result so stale rows are not served.
        if (!System.IO.File.Exists(fileName))
        {
            this.csvResult = new ArrayCsvResult<DatabaseItem>(null);
            return false;
        }

        var fileDecryptor = new FileDecryptor();
        var content = fileDecryptor.DecryptFile(fileName);
        // Strips the quotes from every occurrence of the quoted token, so the header cell reads
        // LastChange, the column name mapped below.
        content = content.Replace("\"LastChange\"", "LastChange");

        // The first line is the header, and German culture drives the DateTime parsing of
        // HomologationDate and LastChange; every other mapped column, Expires included, stays
        // text.
        var res = Read.Csv.FromString(content)
            .With.Header(1)
            .And.CultureInfo("de-DE")
            .ThatReturns.ArrayOf<DatabaseItem>()
            .Put.Column("ServiceType").Into(p => p.ServiceType)
            .Put.Column("Manufacturer").Into(p => p.Manufacturer)
            .Put.Column("Model").Into(p => p.Model)
            .Put.Column("Version").Into(p => p.Version)
            .Put.Column("Typelabel").Into(p => p.TypeLabel)
            .Put.Column("HomologationNr").Into(p => p.HomologationNr)
            .Put.Column("HomologationDate").As<DateTime>().Into(p => p.HomologationDate)
            .Put.Column("HomologationBy").Into(p => p.HomologationBy)
            .Put.Column("Expires").Into(p => p.Expires)
            .Put.Column("LastChange").As<DateTime>().Into(p => p.LastChange)
            .GetAll();

        // The result is kept even when it has errors, so the Errors property can report them
        // afterwards.
        this.csvResult = res;
        // Returns true only when the error array is empty; one bad cell makes the whole load
        // report failure.
        return ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).Errors.Length == 0;
    }

    public string Errors
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // With no error array, an empty string is returned instead of looping.
            if (((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).Errors == null)
            {
                return string.Empty;
            }

            var ret = string.Empty;
            var errors = ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).Errors;
            for (int n = 0; n < errors.Length; n++)
            {
                var error = errors[n];
                // Each error adds one newline-terminated line, so two errors give two lines in the
                // order the parser reported them.
                ret += $"Line {error.LineNumber}, Column {error.ColumnName}, Index={error.ColumnZeroBasedIndex}, {error.ErrorMessage}\n";
            }

            return ret;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer)
    {
        // Without a result set an empty list is returned, so callers can always enumerate the
        // result.
        if (((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet == null)
        {
            return new List<DatabaseItem>();
        }
        // The filter is lazy and runs over the stored array whenever it is enumerated; the
        // manufacturer comparison is exact and case-sensitive.
        return ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet.Where(i => i.Manufacturer == manufacturer);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType)
    {
        if (((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet == null)
        {
            return new List<DatabaseItem>();
        }
        // Only the service type is compared ignoring case, so "Abc" matches "ABC"; the
        // manufacturer must still match exactly.
        return ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet.Where(i => i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model)
    {
        if (((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet == null)
        {
            return new List<DatabaseItem>();
        }
        // Model is compared exactly, on top of the previous overload's conditions.
        return ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet.Where(i =>
            i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version)
    {
        if (((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet == null)
        {
            return new List<DatabaseItem>();
        }
        // Version is compared exactly as text, so "1.0" and "1.00" are different.
        return ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet.Where(i =>
            i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model && i.Version == version);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel)
    {
        if (((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet == null)
        {
            return new List<DatabaseItem>();
        }
        // Type label is the last exact condition, so a row must match all five fields to be
        // returned.
        return ((ParseCsvResult<DatabaseItem, DatabaseItem[]>)this.csvResult).ResultSet.Where(i =>
            i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model && i.Version == version && i.TypeLabel == typeLabel);
    }
}
