/*
 * Describes a loggable record as a database table: name, field descriptors, primary and foreign
 * keys, clustered index columns, dependent items and lifetime, with FillDataRow putting its values
 * into a DataRow.
 */
using System.Collections.Generic;
using Brimeto.IS.Logging;
using System.Data;


namespace Brimeto.IS.Base
{
  /// <summary>
  /// LogItem: basic values for logging
  public interface ILogItem
  {
    string TableName { get; }

    Dictionary<string, FieldDescriptor> Fields { get; }

    int DefaultLifetime { get; }

    string ShortDescription { get; }

    string LongDescription { get; }

    ForeignKey[] ForeignKeys { get; }

    PrimaryKey PrimaryKey { get; }

    int DeletePercentage { get; }

    ILogItem[] DependentItems { get; }

    string[] ClusteredIndexColumns { get; }

    void FillDataRow(DataRow row);

    int ApproxSize { get; }

    void CreateFields();
  }


  /// <summary>
  /// Adds a list of key-like field descriptors to the log item contract.
  /// </summary>
  public interface IUniqueLogItem : ILogItem
  {
    List<FieldDescriptor> KeylikeFields { get; }
  }

}
