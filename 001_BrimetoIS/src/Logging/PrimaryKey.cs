/*
 * Holds the ordered key columns of a table and renders them as a SQL PRIMARY KEY clause that lists
 * each column's Name.
 */
namespace Brimeto.IS.Logging
{
	public class PrimaryKey
	{
        private FieldDescriptor[] m_KeyColumns;

        /// <summary>
        /// With params, callers can pass descriptors directly; the array is stored as given and
        /// exposed through KeyColumns.
        /// </summary>
        public PrimaryKey(params FieldDescriptor[] keyColumns)
        {
            m_KeyColumns = keyColumns;
        }

        /// <summary>
        /// Produces the string for SQL command string
        /// </summary>
        public string GetSqlCommand(DBTypes dbType)
        {
            System.Text.StringBuilder sValue = new System.Text.StringBuilder();
            sValue.Append("PRIMARY KEY (");
            // Commas go only between names: columns A and B give "PRIMARY KEY (A,B)", and with no
            // columns the result is "PRIMARY KEY ()".
            int lastColumn = m_KeyColumns.Length - 1;
            for (int i=0;i<m_KeyColumns.Length;i++)
            {
                sValue.Append(GetSqlCommand(dbType,i));
                if(i<lastColumn)
                {
                    sValue.Append(",");
                }
            }
            sValue.Append(")");
            return sValue.ToString();
        }

        /// <summary>
        /// Produces the string for SQL command string.
        /// </summary>
        private string GetSqlCommand(DBTypes dbType, int i)
        {
            return string.Format("{0}", m_KeyColumns[i].Name);
        }

        public FieldDescriptor[] KeyColumns
        {
            get { return m_KeyColumns; }
        }
	}
}
