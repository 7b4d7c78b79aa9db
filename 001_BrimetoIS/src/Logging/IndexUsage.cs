using System;

namespace Brimeto.IS.Logging
	{
	/// <summary>
	/// A custom index to one of the log item arguments.
	/// </summary>
	[Serializable]
	public class IndexUsage
		{
		private string m_IndexName;

		#region constructors
		public IndexUsage( FieldDescriptor field)
			{
			// For a field named SourceName the index name is Index_SourceName. field must not be
			// null.
			m_IndexName = "Index_" + field.Name;
			}
		#endregion constructors
		
		#region methods
		/// <summary>
		/// Query a custom index created for a specific log item.
		/// </summary>
		/// <returns>
		/// A string that can be put into an SQL command to use the custom index in the query.
		/// </returns>
		/// <param name="dbtype">The database type being used.</param>
		public string CreateCommandString(DBTypes dbtype)
			{
			// Unlike ForeignKey.GetSqlCommand, which returns null, this throws for an unsupported
			// database type.
			switch( dbtype)
				{
				case DBTypes.MSDE:
				case DBTypes.MSEE:
					return CreateStringMS();

				case DBTypes.MYSQL:
					return CreateStringMy();

				default:
					throw new InvalidOperationException("IndexUsage does not support database systems other than " +
						"MS SQL Server and MySQL 5");
				}
			}

		#endregion methods

		#region private methods
		/// <summary>
		/// Create a usage string specific to a MS SQL Server.
		/// </summary>
		private string CreateStringMS()
			{
			// SQL Server gets no hint, so the server chooses the index itself.
			return string.Empty;
			}

		/// <summary>
		/// Create a usage string specific to a MySQL database.
		/// </summary>
		private string CreateStringMy()
			{
			// MySQL index hint, for example FORCE INDEX(Index_SourceName).
			return "FORCE INDEX(" + m_IndexName + ")";
			}

		#endregion private methods
		}
	}
