namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// Summary description for IReportGenerator.
	/// </summary>
    public interface IReportGenerator
    {
		/// <summary>
		/// Returns the location of the report type configuration files.
		/// </summary>
		/// <returns>A string containing the path to the files.</returns>
		string GetReportTypeDirectory();
		/// <summary>
		/// Defines the location of the report type configuration files.
		/// </summary>
		/// <param name="directory">A string containing the path to the files.</param>
		void SetReportTypeDirectory(string directory);

		/// <summary>
		/// Returns a list of report types
		/// </summary>
		/// <returns>A list containing all report types</returns>
		System.Collections.ArrayList GetReportTypes();

		/// <summary>
		/// Returns a list of report types supporting a specific output format type
		/// </summary>
		/// <param name="formatType"></param>
		/// <returns>A list containing report types supporting the specified format type</returns>
		System.Collections.ArrayList GetReportTypes(FormatTypes formatType);
		
		/// <summary>
		/// return a list of the logical local drives
		/// </summary>
		/// <returns>The drive list</returns>
		string[] GetLogicalDrives();

		/// <summary>
		/// returns the short host name as it is shown in the kernel monitor GUI
		/// </summary>
		/// <returns>The short host name</returns>
		string GetShortHostName();
		
		/// <summary>
		/// Returns a DirectoryInfo object with the specified elements.
		/// </summary>
		/// <param name="parent">The parent directory (can be null)</param>
		/// <returns></returns>
		System.IO.DirectoryInfo GetDirectoryInfo(string parent);

		/// <summary>
		/// Creates a new report
		/// </summary>
		/// <param name="reportType">Selected <see cref="IReportType"/> object</param>
		/// <param name="formatType">Selected <see cref="FormatTypes"/> value</param>
		/// <param name="dataFilters">Selected <see cref="IDataFilter"/> arrary</param>
		/// <param name="timeFilter">Selected <see cref="ITimeFilter"/> object</param>
		/// <param name="destination">Destination file name</param>
		/// <param name="overwrite">Overwrite flag </param>
		/// <param name="userData">userData is a reference to a ArrayList of userData. The list contains objects implementing the IUserDataElement interface, which define specific userData values.</param>		
		/// <returns>The result</returns>
		ReportingResult GenerateReport(IReportType reportType, FormatTypes formatType, IDataFilter[] dataFilters, ITimeFilter timeFilter, string destination, bool overwrite, System.Collections.ArrayList userData);

		/// <summary>
		/// Creates a new report. This is an asynchronous method which returns immediately. An event is fired when the server starts generating the new report.
		/// </summary>
		/// <param name="reportType">Selected <see cref="IReportType"/> object.</param>
		/// <param name="formatType">Selected <see cref="FormatTypes"/> value.</param>
		/// <param name="dataFilters">Selected <see cref="IDataFilter"/> array.</param>
		/// <param name="timeFilter">Selected <see cref="ITimeFilter"/> object.</param>
		/// <param name="files">Reference to byte arrays for the main report representation, as well as for auxilliary
		/// 			reports, e.g. reports linked with the main report</param>			
		/// <param name="fileNames">Reference to file names for auxilliary reports</param>
		/// <param name="images">Reference to byte arrays for images belonging to report</param>			
		/// <param name="imageNames">Reference to image file names for images belonging to report</param> 	
		/// <param name="userData">userData is a reference to a ArrayList of userData. The list contains objects implementing the IUserDataElement interface, which define
		/// specific userData values.</param>
		/// <param name="operatorName">The name of the user that has ordered the creation.</param>
		/// <returns>A <see cref="ReportingResult"/> value containig informations about the result of the asynchronous operation.</returns>
		ReportingResult GenerateReport(IReportType reportType, FormatTypes formatType,
			IDataFilter[] dataFilters, ITimeFilter timeFilter, ref System.Collections.ArrayList files,
			ref System.Collections.ArrayList fileNames, ref System.Collections.ArrayList images,
			ref System.Collections.ArrayList imageNames, System.Collections.ArrayList userData, string operatorName);

		/// <summary>
		/// Tests wether IRepGen on the Kernel can be reached via remoting.
		/// </summary>
		/// <returns>True on success, false on failure</returns>
		bool RemotingTest();
		
		/// <summary>
		/// Tests wether IRepGen on the Kernel can be written wiht a configuration over remoting.
		/// </summary>
		void WriteTest();

		/// <summary>
		/// Refreshes report time and table configurations for a given report
		/// </summary>
		/// <param name="reportType">Selected <see cref="IReportType"/> object.</param>
		/// <param name="selectedTimeFilter">Selected <see cref="ITimeFilter"/> object.</param>
		/// <returns>The modified IReportType object on success, otherwise null.</returns>
		IReportType TimeAndTableUpdate(IReportType reportType,ITimeFilter selectedTimeFilter);
			
	}
}
