/*
 * Report table element with a name, SQL select text, columns, a dependency and date-time
 * converters; SetSqlFrom sets the source table.
 */
using System.Collections.Generic;


namespace Brimeto.IS.Reporting {
    public interface ITable : IReportTypeElement {
        string TableName { get; }
        string SqlSelectCommand { get; }
        string ColumnNames { get; }
        string DependentOn { get; }
        void SetSqlFrom(string tableName);

        List<IDateTimeConverter> DateTimeConverters { get; }
    }
}
