/*
 * Named table filter whose Format takes a table name, while SelectedTable holds one choice from
 * Selectables.
 */
namespace Brimeto.IS.Reporting {
    public interface ITableFilter : IReportTypeElement {
        string Name { get; }
        string Restrict { get; }
        string Format(string tableName);
        string ValueFormat { get; }

        string SelectedTable { get; set; }
        string[] Selectables { get; }
    }
}
