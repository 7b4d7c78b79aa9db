namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// Specifies the properties for the report link.
	/// </summary>
	public interface IReportLink : IReportTypeElement
	{
		/// <summary>
		/// Gets the id of the link, e.g. for the naming of the link in the HTML code.
		/// </summary>
		string LinkId { get; }
		/// <summary>
		/// Gets the reference to the linked report.
		/// </summary>
		string LinkedReport { get; }
		/// <summary>
		/// Should the data filter be used for the linked report?
		/// </summary>
		bool ApplyDataFilter { get; set; }
		/// <summary>
		/// Should the time filter be used for the linked report?
		/// </summary>
		bool ApplyTimeFilter { get; set; }
		/// <summary>
		/// Sets a datafilter array to overwrite the datafilter for the linked report. This is only used
		/// with a dynamic linking.
		/// </summary>
		IDataFilter[] DataFilters { set; }
	}
}
