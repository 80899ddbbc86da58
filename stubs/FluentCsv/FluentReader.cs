// Stand-in for FluentCsv's fluent reader: FluentReader.Read.Csv.FromString(text), a header line and a
// culture, then columns put by header name into properties of T, read by CsvHelper. The culture also
// gives the delimiter (its list separator, ";" for de-DE).
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using CsvHelper;
using CsvHelper.Configuration;
using FluentCsv.CsvParser.Results;

namespace FluentCsv.FluentReader
{
    public static class FluentReader
    {
        public static class Read
        {
            public static CsvSource Csv => new();
        }
    }

    public class CsvSource
    {
        public CsvReading FromString(string text) => new(text);
    }

    public class CsvReading
    {
        internal CsvReading(string text)
        {
            Text = text;
        }

        internal string Text { get; }

        // One-based line of the header; lines above it are skipped.
        internal int HeaderLine { get; private set; } = 1;

        internal CultureInfo Culture { get; private set; } = System.Globalization.CultureInfo.InvariantCulture;

        public CsvReading With => this;

        public CsvReading And => this;

        public CsvReading ThatReturns => this;

        public CsvReading Header(int lineNumber)
        {
            HeaderLine = lineNumber;
            return this;
        }

        public CsvReading CultureInfo(string name)
        {
            Culture = System.Globalization.CultureInfo.GetCultureInfo(name);
            return this;
        }

        public CsvMapping<T> ArrayOf<T>() where T : new() => new(this);
    }

    public class CsvMapping<T> where T : new()
    {
        private readonly CsvReading _reading;
        private readonly List<(string Name, Type Type, PropertyInfo Property)> _columns = new();

        internal CsvMapping(CsvReading reading)
        {
            _reading = reading;
        }

        public CsvMapping<T> Put => this;

        /// <summary>A column is read as text unless As gives another type.</summary>
        public CsvColumn<T, string> Column(string name) => new(this, name);

        internal CsvMapping<T> Add<TValue>(string name, Expression<Func<T, TValue>> into)
        {
            if (into.Body is not MemberExpression { Member: PropertyInfo property })
            {
                throw new ArgumentException($"Column {name} must be put into a property.", nameof(into));
            }
            _columns.Add((name, typeof(TValue), property));
            return this;
        }

        /// <summary>
        /// Reads every row after the header. A row with a field that cannot be read is left out and
        /// each such field gives an error; a missing header ends the reading with an error.
        /// </summary>
        public ArrayCsvResult<T> GetAll()
        {
            var items = new List<T>();
            var errors = new List<CsvParseError>();
            using var text = new StringReader(_reading.Text);
            for (var line = 1; line < _reading.HeaderLine; line++)
            {
                text.ReadLine();
            }
            var skipped = _reading.HeaderLine - 1;

            // A badly quoted field fails its row; the reading goes on.
            var badRow = false;
            var config = new CsvConfiguration(_reading.Culture)
            {
                BadDataFound = args =>
                {
                    errors.Add(new CsvParseError(args.Context.Parser!.RawRow + skipped, string.Empty, -1, $"Bad data: {args.Field}"));
                    badRow = true;
                },
            };
            using var csv = new CsvReader(text, config);
            try
            {
                csv.Read();
                csv.ReadHeader();
                var header = csv.HeaderRecord ?? Array.Empty<string>();
                var indexes = _columns.Select(c => Array.IndexOf(header, c.Name)).ToArray();
                for (var i = 0; i < _columns.Count; i++)
                {
                    if (indexes[i] < 0)
                    {
                        errors.Add(new CsvParseError(_reading.HeaderLine, _columns[i].Name, -1, "The column is missing."));
                    }
                }

                while (csv.Read())
                {
                    var item = new T();
                    var ok = true;
                    for (var i = 0; i < _columns.Count; i++)
                    {
                        var (name, type, property) = _columns[i];
                        if (indexes[i] < 0)
                        {
                            continue;
                        }
                        try
                        {
                            property.SetValue(item, csv.GetField(type, indexes[i]));
                        }
                        catch (CsvHelperException)
                        {
                            var field = indexes[i] < csv.Parser.Count ? csv.Parser[indexes[i]] : null;
                            var message = field is null ? "The field is missing." : $"'{field}' cannot be read as {type.Name}.";
                            errors.Add(new CsvParseError(csv.Parser.RawRow + skipped, name, indexes[i], message));
                            ok = false;
                        }
                    }
                    // CsvHelper finds bad data while the fields are read.
                    if (ok && !badRow)
                    {
                        items.Add(item);
                    }
                    badRow = false;
                }
            }
            catch (CsvHelperException e)
            {
                errors.Add(new CsvParseError(csv.Parser.RawRow + skipped, string.Empty, -1, e.Message.Split('\n')[0].Trim()));
            }

            return new ArrayCsvResult<T>(items.ToArray(), errors.ToArray());
        }
    }

    public class CsvColumn<T, TValue> where T : new()
    {
        private readonly CsvMapping<T> _mapping;
        private readonly string _name;

        internal CsvColumn(CsvMapping<T> mapping, string name)
        {
            _mapping = mapping;
            _name = name;
        }

        public CsvColumn<T, TTarget> As<TTarget>() => new(_mapping, _name);

        public CsvMapping<T> Into(Expression<Func<T, TValue>> property) => _mapping.Add(_name, property);
    }
}
