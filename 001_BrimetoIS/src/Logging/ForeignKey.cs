using System;
namespace Brimeto.IS.Logging {
	/// <summary>
	/// This class represents a foreign key.
	/// </summary>
	public class ForeignKey {
		private string m_DependentField;
		private string m_ReferencedTable;
		private string m_ReferencedField;
		private Type   m_ReferencedLogItemType;
		private Actions m_OnDelete;
		private Actions m_OnUpdate;
		
		public string DependentField { get { return m_DependentField;} }
		public string ReferencedTable { get { return m_ReferencedTable;} }
		public string ReferencedField { get { return m_ReferencedField;} }
		public Type   ReferencedLogItemType { get { return m_ReferencedLogItemType;} }
		/// <summary>
		/// Creates a "foreign key" object.
		/// </summary>
		/// <param name="referencedTable">
		/// This is the name of the database table containing the referenced or primary field that this foreign key
		/// points to.
		/// </param>
		/// <param name="referencedField">
		/// This is the name of the primary field in the referenced table.
		/// </param>
		/// <param name="dependentField">
		/// This is the name of the dependent field 
		/// </param>
		/// <param name="onDelete">
		/// This value can be "Cascade", "SetNull" or "Reject" and it specifies the behaviour of the database
		/// when a referenced row in the referenced table is being deleted.
		/// </param>
		/// <param name="onUpdate">
		/// This value can be "Cascade", "SetNull" or "Reject" and it specifies the behaviour of the database
		/// when a referenced field value is changed for a referenced row in referenced table.
		/// </param>
		public ForeignKey( string referencedTable,
						   string referencedField,
						   string dependentField,
						   Actions onDelete,
						   Actions onUpdate,
						   Type referencedLogItemType) {

			// Table, field and dependent field must be non-null and non-empty, and the log item
			// type non-null; onDelete and onUpdate are not checked here.
			if (referencedTable == null || 
				referencedField == null ||
				referencedTable == string.Empty ||
				referencedField == string.Empty ||
				dependentField == null ||
				dependentField == string.Empty ||
				referencedLogItemType == null)
				{
				string msg = "ForeignKey constructor expects non-null values for referenced " +
							 "table, referenced field, referenced log item type and dependent field.";
				throw new System.ArgumentException(msg);
				}

			m_DependentField = dependentField;
			m_ReferencedTable = referencedTable;
			m_ReferencedField = referencedField;
			m_ReferencedLogItemType = referencedLogItemType;
			m_OnDelete = onDelete;
			m_OnUpdate = onUpdate;
		}

		/// <summary>
		/// For example, table "Parent", field "Id", dependent field "ParentId", Cascade on delete
		/// and Reject on update give "FOREIGN KEY (ParentId) REFERENCES Parent (Id) ON DELETE
		/// CASCADE". Any other database type returns null.
		/// </summary>
		public string GetSqlCommand( DBTypes dbType)
		{
			switch( dbType)
				{
				case DBTypes.MYSQL:
				case DBTypes.MSDE:
				case DBTypes.MSEE:
					return string.Format("FOREIGN KEY ({0}) REFERENCES {1} ({2}){3}{4}",
								m_DependentField, m_ReferencedTable, m_ReferencedField,
								this.OnDeleteString, this.OnUpdateString);

				default:
					return null;
				}
		}

			/// <summary>
			/// Reject adds no clause, so the database's default action applies. A value outside the
			/// three named actions yields null, which string.Format renders as empty.
			/// </summary>
			private string OnDeleteString
			{
				get {
					if (this.m_OnDelete == Actions.Reject)
						return string.Empty;
					else if (this.m_OnDelete == Actions.Cascade)
						return " ON DELETE CASCADE";
					else if (this.m_OnDelete == Actions.SetNull)
						return " ON DELETE SET NULL";
					else
						return null;
				}
			}
			
			private string OnUpdateString
			{
				get {
					if (this.m_OnUpdate == Actions.Reject)
						return string.Empty;
					else if (this.m_OnUpdate == Actions.Cascade)
						return " ON UPDATE CASCADE";
					else if (this.m_OnUpdate == Actions.SetNull)
						return " ON UPDATE SET NULL";
					else
						return null;
				}
			}
			
	/// <summary>
	/// Enumeration describing the actions allowed behing this foreign key.
	/// </summary>
	public enum Actions {Reject, SetNull, Cascade};
	}
}
