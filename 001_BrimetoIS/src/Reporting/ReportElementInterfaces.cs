using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Brimeto.IS.Base;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// Specifies a data filter of a report type.
	/// </summary>
	public interface IDataFilter : IReportTypeElement
	{
		/// <summary>
		/// Field and Table together name the column this filter selects on.
		/// </summary>
		string Field { get; }
		string Table { get; set; }
		string Name { get; }
		MultiDoc MultiDocIndica { get; }
		MultiDoc MultiDocSel { set; }
		bool MultiSelect { get; }
		string[] Selectables { get; }
		int SelectedIndex { set; }
		int[] SelectedIndices { set; }
		/// <summary>
		/// Decides whether this filter can be applied where the other filter is given.
		/// </summary>
		bool AllowsApplicationOf(IDataFilter other);
		bool Visible { get; }
		bool AllowAll { get; }
		/// <summary>
		/// Names the filter that this one depends on.
		/// </summary>
		string DependentOn { get; }
	}

	/// <summary>
	/// Specifies a data filter whose values are taken from another source.
	/// </summary>
	public interface IDynamicDataFilter : IDataFilter, IReportTypeElement
	{
		string ValueFrom { get; }
	}

	/// <summary>
	/// Specifies the database used by a report type.
	/// </summary>
	public interface IDatabase : IReportTypeElement
	{
		/// <summary>
		/// Tells which kind of database the report's tables come from.
		/// </summary>
		DBTypes DBType { get; }
		List<ITable> Tables { get; }
		ITable GetTable(string name);
	}

	/// <summary>
	/// Specifies a converter for date/time values of a table column.
	/// </summary>
	public interface IDateTimeConverter : IReportTypeElement
	{
		string Field { get; }
		void Convert(DataTable table);
	}

	/// <summary>
	/// Specifies a link to a report that is resolved at generation time.
	/// </summary>
	public interface IDynamicLink : IReportTypeElement
	{
		string LinkedReport { get; }
		string LinkId { get; }
		IDynamicDataFilter DataFilterForLinkedReport { set; }
	}

	/// <summary>
	/// Specifies an image of a report.
	/// </summary>
	public interface IImage : IReportTypeElement
	{
		bool Enabled { get; set; }
		string ImageId { get; }
		string FileName { get; }
	}

	/// <summary>
	/// Specifies a monitoring chart of a report.
	/// </summary>
	public interface IMonitorChart : ITriggeredImage, IImage, IUserDataElement, IReportTypeElement
	{
		int Width { get; }
		int Height { get; }
		Color BGColor { get; }
		ScaleMode ScaleMode { get; }
		PointGroup PointGroup { get; }
		bool MinMaxBars { get; }
		ThreeSigma DisplayThreeSigma { get; }
		List<CoordinateComponent> Components { get; }
		bool DisplayIcons { get; }
	}

	/// <summary>
	/// Specifies the names of a report type.
	/// </summary>
	public interface INames : IReportTypeElement
	{
		string ShortName { get; }
		string LongName { get; }
		string Description { get; }
	}

	/// <summary>
	/// Specifies a format supported by a report type.
	/// </summary>
	public interface IReportFormat : IReportTypeElement
	{
		string Name { get; }
		FormatTypes FormatType { get; }
		bool Equals(IReportFormat other);
	}
}
