/*
 * Loads a CSV-formatted list of DatabaseItem records from a file path and answers filtered lookups
 * over the parsed rows. LoadDataFromFile must run first: it fills the single shared parse result
 * that every Get overload and the Errors property read. Each column name, and the text swapped
 * before parsing, comes from PrototypeWrapperService.RunDic lookups rather than literals. The Get
 * overloads narrow the rows step by step, adding one more matching field per overload, and Errors
 * turns the parser's error list into one string.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using BELVORO.General.Types;
using BELVORO.General.Types.Exceptions;
using BELVORO.Services;
using AwnCore.Extension;
using AwnCore.General;
using FluentCsv.CsvParser;
using FluentCsv.CsvParser.Results;
using FluentCsv.FluentReader;
using Microsoft.Extensions.Logging;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BELVORO.Collections;
using Microsoft.Win32;

namespace BELVORO.Tasks
{
    internal class IndexerTestsTask 
        : IDatabaseAccess
    {
        /// <summary>
        /// Holds both the parsed rows (ResultSet) and the parser's errors. It is replaced on every
        /// load, so readers see only the latest file.
        /// </summary>
        private ArrayCsvResult<DatabaseItem> _SchemaWrapper;
      
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadDataFromFile(string file)
        {
            // When the file is missing, the wrapper is replaced with an empty result so no rows
            // from an earlier load remain, and the method reports failure.
            if (!File.Exists(file))
            {
                _SchemaWrapper = new((IFileWriter)null);
                return false;
            }
            
            #region DataBase Init
            // The CSV text comes from this call, not from reading the file directly here.
            string csvContent = new RegistryMessageCollection().AddConfiguration(file);
                       
            // The replacement value is the same lookup later used as the LastChange column name,
            // so the two must stay in step or that column will not be found.
            csvContent = csvContent.Replace(PrototypeWrapperService.RunDic(69972), 
                                    PrototypeWrapperService.RunDic(70000));
            #endregion
            // The header row supplies column names, and the culture lookup governs how the two
            // DateTime columns are parsed. Each Put/Column/Into step maps one named header into
            // one DatabaseItem property.
            _SchemaWrapper =
                    Read.Csv.FromString(csvContent)
                        .With.Header(As.Columns)
                        .And.CultureInfo(PrototypeWrapperService.RunDic(70024))
                        .ThatReturns.ArrayOf<DatabaseItem>()
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70038))
                        .Into(item => item.ServiceType)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70070))
                        .Into(item => item.Manufacturer)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70098))
                        .Into(item => item.Model)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70112))
                        .Into(item => item.Version)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70130))
                        .Into(item => item.TypeLabel)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70152))
                        .Into(item => item.HomologationNr)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70184))
                        .As<DateTime>()
                        .Into(item => item.HomologationDate)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70220))
                        .Into(item => item.HomologationBy)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70252))
                        .Into(item => item.Expires)
                        .Put
                        .Column(PrototypeWrapperService.RunDic(70000))
                        .As<DateTime>()
                        .Into(item => item.LastChange).GetAll();
            // Rows that did parse are kept even when this returns false, so Get still answers over
            // them after a partial failure.
            return _SchemaWrapper.Errors.Length == 0;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer)
        {
            // With no parsed rows, an empty list is returned instead of null, so callers can
            // always enumerate the result.
            if (_SchemaWrapper.ResultSet == null)
                return new List<DatabaseItem>();
            // Manufacturer is compared with ordinal, case-sensitive equality. The Where query is
            // lazy and runs over the array held at call time.
            return _SchemaWrapper.ResultSet.Where(i => i.Manufacturer == manufacturer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType)
        {
            if (_SchemaWrapper.ResultSet == null)
                return new List<DatabaseItem>();
            // ServiceType is the only field matched ignoring case: a row with "Sensor" matches a
            // request for "SENSOR".
            return _SchemaWrapper.ResultSet.Where(i => i.Manufacturer == manufacturer
                && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType,
                                                string model)
        {
            if (_SchemaWrapper.ResultSet == null)
                return new List<DatabaseItem>();
            return _SchemaWrapper.ResultSet.Where(i => i.Manufacturer == manufacturer
                && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                && i.Model == model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType,
                                        string model, string version)
        {
            if (_SchemaWrapper.ResultSet == null)
                return new List<DatabaseItem>();
            // Each overload only adds one exact-match field to the previous overload's filter, so
            // a row passing this one also passes every shorter overload.
            return _SchemaWrapper.ResultSet.Where(i => i.Manufacturer == manufacturer
                && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                && i.Model == model
                && i.Version == version);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType,
                                        string model, string version, string typeLabel)
        {            
            if (_SchemaWrapper.ResultSet == null)
                return new List<DatabaseItem>();
            return _SchemaWrapper.ResultSet.Where(i => i.Manufacturer == manufacturer
                && i.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase)
                && i.Model == model
                && i.Version == version
                && i.TypeLabel == typeLabel);
        }   

        public string Errors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns empty rather than throwing when no load has run yet.
                if (_SchemaWrapper is null)
                    return string.Empty;
                CsvParseError[] csvErrors = _SchemaWrapper.Errors;
                if (csvErrors is null)
                    return string.Empty;
                string error = string.Empty;
                for (var i = 0; i < csvErrors.Length; i++)
                {
                    CsvParseError err = csvErrors[i];
                    error += $@"{PrototypeWrapperService.RunDic(70270)}" +
                        $@"{err.LineNumber}{PrototypeWrapperService.RunDic(70284)}{err.ColumnName}" +
                        $@"{PrototypeWrapperService.RunDic(70306)}{err.ColumnZeroBasedIndex}" +
                        $@"{PrototypeWrapperService.RunDic(63524)}{err.ErrorMessage}" +
                        $@"{PrototypeWrapperService.RunDic(70326)}";
                }
                // An empty string means no errors were recorded.
                return error;
            }
        }
    }
}
