using System;
using System.Runtime.Remoting;

namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// The report scheduler will run reports on the server and make them available for downloading.
	/// </summary>
	public interface IReportScheduler
	{
		/// <summary>
		/// Tests whether the Scheduler is accessible via remoting.
		/// </summary>
		/// <returns></returns>
		bool RemotingTest();

		/// <summary>
		/// Adding a new <see cref="IReportJob"/> to the schedule list.
		/// </summary>
		/// <param name="reportType">A report type for the report generator</param>
		/// <param name="formatType">One of the <see cref="FormatTypes"/> values that specifies the format of the output file</param>
		/// <param name="dataFilters">Array of <see cref="IDataFilter"/> values</param>
		/// <param name="timeFilter">A <see cref="TimeAbsolute"/> or <see cref="TimeRelative"/> values</param>
		/// <param name="destination">The fully qualified location of the output file</param>
		/// <param name="repeatInterval">A <see cref="TimeSpan"/> value that specifies the interval at which to run the job</param>
		/// <param name="offset">A TimeSpan value that specifies the post mark of time (offset) of the job</param>
		/// <returns>On returns the ID of the new job</returns>
		int Add(IReportType reportType, FormatTypes formatType, IDataFilter[] dataFilters, ITimeFilter timeFilter, string destination,
			TimeSpan repeatInterval, TimeSpan offset);

		/// <summary>
		/// Removes a sheduled report job with the specified id.
		/// </summary>
		/// <param name="ID">An integer that specifies the ID of the job to remove</param>
		void Remove(int ID);
		
		/// <summary>
		/// Gets the current job list.
		/// </summary>
		IReportJob[] CurrentJobList { get; }

		/// <summary>
		/// Occurs when a job has been added to the scheduler.
		/// </summary>
		event JobAddedEventHandler JobAdded;
		/// <summary>
		/// Occurs when a job has been removed from the scheduler.
		/// </summary>
		event JobRemovedEventHandler JobRemoved;
	}
	/// <summary>
	/// Represents the handler for events.
	/// </summary>
	public delegate void JobAddedEventHandler(object sender, IReportJobEventArg e);
	/// <summary>
	/// Represents the handler for events.
	/// </summary>
	public delegate void JobRemovedEventHandler(object sender, IReportJobEventArg e);
}
