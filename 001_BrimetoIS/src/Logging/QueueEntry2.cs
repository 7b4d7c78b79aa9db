using System;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging {
    /// <summary>
    /// Class for a log item with additional information to be stored
    /// asychronously in the database.
    /// If the log item is not null, the storage logger is meant to add or update
    /// that log item in the database.
    /// If the log item IS null, but the table name is not, all log items conforming to the condition in that table
    /// are meant to be deleted.
    /// </summary>
    [Serializable()]
    public class QueueEntry2  {
        private bool m_IsDeleteCommand;

	private ILogItem m_Item;
        private bool m_Change;

        private string m_TableName;
        private FilterExpr m_Condition;
        private DateTime m_Time;

        /// <summary>
        /// Constructor for delete commands. These delete commands also have a date to indicate
        /// the time, for which all items are deleted that are older
        /// than a given delta time (time deleting method). {could be the time when the delete
        /// command was queued, if no timestamp was given}.
        /// </summary>
        /// <param name="tableName">Name of the table to delete all items in</param>
        /// <param name="condition">Filter condition of items to be deleted</param>
        /// <param name="item"></param>
        public QueueEntry2(string tableName, FilterExpr condition, ILogItem item) {
            // A delete entry carries table, condition and time. Reading ChangeFlag on it throws.
            m_IsDeleteCommand = true;

            m_TableName = tableName;
            m_Condition = condition;
            // The time is taken in UTC when the entry is queued, not when it is processed, so
            // delays in the queue do not shift the cutoff.
            m_Time = DateTime.UtcNow; // keep absolute time
		m_Item = item;
        }

        /// <summary>
        /// Constructor for add commands, it also contains a flag to indicate whether the item should be changed (an existing item) instead.
        /// </summary>
        public QueueEntry2(ILogItem item, bool change) {
            // Add and change entries leave table name, condition and time unset, and their getters
            // throw rather than return defaults.
            m_IsDeleteCommand = false;
		m_Item = item;
            m_Change = change;
        }

        /// <summary>
        /// Constructor for add commands. Indicates an add command by default
        /// (item not null and not indicating change)
        /// </summary>
        public QueueEntry2(ILogItem item) {
            m_IsDeleteCommand = false;
		m_Item = item;
            m_Change = false;
        }

        /// <summary>
        /// Indicates whether this is a request to delete items (if false, then
        /// this is a request to add (or change) a single item)
        /// </summary>
        public bool IsDeleteCommand { get { return m_IsDeleteCommand; } }


        /// <summary>
        /// Returns the item to add/change to/in the database. This item also contains the targeted
        /// table and the key (if this is a change request) to find the item. This field can also
        /// be zero, if a special command is to be queued (the meaning of which is defined by the storage
        /// logger itself)
        /// </summary>
        public BaseLogItem BaseLogItemInstance { get { return (BaseLogItem)m_Item; } }
        
        /// <summary>
        /// Returns the item to add/change to/in the database. This item also contains the targeted
        /// table and the key (if this is a change request) to find the item. This field can also
        /// be zero, if a special command is to be queued (the meaning of which is defined by the storage
        /// logger itself)
        /// </summary>
	public ILogItem ILogItemInstance { get { return m_Item; } }

        /// <summary>
        /// True, if the log item is to be changed. False, if it is to be added.
        /// Only available if IsDeleteCmd is false, too.
        /// </summary>
        public bool ChangeFlag {
            get {
                // The throw makes misuse visible at once rather than returning a meaningless false
                // for delete entries.
                if (m_IsDeleteCommand) {
                    throw new InvalidOperationException("Delete Commands do not contain the Change flag");
                }
                return m_Change;
            }
        }

        /// <summary>
        /// Returns the table name target for the delete command.
        /// Only available if IsDeleteCmd is true
        /// </summary>
        public string TableName {
            get {
                // Delete entries are the only ones with a table name, which is why this getter
                // throws for add and change entries.
                if (!m_IsDeleteCommand) {
                    throw new InvalidOperationException("Add/Change Commands do not contain the table name");
                }
                return m_TableName;
            }
        }

        /// <summary>
        /// Match condition for the delete command (delete all items matching this filter)
        /// Only available if IsDeleteCmd is true
        /// </summary>
        public FilterExpr Condition {
            get {
                if (!m_IsDeleteCommand) {
                    throw new InvalidOperationException("Add/Change Commands do not contain a FilterExpr instance");
                }
                return m_Condition;
            }
        }

        /// <summary>
        /// Returns the match time for the delete command (delete all items older than this one)
        /// Only available if IsDeleteCmd is true
        /// </summary>
        public DateTime Time {
            get {
                if (!m_IsDeleteCommand) {
                    throw new InvalidOperationException("Add/Change Commands do not contain the Time property");
                }
                return m_Time;
            }
        }
    }

    /// <summary>
    /// Holds event arguments for events thrown each time
    /// a maximum error threshold has been exceeded.
    /// </summary>
    [Serializable()]
    public class MaxErrorThresholdEventArgs : EventArgs {
        /// <summary>
        /// Name of the type concerned
        /// </summary>
        public string TypeName;
        /// <summary>
        /// Threshold that has been exceeded
        /// </summary>
        public int Threshold;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="threshold"></param>
        /// <param name="typeName"></param>
        public MaxErrorThresholdEventArgs(int threshold, string typeName) {
            Threshold = threshold;
            TypeName = typeName;
        }
    }
}
