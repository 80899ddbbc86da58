/*
 * Loads a CSV file of homologation records into memory and answers filtered lookups over them.
 * LoadDataFromFile gets the CSV text from StatusGlobal.PrepareParser, rewrites one value in it,
 * and parses it with FluentCsv into DatabaseItem rows. Those rows are kept in the single csvResult
 * field, which Errors and every Get overload read. Each Get overload copies its arguments into a
 * small private filter object and passes that object's predicate to Where, each overload matching
 * on one more field than the one before. LoadDataFromFile must run before any Get call, because
 * the Get overloads read csvResult.ResultSet directly.
 */
using BELVORO.Data.Interfaces;
using BELVORO.Data.Model;
using FluentCsv.FluentReader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using FluentCsv.CsvParser;
using BELVORO.Structs;
using System.IO;
using System.Runtime.CompilerServices;
using BELVORO.Descriptors;
using BELVORO.Roles;

namespace BELVORO.Listeners
{
    internal class OrderParserListener : IDatabaseAccess
    {
        /// <summary>
        /// Holds the outcome of the most recent LoadDataFromFile call. It is null until the first
        /// call and is replaced on every call after that, including when the file does not exist.
        /// </summary>
        private FluentCsv.CsvParser.Results.ArrayCsvResult<DatabaseItem> csvResult = null;

        /// <summary>
        /// csvに沿ってデータを解析、返却します
        /// </summary>
        /// <param name="filePath">解析するcsvファイル</param>
        /// <returns>実行結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadDataFromFile(string filePath)
        {
            string file = default;

            // A missing file still resets csvResult before returning false, so results from an
            // earlier successful load are not left behind for Get to return.
            if (!File.Exists(filePath))
            {
                csvResult = new FluentCsv.CsvParser.Results.ArrayCsvResult<DatabaseItem>(null);
                return false;
            }

            // The CSV text comes from PrepareParser rather than from a direct file read, so
            // whatever that method does to the file applies before parsing.
            file = new StatusGlobal().PrepareParser(filePath);
            // The replacement value is the same SetIssuer(74726) result later used as the
            // LastChange column name, so any text matching the first value ends up read as that
            // column.
            file = file.Replace(RequestComparator.SetIssuer(74698), RequestComparator.SetIssuer(74726));

            // Header names are matched case-insensitively and values are parsed under the
            // configured culture. HomologationDate and LastChange are converted with As<DateTime>,
            // and every other mapped column, Expires included, is stored as its raw string.
            csvResult = Read.Csv.FromString(file).With.Header(FluentCsv.FluentReader.As.CaseInsensitive).And.CultureInfo(RequestComparator.SetIssuer(74750)).ThatReturns.ArrayOf<DatabaseItem>().Put.Column(RequestComparator.SetIssuer(74764)).Into(x => x.ServiceType).Put.Column(RequestComparator.SetIssuer(74796)).Into(x => x.Manufacturer).Put.Column(RequestComparator.SetIssuer(74824)).Into(x => x.Model).Put.Column(RequestComparator.SetIssuer(74838)).Into(x => x.Version).Put.Column(RequestComparator.SetIssuer(74856)).Into(x => x.TypeLabel).Put.Column(RequestComparator.SetIssuer(74878)).Into(x => x.HomologationNr).Put.Column(RequestComparator.SetIssuer(74910)).As<DateTime>().Into(x => x.HomologationDate).Put.Column(RequestComparator.SetIssuer(74946)).Into(x => x.HomologationBy).Put.Column(RequestComparator.SetIssuer(74978)).Into(x => x.Expires).Put.Column(RequestComparator.SetIssuer(74726)).As<DateTime>().Into(x => x.LastChange).GetAll();

            // Success means FluentCsv reported no parse errors. The result is stored either way,
            // so callers can read Errors after a false return.
            return csvResult.Errors.Length == 0;
        }

        /// <summary>
        /// パース時に発生したエラーを返します
        /// </summary>
        public string Errors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string result=default;
                // The null-conditional covers the case where LoadDataFromFile has never run, and
                // the getter returns an empty string then.
                var errors = csvResult?.Errors;
                if (errors == null)
                    return string.Empty;

                // 一行ずつ表示する
                result = string.Empty;

                errors = csvResult.Errors;

                for (int i = 0; i < errors.Length; i++)
                {
                    var x = errors[i];

                    result += $"{RequestComparator.SetIssuer(74996)}{x.LineNumber}{RequestComparator.SetIssuer(75010)}{x.ColumnName}{RequestComparator.SetIssuer(75032)}{x.ColumnZeroBasedIndex}{RequestComparator.SetIssuer(68098)}{x.ErrorMessage}{RequestComparator.SetIssuer(75052)}";
                }
                return result;
            }
        }

        /// <summary>
        /// メーカーで絞り込んだ一覧取得
        /// </summary>
        /// <param name="manufacturer">メーカー</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer)
        {
            // The filter instance carries the manufacturer, and its MovePublisher method is bound
            // as the Where predicate.
            ParamsParserListener filter = new ParamsParserListener();
            filter.manufacturer = manufacturer;
            // When no rows were parsed, a new empty list is returned instead of a query over null.
            if (csvResult.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }


            // Where is deferred, so items are tested only when the caller enumerates the result.
            // Manufacturer is compared with ==, which is ordinal and case-sensitive.
            return csvResult.ResultSet.Where(filter.MovePublisher);
        }

        /// <summary>
        /// メーカー・種別で絞り込んだ一覧取得
        /// </summary>
        /// <param name="manufacturer">メーカー</param>
        /// <param name="serviceType">種別</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType)
        {
            EventComparatorDescriptor filter = new EventComparatorDescriptor();
            filter.manufacturer = manufacturer;
            filter.serviceType = serviceType;
            if (csvResult.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            // Manufacturer must match exactly, but ServiceType is compared with OrdinalIgnoreCase,
            // so a serviceType of "abc" matches an item whose ServiceType is "ABC".
            return csvResult.ResultSet.Where(filter.CheckPublisher);
        }

        /// <summary>
        /// 機種名で絞り込んだ一覧取得
        /// </summary>
        /// <param name="manufacturer">メーカー</param>
        /// <param name="serviceType">種別</param>
        /// <param name="model">機種名</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model)
        {
            // Adds Model to the manufacturer and service type criteria, and Model is compared
            // case-sensitively with ==.
            BroadcasterProductFilter filter = new BroadcasterProductFilter();
            filter.manufacturer = manufacturer;
            filter.serviceType = serviceType;
            filter.model = model;
            if (csvResult.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            return csvResult.ResultSet.Where(filter.ViewPublisher);
        }

        /// <summary>
        /// バージョンで絞り込んだ一覧取得
        /// </summary>
        /// <param name="manufacturer">メーカー</param>
        /// <param name="serviceType">種別</param>
        /// <param name="model">機種名</param>
        /// <param name="version">バージョン</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version)
        {
            // Adds Version to the previous criteria, again compared case-sensitively.
            ConnectionThreadProperty filter = new ConnectionThreadProperty();
            filter.manufacturer = manufacturer;
            filter.serviceType = serviceType;
            filter.model = model;
            filter.version = version;
            if (csvResult.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            return csvResult.ResultSet.Where(filter.FindPublisher);
        }

        /// <summary>
        /// typeで絞り込んだ一覧取得
        /// </summary>
        /// <param name="manufacturer">メーカー</param>
        /// <param name="serviceType">種別</param>
        /// <param name="model">機種名</param>
        /// <param name="version">バージョン</param>
        /// <param name="typeLabel">type</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<DatabaseItem> Get(string manufacturer, string serviceType, string model, string version, string typeLabel)
        {
            // The narrowest lookup: an item must match all five fields, and only ServiceType
            // ignores case.
            CreatorGlobalRole filter = new CreatorGlobalRole();
            filter.manufacturer = manufacturer;
            filter.serviceType = serviceType;
            filter.model = model;
            filter.version = version;
            filter.typeLabel = typeLabel;
            if (csvResult.ResultSet == null)
            {
                return new List<DatabaseItem>();
            }

            return csvResult.ResultSet.Where(filter.CustomizePublisher);
        }

        internal static bool PostListener()
        {
            return true;
        }

        internal static bool ReadListener()
        {
            return false;
        }

        [Serializable]
        private sealed class FactoryThreadRule
        {

            /// <summary>
            /// A single shared instance created when the type is initialized. The class declares no
            /// fields, so the instance carries no state.
            /// </summary>
            public static readonly FactoryThreadRule Instance = new FactoryThreadRule();

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FactoryThreadRule()
            {
            }

            internal static bool RegisterMapper()
            {
                return true;
            }

            internal static bool AssetMapper()
            {
                return false;
            }
        }

        /// <summary>
        /// Holds the manufacturer criterion in a public field, which Get sets after construction
        /// and before passing MovePublisher to Where.
        /// </summary>
        private sealed class ParamsParserListener
        {
            public string manufacturer;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ParamsParserListener()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MovePublisher(DatabaseItem item)
            {
                // An item with a null Manufacturer matches only when the filter's manufacturer is
                // also null.
                return item.Manufacturer == manufacturer;
            }

            internal static bool UpdateMapper()
            {
                return true;
            }

            internal static bool StartMapper()
            {
                return false;
            }
        }

        /// <summary>
        /// Carries the manufacturer and service type criteria used by the two-argument Get.
        /// </summary>
        private sealed class EventComparatorDescriptor
        {
            public string manufacturer;
            public string serviceType;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public EventComparatorDescriptor()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool CheckPublisher(DatabaseItem item)
            {
                // ServiceType.Equals is called on the item's value, so the item's ServiceType must
                // be non-null for the comparison to run.
                return item.Manufacturer == manufacturer && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase);
            }

            internal static bool PublishMapper()
            {
                return true;
            }

            internal static bool MoveMapper()
            {
                return false;
            }
        }

        /// <summary>
        /// Carries the manufacturer, service type and model criteria for the three-argument Get.
        /// </summary>
        private sealed class BroadcasterProductFilter
        {
            public string manufacturer;
            public string serviceType;
            public string model;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public BroadcasterProductFilter()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool ViewPublisher(DatabaseItem item)
            {
                // The && chain stops at the first field that fails, so later fields are not
                // compared once the manufacturer differs.
                return item.Manufacturer == manufacturer && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && item.Model == model;
            }

            internal static bool CalculateMapper()
            {
                return true;
            }

            internal static bool QueryMapper()
            {
                return false;
            }
        }

        /// <summary>
        /// Carries four criteria for the four-argument Get, set field by field before the predicate
        /// is used.
        /// </summary>
        private sealed class ConnectionThreadProperty
        {
            public string manufacturer;
            public string serviceType;
            public string model;
            public string version;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConnectionThreadProperty()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool FindPublisher(DatabaseItem item)
            {
                // All four fields must match, and only ServiceType ignores case.
                if (item.Manufacturer == manufacturer && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && item.Model == model && item.Version == version)
                {
                    return true;
                }

                return false;
            }

            internal static bool SetMapper()
            {
                return true;
            }

            internal static bool CallMapper()
            {
                return false;
            }
        }

        /// <summary>
        /// Carries all five criteria used by the five-argument Get.
        /// </summary>
        private sealed class CreatorGlobalRole
        {
            public string manufacturer;
            public string serviceType;
            public string model;
            public string version;
            public string typeLabel;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CreatorGlobalRole()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool CustomizePublisher(DatabaseItem item)
            {
                // Same chain as FindPublisher with TypeLabel added as a final case-sensitive
                // equality check.
                if (item.Manufacturer == manufacturer && item.ServiceType.Equals(serviceType, StringComparison.OrdinalIgnoreCase) && item.Model == model && item.Version == version && item.TypeLabel == typeLabel)
                {
                    return true;
                }

                return false;
            }

            internal static bool ValidateMapper()
            {
                return true;
            }

            internal static bool ExcludeMapper()
            {
                return false;
            }
        }
    }
}
