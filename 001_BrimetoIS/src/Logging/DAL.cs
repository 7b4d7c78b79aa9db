using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Watchdog;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Represents the accessed database type.
	/// </summary>
	/// 
	/// <remarks>Loggin</remarks>
	public enum DBTypes
	{
		/// <summary>
		/// Current database type is unknown
		/// </summary>
		Unknown,
		
		/// <summary>
		/// MySql database
		/// </summary>
		MYSQL,

		/// <summary>
		/// Microsoft SQL database
		/// </summary>
		MSDE,

		/// <summary>
		/// Microsoft SQL Express database
		/// </summary>
		MSEE,
	}

	/// <summary>
	/// Provides an interface for a direct data access to database.
	/// </summary>
	/// 
	/// <remarks>Logging</remarks>
	public interface IDAL : IBrimetoService, IMonitoredObject, IRemoteMessageSender
	{
        /// <summary>
        /// Determines whether the database user is authorized with the specified name and password
        /// and returns the users access level.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <param name="password">User password.</param>
        /// <param name="accessLevel">One of the <see cref="AccessLevel"/> enumeration values that specifies the users access level.</param>
        /// <returns><see langword="true"/> if the user is authorized; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentException">No user found with the specified name.</exception>
        /// <exception cref="ArgumentException">The number of storages is greater than maximal allowed number of storages.</exception>
        /// <exception cref="PasswordException">Password is incorrect.</exception>
        /// <exception cref="DBCorruptException">User or license information could not be read from database or are corrupt.</exception>
        bool UserAuthorized(string userName, string password, out int accessLevel);

        #region Direct database access

        /// <summary>
		/// Gets the database connection string used by connection pooling.
		/// </summary>
		/// <value>
		/// A string that contains settings to connect a database including password field and value information.
		/// </value>
		/// 
		/// <remarks>Logging</remarks>
		string ConnectionString { get; }

		/// <summary>
		/// Adds the specified log item to database.
		/// </summary>
		/// <param name="logItem">The log to add to database.</param>
		void AddItem(ILogItem logItem);

		/// <summary>
		/// Changes the specified log item in database.
		/// </summary>
		/// <param name="logItem">The log to change in database.</param>
		void ChangeItem(ILogItem logItem);

		/// <summary>
		/// Adds, changes or deletes the specified log items in database.
		/// </summary>
		/// <param name="items">The log items (e.g. <see cref="EventLogItem"/>) with <see cref="ActionType"/> value necessary for the determination if items have to be added, changed or deleted in database.</param>
		void AddOrChangeOrDelete(QueueEntry2[] items);

		/// <summary>
		/// Retrieves all log items of the specified table and time range.
		/// </summary>
		/// <param name="itemConstructor">The log item constructor (e.g. <see cref="EventLogItem"/> constructor of class with constructor of EventLogItem(IDataRecord)).</param>
		/// <param name="tableName">The name of database table.</param>
		/// <param name="start">The start of time range for log items.</param>
		/// <param name="end">The end of time range for log items.</param>
		/// <param name="userObject">The object that is returned his hash code with AsyncReturnHashValue event (e.g. event handler of log file form must have been registered this again to identify request). If no event handler is registered this parameter should be null.</param>
		/// <returns>Retrieved items.</returns>
		EventLogItemCollection RetrieveItems(ConstructorInfo itemConstructor, string tableName, DateTime start, DateTime end, System.ValueType userObject);

		/// <summary>
		/// Retrieves all log items of the specified table and time range using an additional filter.
		/// </summary>
		/// <param name="itemConstructor">The log item constructor (e.g. <see cref="EventLogItem"/> constructor of class with constructor of EventLogItem(IDataRecord)).</param>
		/// <param name="tableName">The name of database table.</param>
		/// <param name="start">The start of time range for log items.</param>
		/// <param name="end">The end of time range for log items.</param>
		/// <param name="filter">An additional filter.</param>
		/// <param name="userObject">The object that is returned his hash code with AsyncReturnHashValue event (e.g. event handler of log file form must have been registered this again to identify request). If no event handler is registered this parameter should be null.</param>
		/// <returns>Retrieved items.</returns>
		EventLogItemCollection RetrieveItems(ConstructorInfo itemConstructor, string tableName, DateTime start, DateTime end, FilterExpr filter, System.ValueType userObject);

		/// <summary>
		/// Retrieves all log items of the specified table and time range applying a specific reducation.
		/// </summary>
		/// <param name="itemConstructor">The log item constructor (e.g. <see cref="EventLogItem"/> constructor of class with constructor of EventLogItem(IDataRecord)).</param>
		/// <param name="tableName">The name of database table.</param>
		/// <param name="start">The start of time range for log items.</param>
		/// <param name="end">The end of time range for log items.</param>
		/// <param name="reduction">One of the values that specifies the reduction to apply.</param>
		/// <param name="redParams">An optional array list with reducation parameters.</param>
		/// <param name="sorting">The sort criteria for log items.</param>
		/// <param name="userObject">The object that is returned his hash code with AsyncReturnHashValue event (e.g. event handler of log file form must have been registered this again to identify request). If no event handler is registered this parameter should be null.</param>
		/// <returns>Retrieved items.</returns>
		EventLogItemCollection RetrieveItems(ConstructorInfo itemConstructor, string tableName, DateTime start, DateTime end, ReductionTypes reduction, ArrayList redParams, Sorting sorting, System.ValueType userObject);

		/// <summary>
		/// Retrieves all log items of the specified table and time range using an additional filter and applying a specific reducation.
		/// </summary>
		/// <param name="itemConstructor">The log item constructor (e.g. <see cref="EventLogItem"/> constructor of class with constructor of EventLogItem(IDataRecord)).</param>
		/// <param name="tableName">The name of database table.</param>
		/// <param name="start">The start of time range for log items.</param>
		/// <param name="end">The end of time range for log items.</param>
		/// <param name="filter">An additional filter.</param>
		/// <param name="indexUsage">An <see cref="Brimeto.IS.Logging.IndexUsage">IndexUsage</see> object.</param>
		/// <param name="reduction">One of the values that specifies the reduction to apply.</param>
		/// <param name="redParams">An optional array list with reducation parameters.</param>
		/// <param name="sorting">The sort criteria for log items.</param>
		/// <param name="userObject">The object that is returned his hash code with AsyncReturnHashValue event (e.g. event handler of log file form must have been registered this again to identify request). If no event handler is registered this parameter should be null.</param>
		/// <returns>Retrieved items.</returns>
		EventLogItemCollection RetrieveItems(ConstructorInfo itemConstructor, string tableName, DateTime start, DateTime end, FilterExpr filter, IndexUsage indexUsage, ReductionTypes reduction, ArrayList redParams, Sorting sorting, System.ValueType userObject);

		/// <summary>
		/// Retrieves all log items of the specified table using an additional filter and applying a specific reducation.
		/// </summary>
		/// <param name="itemConstructor">The log item constructor (e.g. <see cref="EventLogItem"/> constructor of class with constructor of EventLogItem(IDataRecord)).</param>
		/// <param name="tableName">The name of database table.</param>
		/// <param name="filter">An additional filter.</param>
		/// <param name="indexUsage">An <see cref="Brimeto.IS.Logging.IndexUsage">IndexUsage</see> object.</param>
		/// <param name="reduction">One of the values that specifies the reduction to apply.</param>
		/// <param name="redParams">An optional array list with reducation parameters.</param>
		/// <param name="sorting">The sort criteria for log items.</param>
		/// <param name="userObject">The object that is returned his hash code with AsyncReturnHashValue event (e.g. event handler of log file form must have been registered this again to identify request). If no event handler is registered this parameter should be null.</param>
		/// <returns>Retrieved items.</returns>
		EventLogItemCollection RetrieveItems(ConstructorInfo itemConstructor, string tableName, FilterExpr filter, IndexUsage indexUsage, ReductionTypes reduction, ArrayList redParams, Sorting sorting, System.ValueType userObject);

		/// <summary>
		/// Cancels the request to retrieve items.
		/// </summary>
		/// <param name="userObject">An object used to identify the request.</param>
		void CancelRetrieveItems(System.ValueType userObject);

		/// <summary>
		/// Retrieves all rows from the specified time range using the database time format.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="start">The start time.</param>
		/// <param name="duration_s">The duration of time range in seconds.</param>
		/// <returns>The rows within the specified time range.</returns>
		DataTable RetrieveRange(string tableName, DateTime start, double duration_s);

		/// <summary>
		/// Retrieves all rows that match the specified condition from the specified time range using the database time format.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="start">The start time.</param>
		/// <param name="duration_s">The duration of time range in seconds.</param>
		/// <param name="additionalCondition">An additional condition.</param>
		/// <returns>The rows within the specified time range that match the condition.</returns>
		DataTable RetrieveRange(string tableName, DateTime start, double duration_s, string additionalCondition);

		/// <summary>
		/// Retrieves all rows from the specified time range.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="start">The start time in UTC.</param>
		/// <param name="end">The end time in UTC.</param>
		/// <returns>The rows within the specified time range.</returns>
		DataTable RetrieveRange(string tableName, DateTime start, DateTime end);

		/// <summary>
		/// Retrieves all rows that match the specified condition from the specified time range.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="start">The start time in UTC.</param>
		/// <param name="end">The end time in UTC.</param>
		/// <param name="additionalCondition">An additional condition.</param>
		/// <returns>The rows within the specified time range that match the condition.</returns>
		DataTable RetrieveRange(string tableName, DateTime start, DateTime end, string additionalCondition);

		/// <summary>
		/// Retrieves all rows from the specified table that match the specified group, source and resource.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="groupName">The group name.</param>
		/// <param name="sourceName">The source name.</param>
		/// <param name="resourceName">The resource name.</param>
		/// <returns>The rows that match the values of 'group', 'source' and 'resource'.</returns>
		DataTable RetrieveById(string tableName, string groupName, string sourceName, string resourceName);

		/// <summary>
		/// Retrieves all rows from the specified table that match the specified group, source and resource and are within the specified time range.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="groupName">The group name.</param>
		/// <param name="sourceName">The source name.</param>
		/// <param name="resourceName">The resource name.</param>
		/// <param name="start">The start time in UTC.</param>
		/// <param name="end">The end time in UTC.</param>
		/// <returns>The rows that match the values of 'group', 'source' and 'resource' and are within the specified time range.</returns>
		DataTable RetrieveById(string tableName, string groupName, string sourceName, string resourceName, DateTime start, DateTime end);

		/// <summary>
		/// Retrieves all rows from the database that match the specified command.
		/// </summary>
		/// <param name="commandString">The SQL command used to control the data query.</param>
		/// <param name="outputTableName">The name of the resulting output table.</param>
		/// <returns>The retrieved rows.</returns>
		DataTable Retrieve(string commandString, string outputTableName);

		/// <summary>
		/// Retrieves all rows from the database table that match the specified filter.
		/// </summary>
		/// <param name="tableName">The database table from which to get rows.</param>
		/// <param name="filter">The filter object with the criteria to apply.</param>
		/// <returns>The retrieved rows</returns>
		DataTable Retrieve(string tableName, FilterExpr filter);

		/// <summary>
		/// Retrieves all rows from the database table that match the specified filter, sorted by the specified sorting.
		/// </summary>
		/// <param name="tableName">The database table from which to get rows.</param>
		/// <param name="filter">The filter object with the criteria to apply.</param>
		/// <param name="sorting">The sorting of the resulting rows.</param>
		/// <returns>The retrieved rows</returns>
		DataTable Retrieve(string tableName, FilterExpr filter, Sorting sorting);

		/// <summary>
		/// Retrieves all rows from the join, that match the specified time range and output table name.
		/// </summary>
		/// <param name="selectExpression">The column expression in SQL 'SELECT &lt;selectExpression&gt;'.</param>
		/// <param name="fromExpression">The table expression in SQL 'FROM &lt;fromExpression&gt;'.</param>
		/// <param name="start">The start time in UTC.</param>
		/// <param name="end">The end time in UTC.</param>
		/// <param name="outputTableName">The name of the resulting output table.</param>
		/// <returns>The retrieved rows.</returns>
		DataTable Retrieve(string selectExpression, string fromExpression, DateTime start, DateTime end, string outputTableName);

		/// <summary>
		/// Retrieves all rows from the join, that match the specified string condition and output table name.
		/// </summary>
		/// <param name="selectExpression">The column expression in SQL 'SELECT &lt;selectExpression&gt;'.</param>
		/// <param name="fromExpression">The table expression in SQL 'FROM &lt;fromExpression&gt;'.</param>
		/// <param name="additionalCondition">An additional condition.</param>
		/// <param name="outputTableName">The name of the resulting output table.</param>
		/// <returns>The retrieved rows.</returns>
		DataTable Retrieve(string selectExpression, string fromExpression, string additionalCondition, string outputTableName);

		/// <summary>
		/// Retrieves the first specified number of rows that match the specified selection, that are sorted by the specified sorting and that match the specified optional filter.
		/// </summary>
		/// <param name="selectExpression">The column expression in SQL 'SELECT &lt;selectExpression&gt;'.</param>
		/// <param name="fromExpression">The table expression in SQL 'FROM &lt;fromExpression&gt;'.</param>
		/// <param name="sorting">The sorting of the resulting queries.</param>
		/// <param name="first">Number of queries to retrieve</param>
		/// <param name="optionalFilter">Optional filter. May be null.</param>
		/// <param name="outputTableName">The name of the resulting output table.</param>
		/// <returns>The list of queries.</returns>
		DataTable RetrieveFirst(string selectExpression, string fromExpression, Sorting sorting, int first, FilterExpr optionalFilter, string outputTableName);

		/// <summary>
		/// Retrieves all rows of the child table that match the parent filter.
		/// </summary>
		/// <param name="parentTable">The database table from which to get rows.</param>
		/// <param name="childTable">The database table from which the result is retrieved.</param>
		/// <param name="fkParentColumns">The column names of the parentTable referenced in the filter.</param>
		/// <param name="fkChildColumns">The corresponding column names of the childTable used to make the join.</param> 
		/// <param name="joinValues">The values that are going to be searched for in the parentTable.</param>
		/// <param name="filter">The filter object with the criteria to apply on the parent table.</param>
		/// <returns>The retrieved rows</returns>
		DataTable RetrieveChildRows(string parentTable, string childTable, string[] fkParentColumns, string[] fkChildColumns, string[] joinValues, FilterExpr filter);

		/// <summary>
		/// Gets the database type.
		/// </summary>
		/// <value>One of the values that specifies the database type.</value>
		DBTypes DBType { get; }

		/// <summary>
		/// Retrieves all rows from the specified table that match the specified expression.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="selectExpression">The column expression in SQL 'SELECT &lt;selectExpression&gt;'.</param>
		/// <returns>The rows that match the specified expression.</returns>
		DataTable RetrieveAll(string tableName, string selectExpression);

		/// <summary>
		/// Retrieves all rows from the specified table.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <returns>The retrieved rows.</returns>
		DataTable RetrieveAll(string tableName);

		/// <summary>
		/// Retrieves all distinct rows from the specified table that match the specified expression.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="selectExpression">The column expression in SQL 'SELECT &lt;selectExpression&gt;'.</param>
		/// <param name="filter">Optional filter with additional search criteria.</param>
		/// <returns>The distinct rows that match the specified expression and filter.</returns>
		DataTable RetrieveDistinct(string tableName, string selectExpression, FilterExpr filter);

		/// <summary>
		/// Retrieves all distinct rows from the specified table that match the specified expression.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <param name="selectExpression">The column expression in SQL 'SELECT &lt;selectExpression&gt;'.</param>
		/// <returns>The distinct rows that match the specified expression.</returns>
		DataTable RetrieveDistinct(string tableName, string selectExpression);

		/// <summary>
		/// Retrieves all distinct rows from the specified table.
		/// </summary>
		/// <param name="tableName">The database table from which to retrieve rows.</param>
		/// <returns>The distinct rows.</returns>
		DataTable RetrieveDistinct(string tableName);

		/// <summary>
		/// Deletes all rows from the specified table that match the specified condition.
		/// </summary>
		/// <param name="tableName">The database table from which to delete rows.</param>
		/// <param name="condition">Conditions.</param>
		/// <returns><see langword="true"/> if rows were deleted; otherwise, <see langword="false"/>.</returns>
		bool DeleteRows(string tableName, FilterExpr condition);

		/// <summary>
		/// Deletes all rows from the specified table that match the specified SQL condition.
		/// </summary>
		/// <param name="tableName">The database table from which to delete rows.</param>
		/// <param name="condition">Conditions (e.g. "ID = 5 AND version = 1").</param>
		/// <returns><see langword="true"/> if rows were deleted; otherwise, <see langword="false"/>.</returns>
		bool DeleteRows(string tableName, string condition);

		/// <summary>
		/// Deletes all rows in the specified table that are older that specified limit.
		/// </summary>
		/// <param name="tableName">The name of the database table from which to delete rows.</param>
		/// <param name="maxAge_h">The number of hours.</param>
		/// <param name="deleteIfEmpty">If <see langword="true"/> and the table is empty, also the table will be deleted. If <see langword="false"/> and the table is empty, the table will not be deleted.</param>
		bool DeleteOlderThan(string tableName, int maxAge_h, bool deleteIfEmpty);

		/// <summary>
		/// Gets the number of currently queued, unprocessed records in the specified table.
		/// </summary>
		/// <param name="tableName">The name of the database table</param>
		/// <returns>Number of currently queued records that have not been processed yet.</returns>
		int QLength(string tableName);

		#endregion

		/// <summary>
		/// Returns the trace errors stored from the specified point of time.
		/// </summary>
		/// <param name="startTimeUtc">The start point of time of the stored trace errors. Should be either the UTC or subZero time.</param>
		/// <returns>Error list.</returns>
		List<DALError> GetErrors(DateTime startTimeUtc);

		/// <summary>
		/// Returns the last error entries stored.
		/// </summary>
		/// <param name="count">The number of error entries.</param>
		/// <returns>Error list.</returns>
		List<DALError> GetErrors(int count);

		/// <summary>
		/// Gets the name of the current database.
		/// </summary>
		/// <value>The current database name.</value>
		string DBName { get; }

		/// <summary>
		/// Gets or sets the product version.
		/// </summary>
		/// <value>The product version.</value>
		String ProductVersion { get; set; }
	}

	/// <summary>
	/// Represents supported database datatypes.
	/// </summary>
	[Serializable()]
	public enum DALDataTypes : byte
	{
		/// <summary>
		/// Datatype for an array of bytes. The value of this datatype is a byte array.
		/// </summary>
		ByteArray,

		/// <summary>
		/// Datatype for a string with maximal length of 20 characters. The value is of data type String.
		/// </summary>
		StringMax20,

		/// <summary>
		/// Datatype for a string with maximal length of 50 characters. The value is of data type String.
		/// </summary>
		StringMax50,

		/// <summary>
		/// Datatype for a string with maximal length of 255 characters. The value is of data type String.
		/// </summary>
		StringMax255,

		/// <summary>
		/// Datatype for a string with maximal length of 1023 characters. The value is of data type String.
		/// </summary>
		StringMax1023,

		/// <summary>
		/// Datatype for a string with maximal length of 2047 characters. The value is of data type String.
		/// </summary>
		StringMax2047,

		/// <summary>
		/// Datatype for a string with unlimited length. The value is of data type String.
		/// </summary>
		StringUnlimited,

		/// <summary>
		/// Datatype for a floating point value. The value is of data type Double.
		/// </summary>
		Double,

		/// <summary>
		/// Datatype for a date/time value. The value is of data type DateTime.
		/// </summary>
		DateTime,

		/// <summary>
		/// Datatype for an 32-bit signed integer value. The value is of data type Int32.
		/// </summary>
		Int32,

		/// <summary>
		/// Datatype for an 32-bit unsigned integer value. The value is of data type UInt32.
		/// </summary>
		UInt32,

		/// <summary>
		/// Datatype for an 64-bit signed integer value. The value is of data type Int64.
		/// </summary>
		Int64,

		// The SQL type names the log items use for the tables of the different databases (see DBTypes).
		/// <summary>Datatype BIGINT. The value is of data type Int64.</summary>
		BigInt,
		/// <summary>Datatype CHAR. The value is of data type String.</summary>
		CHAR,
		/// <summary>Datatype DATETIME. The value is of data type DateTime.</summary>
		DATETIME,
		/// <summary>Datatype DOUBLE. The value is of data type Double.</summary>
		DOUBLE,
		/// <summary>Datatype CHAR(n). The value is of data type String.</summary>
		FixedLengthString,
		/// <summary>Datatype VARCHAR. The value is of data type String.</summary>
		GeneralString,
		/// <summary>Datatype INTEGER. The value is of data type Int32.</summary>
		INTEGER,
		/// <summary>Datatype INT. The value is of data type Int32.</summary>
		Int,
		/// <summary>Datatype LONG. The value is of data type Int64.</summary>
		Long,
		/// <summary>Datatype MEMO. The value is of data type String.</summary>
		Memo,
		/// <summary>Datatype NVARCHAR. The value is of data type String.</summary>
		NVarChar,
		/// <summary>Datatype REAL. The value is of data type Double.</summary>
		Real,
		/// <summary>Datatype BIGINT. The value is of data type Int64.</summary>
		SQLInteger,
		/// <summary>Datatype SMALLINT. The value is of data type Int32.</summary>
		SQLSmallint,
		/// <summary>Datatype VARCHAR. The value is of data type String.</summary>
		SQLString,
		/// <summary>Datatype TEXT. The value is of data type String.</summary>
		SQLText,
		/// <summary>Datatype DATETIME. The value is of data type DateTime.</summary>
		SQLTime,
		/// <summary>Datatype VARCHAR. The value is of data type String.</summary>
		STRING,
		/// <summary>Datatype VARCHAR. The value is of data type String.</summary>
		String,
		/// <summary>Datatype TEXT. The value is of data type String.</summary>
		Text,
		/// <summary>Datatype VARCHAR. The value is of data type String.</summary>
		vString,
	}
	
	/// <summary>
	/// Represents the available SQL operators for building SQL where clause expressions.
	/// </summary>
	public enum SqlOperators
	{
		/// <summary>
		/// "="
		/// </summary>
		Equals,

		/// <summary>
		/// "&lt;"
		/// </summary>
		LessThan,

		/// <summary>
		/// "&gt;"
		/// </summary>
		GreaterThan,

		/// <summary>
		/// "&lt;="
		/// </summary>
		LessOrEqual,

		/// <summary>
		/// "&gt;="
		/// </summary>
		GreaterOrEqual
	}

	/// <summary>
	/// Defines the possibilities of satellite navigation system used for computations performed by the rover.
	/// </summary>
	/// 
	/// <remarks>FieldMate/FieldMateRTK</remarks>
	public enum RoverSolution
	{
		/// <summary> Unknown rover solution </summary>
		UNKNOWN = 0,
		/// <summary> Stand alone positioning </summary>
		SPP,
		/// <summary> Differential GPS </summary>
		DGPS,
		/// <summary> Real-Time Kinematic </summary>
		RTK
	}

	/// <summary>
	/// Reference position algorithm to use for related computations.
	/// </summary>
	/// 
	/// <remarks>Kernel</remarks>
	public enum WorkMode
	{
		/// <summary> Virtual Reference Station service. </summary>
		VRS_MODE,
		/// <summary> IS-SAPOS service. </summary>
		SAPOS_MODE,
		/// <summary> RTK-FKP service </summary>
		DGPS_MODE,
		/// <summary> Advanced FKP service. </summary>
		ADVFKP_MODE,
		/// <summary> RTCM 2.x stream (format known as it is) from NTRIP caster irrespective of the true algorithm supported by related network. </summary>
		RAW_MODE,
		/// <summary> RTK-Airnet service. </summary>
		AIRNET_MODE,
		/// <summary> RTK source is undefined. This value cannot be assigned to state variable submitted to a method of the interface ISubProcess via property INotifyState.State. </summary>
		NO_SOURCE
	}
}

namespace Brimeto.IS.Base.Messages
{
	 /// <summary>
	/// Types of SIY errors.
	/// </summary>
	public enum SIYErrorCode
	{
		/// <summary>
		/// No Error.
		/// </summary>
		NoError,

		/// <summary>
		/// No data has been found for the specific time stamp.
		/// </summary>
		NoDataForTimestampFound,

		/// <summary>
		/// Access to destination area is denied.
		/// </summary>
		AccessDenied,

		/// <summary>
		/// File that shall be overwritten is in use by another client.
		/// </summary>
		FileInUse,

		/// <summary>
		/// Stream that carries the data is invalid or corrupt.
		/// </summary>
		StreamInvalid,

		/// <summary>
		/// A Timeout of the corresponding request was detected.
		/// </summary>
		RequestTimeout,

		/// <summary>
		/// File on FTP server has an invalid format.
		/// </summary>
		FTPFileFormatInvalid,

		/// <summary>
		/// FTP server, path or credentials not known by the service.
		/// </summary>
		WrongFTPConfiguration,

		/// <summary>
		/// Corresponding request was received, but caused an error.
		/// </summary>
		RequestGotInvalid,

		/// <summary>
		/// Corresponding request has been canceled.
		/// </summary>
		RequestCanceled,

		/// <summary>
		/// The service could not establish a connection to the user program.
		/// </summary>
		CouldNotConnect,
	}

	/// <summary>
	/// Provides an output sentence in NMEA format {\$GPSID} (dynamic selection of GPS receivers).
	/// </summary>
	public interface ISatInfoData : INotifyMessage, ICloneable
	{
		/// <summary>
		/// Gets or sets the satellite ID.
		/// </summary>
		/// <value>The satellite ID.</value>
		short SatID { get; set; }

		/// <summary>
		/// Gets the data that should be send in NMEA format {\$GPSID}.
		/// </summary>
		/// <value>The output in NMEA format.</value>
		string Output { get; }

		/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value> The message name.</value>
		string MessageName { get; }
	}


	/// <summary>
	/// Types for the nmea message interface.
	/// </summary>
	public enum nmeaType
	{
		/// <summary>
		/// UnknownSentence is 0, so a value left at its default reads as an unknown sentence.
		/// </summary>
		UnknownSentence,
		GGA,
		ADVRoverPos110,
		CMDData,
		CMDRefMov,
		CMDRefDist,
		CMDRequestOptions,
		CMDRequestStations,
		CMDRequestNetwork,
		CMDRequestStatus,
		CMDEvents,
		UserSentence,
		GGK,
		GPUIDSentence,

		/// <summary>
		/// Leica NV Start data
		/// </summary>
		NVStart,

		/// <summary>
		/// Leica NV End data
		/// </summary>
		NVEnd,

		/// <summary>
		/// Leica NV total station data
		/// </summary>
		NVTotalStation,

		/// <summary>
		/// Leica NV target data
		/// </summary>
		NVTarget,

		/// <summary>
		/// Leica NV status data
		/// </summary>
		NVStatus,

		/// <summary>
		/// MRES message
		/// </summary>
		MRES
	}

	public enum NVType
	{ 
		/// <summary>
		/// Start data group.
		/// </summary>
		StartTag,

		/// <summary>
		/// Total station properties and definitions.
		/// </summary>
		TotalStation,

		/// <summary>
		/// Measurements.
		/// </summary>
		Measurement,

		/// <summary>
		/// End data group.
		/// </summary>
		EndTag,

		/// <summary>
		/// Status NVString.
		/// </summary>
		StatusMessage
	};

	public enum NVPointFlag
	{
		/// <summary>
		/// NonFixedPoint, 
		/// </summary>
		NonFixedPoint ,

		/// <summary>
		/// FixedPoint
		/// </summary>
		FixedPoint
	}

	public enum NVMesasurementFlag
	{
		/// <summary>
		/// ReferenceMeanMeasurement,
		/// </summary>
		ReferenceMeanMeasurement,

		/// <summary>
		/// Measurement
		/// </summary>
		Measurement,

		/// <summary>
		/// ManualMeasurementOutOfTheLoop
		/// </summary>
		ManualMeasurementOutOfTheLoop
	}


	public enum NVPPMFlag
	{
		/// <summary>
		/// NotCalculated,
		/// </summary>
		NotCalculated,
   
		/// <summary>
        /// Calculated_from_J_N_t_p,
		/// </summary>
		Calculated_from_J_N_t_p,

		/// <summary>
		/// Calculated_from_reference_measurement
		/// </summary>
		Calculated_from_reference_measurement
	}

	public delegate void SetAntRecDescr(AntennaAndReceiverDescriptor antRecDescr);

	public delegate void SetArpInfo(AntennaReferencePointDescriptor arpInfo);
}
