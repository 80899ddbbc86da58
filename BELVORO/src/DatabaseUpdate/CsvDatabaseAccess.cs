/*
 * Decrypts a CSV catalogue file, parses it into DatabaseItem rows and answers lookups over those
 * rows. LoadDataFromFile must run first, because it sets the parse result that Errors and every
 * Get overload read. The Get overloads narrow the rows by a growing chain of criteria, from
 * manufacturer alone up to a partial approval-number match. Errors turns the parser's row failures
 * into one readable string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentCsv.FluentReader;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using System.IO;

namespace DatabaseUpdate
{
    internal class CsvDatabaseAccess : IDatabaseAccess
    {
        /// <summary>
        /// Holds both the parsed rows (ResultSet) and the parse failures (Errors) from the last
        /// load; empty until a load gets that far, so Get and Errors answer before it.
        /// </summary>
        private FluentCsv.CsvParser.Results.ArrayCsvResult<DatabaseItem> _databaseItems = new(null);

        public bool LoadDataFromFile(string csvFile)
        {
            if (File.Exists(csvFile))
            {
                var decryptor = new FileDecryptor();
                var result = decryptor.DecryptFile(csvFile);
                // The column mapping below names "LastChange" unquoted, so the quoted header is
                // rewritten to match it.
                result = result.Replace("\"LastChange\"", "LastChange");

                _databaseItems = FluentReader.Read
                    .Csv.FromString(result)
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
                // Returns true only when no row failed. The parse result is kept in either case,
                // so Errors can list the failures.
                return _databaseItems.Errors.Length == 0;
            }

            // A missing file still replaces the previous result, so earlier rows are not served
            // after a failed load.
            _databaseItems = new FluentCsv.CsvParser.Results.ArrayCsvResult<DatabaseItem>(null);
            return false;
        }

        public string Errors
        {
            get
            {
                // An empty string means there are no errors to report.
                if (_databaseItems.Errors == null)
                {
                    return string.Empty;
                }
                var errorString = string.Empty;
                var errors = _databaseItems.Errors;
                for (var i = 0 ; i < errors.Length ; i++)
                {
                    var error = errors[i];
                    errorString += $"Line {error.LineNumber}, Column {error.ColumnName}, Index={error.ColumnZeroBasedIndex}, {error.ErrorMessage}\n";
                }

                return errorString;
            }
        }

        public IEnumerable<DatabaseItem> Get(string manufacturer)
        {
            if (_databaseItems.ResultSet == null)
            {
                // Returns an empty list instead of null, so callers can always enumerate the
                // result.
                return new List<DatabaseItem>();
            }

            // The match is exact and case-sensitive. The Where query is deferred and runs only
            // when the caller enumerates it.
            return _databaseItems.ResultSet.Where(i => i.Manufacturer == manufacturer);
        }

        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType)
        {
            if (_databaseItems.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            // Only the service type ignores case, so "abc" matches "ABC". The manufacturer must
            // still match exactly.
            return _databaseItems.ResultSet.Where(i => i.Manufacturer == manufacturer && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model)
        {
            if (_databaseItems.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            // The model is compared exactly, the same way as the manufacturer.
            return _databaseItems.ResultSet.Where(i => i.Manufacturer == manufacturer
                                                      && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model);
        }

        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version)
        {
            if (_databaseItems.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            return _databaseItems.ResultSet.Where(i => i.Manufacturer == manufacturer
                                                       && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model && i.Version == version);
        }

        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel)
        {
            if (_databaseItems.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            // The version and type label are also exact, case-sensitive matches.
            return _databaseItems.ResultSet.Where(i => i.Manufacturer == manufacturer
                                                     && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && i.Model == model && i.Version == version && i.TypeLabel == typeLabel);
        }

        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel, string homologation)
        {
            if (_databaseItems.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            // The filter is the same as the five-argument overload, and the approval number is
            // checked afterwards.
            var allCorrespondingItems = _databaseItems.ResultSet.Where(i => i.Manufacturer == manufacturer
                                                        && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                                                        && i.Model == model
                                                        && i.Version == version
                                                        && i.TypeLabel == typeLabel);

            // The approval number is a case-sensitive substring match, so "12" matches "AB-123".
            // An empty homologation string keeps every row from the previous filter.
            return allCorrespondingItems.Where(i => i.HomologationNr.Contains(homologation));
        }
    }
}
