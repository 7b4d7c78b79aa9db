using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// One instance of this Event logger class can run in a program. Through the Log method the program can
    /// insert data into a local list; for recording a maximum of a specified number of most recent event log
    /// messages, discarding the oldest if the specified maximum number becomes exceeded. The list can be queried
    /// based on time and wraps around
    /// </summary>
    public class EventLoggerList : EventLogger
    {
        #region private

        private List<TextLogItem> m_MsgList = new List<TextLogItem>();
        private int m_MaxNumEvents;
        private DateTime m_FileFlag_LastReadTime;
        private bool m_FileFlag;
        #endregion

        #region public
        /// <summary>
        /// Constructor for the EventLoggerList class
        /// </summary>
        /// <param name="maxNumEvents"></param>
        /// <exception cref="ArgumentException">If m_maxNumEvents is less then 0</exception>
        public EventLoggerList(int maxNumEvents)
        {
            // A limit of zero or less is rejected, so the trimming below always keeps at least one
            // entry.
            if (maxNumEvents <= 0)
            {
                throw new ArgumentException("Cannot create EventLoggerList witg max. number of events <= 0");
            }
            m_MaxNumEvents = maxNumEvents;
        }

        #endregion

        #region protected
        /// <summary>
        /// Inserts a entry into m_MsgList - a list of all the entries. This method only inserts events so  that
        /// they are still in time order. If an event in the list has a newer timestamp than the entry on the list
        /// the entry is placed in the correct position in the list, if the entry is too old it does not enter the
        /// list at all. If entry is the first entry or equals the lastest entry in the list it is inserted in the
        /// normal way.  Finally if the list has grown to long, the oldest entry is removed/discarded.
        /// </summary>
        /// <param name="paramList"></param>
        /// <param name="severity"></param>
        /// <param name="source"></param>
        /// <param name="group"></param>
        /// <param name="resource"></param>
        /// <param name="eventTimeUTC"></param>
        /// <param name="eventTimeGPS"></param>
        /// <returns>true if the event has been processed by EventLogger - always the case</returns>
        protected override bool LogEvent(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC, GPSTime eventTimeGPS)
        {
            TextLogItem item = new TextLogItem(source, group, eventTimeUTC, eventTimeGPS, resource, severity, paramList);
            // The lock covers insertion, trimming and the file write, so concurrent loggers wait
            // for the disk here as well.
            lock (m_MsgList)
            {
                // Insert a entry into m_MsgList so that it still in time order.
                // the first condition enables the first entry into the list. 
                // the second condition is the usual case - inserted as needed
                if ((m_MsgList.Count == 0) || (m_MsgList[m_MsgList.Count - 1].EventTime <= eventTimeUTC))
                {
                    m_MsgList.Add(item);
                }
                else
                {
                    // Scans back from the newest entry and inserts after the last entry whose time
                    // is not later. Equal times keep arrival order. For example, times [1,3,5]
                    // with a new 2 give [1,2,3,5].
                    int index = m_MsgList.Count - 1;
                    while ((index >= 0) && (m_MsgList[index].EventTime > eventTimeUTC))
                    {
                        index--;
                    }
                    m_MsgList.Insert(index + 1, item);
                }
                // Only one entry is removed, which is enough because exactly one was added. If an
                // old event lands at index 0, it is removed right away.
                if (m_MsgList.Count > m_MaxNumEvents)
                {
                    m_MsgList.RemoveAt(0);
                }

                // hack: Not very efficient as each event needs to access the hard disk
                //       lets not ask for it more often then every 10 seconds
                if ((DateTime.UtcNow - m_FileFlag_LastReadTime) > TimeSpan.FromSeconds(10))
                {
                    m_FileFlag_LastReadTime = DateTime.UtcNow;
                    IPropertyKey key = PropertyAdmin.OpenApp("EventLog");

                    m_FileFlag = key.Read("Write to File", false);

                    // Written back so the setting exists in the store with its default value.
                    key.Write("Write to File", m_FileFlag);
                    key.Close();
                }

                if (m_FileFlag)
                {
                    try
                    {
                        // GetEntryAssembly can be null when hosted from unmanaged code. Like any
                        // file error, that is swallowed by the catch below.
                        string applicFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                        string path;

                        path = @applicFolder + @"\EventLog.txt";
                        if (!File.Exists(path))
                        {
                            // Create a file to write to. 
                            using (FileStream fs = File.Create(path))
                            {
                                using (StreamWriter sw = new StreamWriter(fs))
                                {
                                    sw.WriteLine("Created at " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + " UTC");
                                }
                            }
                        }

                        // Append the event to the file. 
                        using (StreamWriter sw = File.AppendText(path))
                        {
                            // Text is formatted here only for the file copy. The item stays in the
                            // list with this text set.
                            item.Text = string.Format(AssemblyContext.GetResourceString(item.Group, item.Resource), item.ParamList);
                            sw.WriteLine(item.ToString());
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Always claims the event, so loggers after this one in the chain never run.
            return true;
        }
        #endregion

        /// <summary>
        /// Returns a new list of items from the specified UTC time period.
        /// Once executed the calling program can freely modify the entries in the list without affecting the
        /// recording of entries by Log. The entries returned are ordered from oldest to most recent.
        /// </summary>
        /// <param name="fromUtc"></param>
        /// <param name="toUtc"></param>
        /// <returns>list containing the event from a specified period of time (utc's)</returns>
        public List<TextLogItem> GetEvents(DateTime fromUtc, DateTime toUtc)
        {
            List<TextLogItem> list = new List<TextLogItem>();
            // A reversed range returns an empty list.
            if (toUtc >= fromUtc)
            {
                lock (m_MsgList)
                {
                    bool insertStarted = false;
                    // Walks from newest to oldest. Collection starts at the first entry at or
                    // before toUtc and stops at the first entry at or before fromUtc, so fromUtc
                    // itself is excluded. When fromUtc equals toUtc, entries at exactly that time
                    // are all included. Example: times [1,2,3,4] with from 2 and to 3 give [3].
                    for (int i = m_MsgList.Count - 1; i >= 0; i--)
                    {
                        if ((!insertStarted) && m_MsgList[i].EventTime <= toUtc)
                            insertStarted = true;

                        if (m_MsgList[i].EventTime <= fromUtc && toUtc != m_MsgList[i].EventTime)
                            break;

                        // Clones are returned so callers can change them without touching the
                        // stored list.
                        if (insertStarted)
                            list.Insert(0, m_MsgList[i].Clone());
                    }
                }
            }
            return list;

        }

    }
}
