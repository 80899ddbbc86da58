// Stand-in for FluentCsv's parse result: the rows read into objects and the failures, each with the
// line, the column and a message.
namespace FluentCsv.CsvParser.Results
{
    public class ArrayCsvResult<T>
    {
        public ArrayCsvResult(T[]? resultSet, CsvParseError[]? errors = null)
        {
            ResultSet = resultSet;
            Errors = errors;
        }

        public T[]? ResultSet { get; }

        public CsvParseError[]? Errors { get; }
    }

    public class CsvParseError
    {
        public CsvParseError(int lineNumber, string columnName, int columnZeroBasedIndex, string errorMessage)
        {
            LineNumber = lineNumber;
            ColumnName = columnName;
            ColumnZeroBasedIndex = columnZeroBasedIndex;
            ErrorMessage = errorMessage;
        }

        public int LineNumber { get; }

        public string ColumnName { get; }

        public int ColumnZeroBasedIndex { get; }

        public string ErrorMessage { get; }
    }
}
