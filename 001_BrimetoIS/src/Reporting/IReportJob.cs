using System;

namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// The interface for reporting jobs will be used to export jobs.
	/// </summary>
	public interface IReportJob
	{
	
		/// <summary>
		/// Gets the ID of the job.
		/// </summary>
		int ID { get; }

		/// <summary>
		/// Gets the report that is scheduled repetetive.
		/// </summary>
		IReportType ReportType { get; }

		/// <summary>
		/// Gets the file format that is generetaed from the server.
		/// </summary>
		FormatTypes FormatType { get; }

		/// <summary>
		/// Gets the datafilter array.
		/// </summary>
		IDataFilter[] DataFilters { get; }

		/// <summary>
		/// Gets the time filter.
		/// </summary>
		ITimeFilter TimeFilter { get; }

		/// <summary>
		/// Gets the destination file name.
		/// </summary>
		String Destination { get; }

		/// <summary>
		/// Gets the repeat interval.
		/// </summary>
		TimeSpan RepeatInterval { get; }

		/// <summary>
		/// Gets the offset.
		/// </summary>
		TimeSpan Offset { get; }
	}
}
