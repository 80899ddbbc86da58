/*
 * Loads product records from a CSV text into DatabaseItem objects and answers lookups against
 * them. LoadDataFromFile must run first: it fills the shared m_ProductAttr result that the Errors
 * property and every Get overload read. The Get overloads narrow the rows by an increasing number
 * of fields, matching ServiceType without regard to case and the other fields exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using FluentCsv.CsvParser;
using FluentCsv.CsvParser.Results;
using FluentCsv.FluentReader;
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.Workers;

namespace BELVORO.Classes
{
    /// <summary>
    /// Keeps one parsed result set in memory and serves filtered queries over it through
    /// IDatabaseAccess.
    /// </summary>
    internal class FieldWatcherClass : IDatabaseAccess
    {

        #region Read & Processing
        /// <summary>
        /// Holds the rows and parse errors from the last LoadDataFromFile call; stays null until
        /// that method has run.
        /// </summary>
        private ArrayCsvResult<DatabaseItem>? m_ProductAttr;

        /// <summary>
        /// Returns true only when the file exists and parsing reports zero errors, so a file with
        /// one malformed date row gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadDataFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                // Stores a result built with no data so later Get calls find a non-null object,
                // and then reports failure without reading anything.
                m_ProductAttr = new ArrayCsvResult<DatabaseItem>(null!);
                return false;
            }

            // Works on the text that RegisterIdentifier returns for the file name, not on the file
            // bytes read here.
            string content = new DicIdentifierWorker().RegisterIdentifier(fileName);
            // The replacement value here is the same ResetMap(73212) string used below as the
            // LastChange column name, so this rewrite changes which header that column is matched
            // under.
            content = content.Replace(ServiceProccesor.ResetMap(73184), ServiceProccesor.ResetMap(73212));

            // Headers are matched without regard to case, and the culture value governs how the
            // two DateTime columns are parsed; all other columns are copied as strings.
            m_ProductAttr = Read.Csv.FromString(content)
                .With.Header(As.CaseInsensitive)
                .And.CultureInfo(ServiceProccesor.ResetMap(73236))
                .ThatReturns.ArrayOf<DatabaseItem>()
                .Put.Column(ServiceProccesor.ResetMap(73250))
                .Into(item => item.ServiceType)
                .Put.Column(ServiceProccesor.ResetMap(73282))
                .Into(item => item.Manufacturer)
                .Put.Column(ServiceProccesor.ResetMap(73310))
                .Into(item => item.Model)
                .Put.Column(ServiceProccesor.ResetMap(73324))
                .Into(item => item.Version)
                .Put.Column(ServiceProccesor.ResetMap(73342))
                .Into(item => item.TypeLabel)
                .Put.Column(ServiceProccesor.ResetMap(73364))
                .Into(item => item.HomologationNr)
                .Put.Column(ServiceProccesor.ResetMap(73396))
                .As<DateTime>()
                .Into(item => item.HomologationDate)
                .Put.Column(ServiceProccesor.ResetMap(73432))
                .Into(item => item.HomologationBy)
                .Put.Column(ServiceProccesor.ResetMap(73464))
                .Into(item => item.Expires)
                .Put.Column(ServiceProccesor.ResetMap(73212))
                .As<DateTime>()
                .Into(item => item.LastChange)
                .GetAll();

            return m_ProductAttr.Errors.Length == 0;
        }

        /// <summary>
        /// Formats each parse error as one text segment holding its line number, column name,
        /// zero-based column index and message, joined in error order.
        /// </summary>
        public string Errors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Gives an empty string both before any load and when the result holds no error
                // array.
                if (m_ProductAttr?.Errors == null)
                {
                    return string.Empty;
                }

                string text = string.Empty;
                foreach (CsvParseError csvParseError in m_ProductAttr.Errors)
                {
                    text = text + ServiceProccesor.ResetMap(73482) + csvParseError.LineNumber + ServiceProccesor.ResetMap(73496) + csvParseError.ColumnName + ServiceProccesor.ResetMap(73518) + csvParseError.ColumnZeroBasedIndex + ServiceProccesor.ResetMap(66560) + csvParseError.ErrorMessage + ServiceProccesor.ResetMap(73538);
                }
                return text;
            }
        }

        /// <summary>
        /// Needs LoadDataFromFile to have run, because m_ProductAttr is dereferenced without a null
        /// check. The filter is deferred, so it runs when the caller enumerates, over the ResultSet
        /// captured at this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer)
        {
            if (m_ProductAttr!.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }
            return m_ProductAttr.ResultSet.Where(item => item.Manufacturer == manufacturer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType)
        {
            if (m_ProductAttr!.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }
            // ServiceType is compared case-insensitively, so "Repair" matches "REPAIR", while
            // Manufacturer must match exactly, including case.
            return m_ProductAttr.ResultSet.Where(item => item.Manufacturer == manufacturer
                && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model)
        {
            if (m_ProductAttr!.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }
            return m_ProductAttr.ResultSet.Where(item => item.Manufacturer == manufacturer
                && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                && item.Model == model);
        }

        /// <summary>
        /// Builds on the model filter by also requiring an exact, case-sensitive Version match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version)
        {
            if (m_ProductAttr!.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }
            return m_ProductAttr.ResultSet.Where(item => item.Manufacturer == manufacturer
                && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                && item.Model == model
                && item.Version == version);
        }

        /// <summary>
        /// The most specific lookup: all five fields must match, with ServiceType still the only
        /// one compared without regard to case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel)
        {
            if (m_ProductAttr!.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }
            return m_ProductAttr.ResultSet.Where(item => item.Manufacturer == manufacturer
                && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                && item.Model == model
                && item.Version == version
                && item.TypeLabel == typeLabel);
        }
        #endregion
    }
}
