using Brimeto.IS.Logging;

namespace Brimeto.IS.Reporting
{	
	/// <summary>
	/// Interface to the report generating service of the kernel.
	/// Basic method are for obtaining lists of report types for specific
	/// data and/or presentation types, for obtaining lists of time ranges, for
	/// selecting user defined time ranges and specifying entries for a report.
	/// As a convenience, methods for "enquiring" the service's host and drives
	/// are present.
	/// </summary>
	public interface IRepGenSoap
	{
		/// <summary>
		/// Tests whether the service can be reached via remoting.
		/// </summary>
		/// <returns>True on success, false on failure</returns>
		bool RemotingTest();

		/// <summary>
		/// Request to get the names of all configured report types.
		/// As to avoid serializing the content which is scattered over many files,
		/// the IDs of the types are also returned.
		/// </summary>
		/// <param name="shortNames">Reference to a <c>string</c> array. On call, <c>null</c> will be stored there. Upon return, it is filled
		/// with report type short names.</param>
		/// <param name="typeIDs">Reference to a <c>int</c> array. On call, <c>null</c> will be stored there. Upon return, it is filled
		/// with report type ID's.</param>
		void GetReportTypes(out string[] shortNames, out int[] typeIDs);

		/// <summary>
		/// Request to get the long or short names of the formats supported by a given report type.
		/// </summary>
		/// <param name="typeID">Report type ID</param>
		/// <param name="formatNames">Reference to a <c>string</c> array, filled with names descriptive of presentation formats.</param>
		/// <param name="formats">Corresponding <see cref="FormatTypes"/>value.</param>
		/// <param name="errorMsg">Contains an error message in case of failure, otherwise an empty string.</param>
		void GetAvailFormats(int typeID, out string[] formatNames, out FormatTypes[] formats, out string errorMsg);

		/// <summary>
		/// Request to get the names and possible values of the data filters available for a given report type.
		/// </summary>
		/// <param name="typeID">Report type ID</param>
		/// <param name="filterNames">Reference to a <c>string</c> array, filled with names of report filters.</param>
		/// <param name="filterValues">Corresponding values to the report filters.</param>
		/// <param name="errorMsg">Contains an error message in case of failure, otherwise an empty string.</param>
		void GetAvailFilters(int typeID, out string[] filterNames, out string[][] filterValues, out string errorMsg);

		/// <summary>
		/// Request to get the names of the time ranges available for a given report type.
		/// </summary>
		/// <param name="typeID">Report type ID</param>
		/// <param name="timeNames">Reference to a <c>string</c> array, filled with names time range specifiers.</param>
		/// <param name="errorMsg">Contains an error message in case of failure, otherwise an empty string.</param>
        void GetAvailTimes(int typeID, out string[] timeNames, out string errorMsg);

		/// <summary>
		/// Request to find out if user time selection is supported in the current configuration
		/// </summary>
		/// <param name="typeID">Report type ID</param>
		/// <param name="errorMsg">Contains an error message in case of failure, otherwise an empty string.</param>
		/// <returns><c>true</c> is user time selection is supported, <c>false</c> otherwise</returns>
		bool AllowsUserTime(int typeID, out string errorMsg);

		/// <summary>
		/// Create a report based on report type, format and data filter.
		/// </summary>
		/// <param name="typeID">Report type ID</param>
		/// <param name="format">Report format</param>
		/// <param name="filterValues">Values to select from inside the data filters defined for the report. The values must
		/// be consistent with the data filters. Use the get-filter method <see cref="GetAvailFilters"/> to obtain
		/// the appropriate values.</param>
		/// <param name="timeName">The name of the time range to create the report for. Use the method <see cref="GetAvailTimes"/> to
		/// obtain the names of predefined time ranges.</param>
		/// <param name="report">Reference to a byte array, filled with the requested report.</param>
		/// <param name="linkedReports">Report for linked linkedReports</param>
		/// <param name="linkedFileNames"></param>
		/// <param name="images">Images belonging to report (linked linkedReports)</param>
		/// <param name="imageNames"></param>
		/// <param name="operatorName">The name of the user that has ordered the creation.</param>
		void CreateReport(int typeID, FormatTypes format, string[] filterValues, string timeName,
			out byte[] report, out byte[][] linkedReports, out string[] linkedFileNames,
			out byte[][] images, out string[] imageNames, string operatorName);

		/// <summary>
		/// Create a report based on report type, format, data filter and user time selection.
		/// </summary>
		/// <param name="typeID">Report type ID</param>
		/// <param name="format">Report format</param>
		/// <param name="filterValues">Values to select from inside the data filters defined for the report. The values must
		/// be consistent with the data filters. Use the get-filter method <see cref="GetAvailFilters"/> to obtain
		/// the appropriate values.</param>
		/// <param name="startTime">The start of the user defined time range</param>
		/// <param name="endTime">The end of the user defined time range</param>
		/// <param name="report">Reference to a byte array, filled with the requested report.</param>
		/// <param name="linkedReports">Report for linked linkedReports</param>
		/// <param name="linkedFileNames"></param>
		/// <param name="images">Images belonging to report (linked linkedReports)</param>
		/// <param name="imageNames"></param>
		/// <param name="operatorName">The name of the user that has ordered the creation.</param>
		void CreateReport(int typeID, FormatTypes format, string[] filterValues, string startTime, string endTime,
			out byte[] report, out byte[][] linkedReports, out string[] linkedFileNames,
			out byte[][] images, out string[] imageNames, string operatorName);
	}
}
