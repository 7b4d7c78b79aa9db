using System;
using System.Text;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Provides database date limits and the temporary directory path.
	/// </summary>
	public class Logging
	{
		/// <summary>
		/// Bounds for dates used with the database; 1753 is the first year the SQL Server datetime
		/// type accepts.
		/// </summary>
		public static readonly DateTime DBMinDate = new DateTime(1753, 01, 01, 00, 00, 00, 000);
		public static readonly DateTime DBMaxDate = new DateTime(9999, 12, 31, 23, 59, 59, 999);

        /// <summary>
        /// Gets the path to the user and session specific 
        /// temporary directory as defined in the environment.
        /// </summary>
        public static string GetTempDirPath()
            {
            // Tries TMP, TEMP and TMPDIR in that order, then SystemDrive, then a Temp folder under
            // the common application data folder. An empty variable counts as unset.
            string tempFolder = null;
            tempFolder = Environment.GetEnvironmentVariable("TMP");
            if (tempFolder == null || tempFolder == string.Empty)
                {
                tempFolder = Environment.GetEnvironmentVariable("TEMP");
                }
            if (tempFolder == null || tempFolder == string.Empty)
                {
                tempFolder = Environment.GetEnvironmentVariable("TMPDIR");
                }
            if (tempFolder == null || tempFolder == string.Empty)
                {
                // SystemDrive holds only a drive such as "C:", which becomes "C:\" once the
                // trailing backslash is added below.
                tempFolder = Environment.GetEnvironmentVariable("SystemDrive");
                }
            if (tempFolder == null || tempFolder == string.Empty)
                {
                tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                if (!tempFolder.EndsWith(@"\"))
                    {
                    tempFolder += @"\";
                    }
                tempFolder += "Temp" + @"\";
                }

            if (tempFolder == null || tempFolder == string.Empty)
                {
                return null;
                }
            else
                {
                // The returned path always ends in a backslash, so callers can append a file name
                // directly.
                if (!tempFolder.EndsWith(@"\"))
                    {
                    tempFolder += @"\";
                    }
                return tempFolder;
                }

            }
    }

    /// <summary>
    /// Use this class from the IS Viewer to test the logging throughput.
    /// </summary>
    public class LoggingBandwidth
    {
        private System.Threading.Thread m_LoggingThread = null;
        private System.Threading.ManualResetEvent m_StopEvent = new System.Threading.ManualResetEvent(false);
        private int m_Delay = 1000; // time between log in milliseconds.
        private int m_Size = 1000; // size of log in bytes.
        private bool m_DoWriteText = false;
        private bool m_DoWriteProp = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoggingBandwidth() : base()
        {
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~LoggingBandwidth()
        {
            // Releases the wait handle when the object is finalized.
            this.m_StopEvent.Close();
        }

        /// <summary>
        /// Flag that specifies whether to write text messages (warnings).
        /// </summary>
        public bool DoWriteText
        {
            get { return this.m_DoWriteText; }
            set { this.m_DoWriteText = value; }
        }

        /// <summary>
        /// Flag that specifies whether to write properties messages (property changes).
        /// </summary>
        public bool DoWriteProp
        {
            get { return this.m_DoWriteProp; }
            set { this.m_DoWriteProp = value; }
        }

        /// <summary>
        /// Get or set the log delay interval in milliseconds.
        /// </summary>
        public int Delay
        {
            get
            {
                return m_Delay;
            }

            set
            {
                // Negative values become 0; a delay of 0 logs again without waiting.
                if (value < 0) { value = 0; }
                m_Delay = value;
            }
        }

        /// <summary>
        /// Get or set the log size of the message to log.
        /// </summary>
        public int Size
        {
            get
            {
                return m_Size;
            }

            set
            {
                if (value < 0) { value = 0; }
                m_Size = value;
            }
        }

        /// <summary>
        /// Repeat the log messages at twice the current rate.
        /// </summary>
        public void Faster()
        {
            // Halves the delay by integer division: 1000 becomes 500, and 1 becomes 0.
            if (m_Delay == 1) { m_Delay = 0; }
            else { m_Delay = m_Delay / 2; }
        }

        /// <summary>
        /// Repeat the log messages at half the current rate.
        /// </summary>
        public void Slower()
        {
            // 0 becomes 1 because doubling 0 would stay 0. At 1073741823 or more the delay stays
            // unchanged, so doubling never passes int.MaxValue, 2147483647.
            if (m_Delay == 0) { m_Delay = 1; }
            else if (m_Delay >= 1073741823) { }
            else { m_Delay = m_Delay * 2; }
        }

        /// <summary>
        /// Increase the size of the log messages by a factor of 2.
        /// </summary>
        public void More()
        {
            // Same rule as Slower, applied to the message size.
            if (m_Size == 0) { m_Size = 1; }
            else if (m_Size >= 1073741823) { }
            else { m_Size = m_Size * 2; }
        }

        /// <summary>
        /// Decrease the size of the log messages by a factor of 2.
        /// </summary>
        public void Less()
        {
            if (m_Size == 1) { m_Size = 0; }
            else { m_Size = m_Size / 2; }
        }

        /// <summary>
        /// Start logging messages.
        /// </summary>
        public void Start()
        {
            // A second Start while the thread exists does nothing.
            if (this.m_LoggingThread == null)
            {
                // Stop leaves the event set; without this reset the new thread would log once and
                // exit.
                this.m_StopEvent.Reset();
                System.Threading.ThreadStart ts = new System.Threading.ThreadStart(this.ThreadRun);
                this.m_LoggingThread = new System.Threading.Thread(ts);
                this.m_LoggingThread.SetApartmentState(System.Threading.ApartmentState.MTA);
                this.m_LoggingThread.Priority = System.Threading.ThreadPriority.Lowest;
                this.m_LoggingThread.Start();
            }
        }

        /// <summary>
        /// Stop logging messages.
        /// </summary>
        public void Stop()
        {
            if (this.m_LoggingThread != null)
            {
                // Set ends the wait in ThreadRun, and Join blocks until the current Log call
                // returns.
                this.m_StopEvent.Set();
                this.m_LoggingThread.Join();
                this.m_LoggingThread = null;
            }
        }

        /// <summary>
        /// Generate some text of the specified size.
        /// </summary>
        /// <param name="size">Size in bytes of the text to generate.</param>
        /// <returns></returns>
        private string GenerateText(int size)
        {
            // size counts characters; each 'a' is one byte in ASCII or UTF-8. A size of 0 gives an
            // empty string.
            StringBuilder sb = new StringBuilder(size);
            sb.Append('a', size);
            return sb.ToString();
        }

        private void Log()
        {
            LogSpooler2 ls = LogSpooler2.GetInstance();
            // Nothing is logged while no spooler instance exists or when both flags are false, but
            // the loop keeps running.
            if (ls != null)
            {
                if (this.m_DoWriteText)
                {
                    TextLogItem i = new TextLogItem("LoggingBandwidth", Groups.Group_Framework, DateTime.UtcNow, null, "LoggingBandwidth_Test", Severity.Information, this.GenerateText(m_Size));
                    ls.Add(i);
                }

                if (this.m_DoWriteProp)
                {
                    PropLogItem p = new PropLogItem("LoggingBandwidth", Groups.Group_Framework, DateTime.UtcNow, "Test", "old", "new", "Test");
                    ls.Add(p);
                }
            }
        }

        private void ThreadRun()
        {
            try
            {
                // Logs once before the first wait; WaitOne returns true only after Stop sets the
                // event.
                do
                {
                    this.Log();
                } while (m_StopEvent.WaitOne(m_Delay, true) == false);
            }
            catch (Exception ex)
            {
                // Any exception ends the thread after it is logged. m_LoggingThread stays set, so
                // Start does nothing until Stop is called.
                EventLogger.Log(ex, true, "Logging Bandwidth Test", Groups.Group_Framework, DateTime.UtcNow);
            }
        }
    }

}
