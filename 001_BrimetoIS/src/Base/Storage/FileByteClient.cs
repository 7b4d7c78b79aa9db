using System;
using System.IO;
using System.Security;
using Brimeto.IS.Logging;
using System.Globalization;

namespace Brimeto.IS.Base.Storage
{
	/// <summary>
	/// Raw_Storage_Module.
	/// </summary>
	public class FileByteClient : ByteServerClient,IFileWriter,IDisposable
	{
		#region Private Variables
        private string m_FilePathAndName = string.Empty;               // Path and filename for the recorded data
        private string m_TimeTagFileName = string.Empty;               // Path and filename 
        private string m_DestinationFolder = string.Empty;             // Path to the recording folder
        private string m_CurrentFileName = string.Empty;               // Current Filename where the date are written
        /// <summary>
        /// Written into the Version line of each .tmt header using the invariant culture.
        /// </summary>
        private readonly double m_VersionNumber  = 0.02;               // Version of the protocol for *.tmt -files
		private FileStream m_OrgFile;                           // file writing stream
		private StreamWriter m_TimeTagFile;                            // Text Writing stream
		private string m_ModuleIdent;                                  // Identification as starting string of each file
		private string m_DataInterface;                                // DataSource (logging port) of the data			        
		private bool m_CurrentFileAccessible = true;                   // The file is used, or accesible
		private bool m_ExceptionLogged;                                // Last file can not be accessed, tell this only once
		private ITimeServer m_TimeReference;                           // The time reference is used for naming the real data files
	    public string DestinationFolder
	    {
	        get { return m_DestinationFolder; }
	    }
	    public string CurrentFileName
	    {
	        get { return m_CurrentFileName; }
	    }
        public string CurrentFilePathAndName
        {
            get { return m_FilePathAndName; }
        }
		public bool CurrentFileAccessible
		{
			get { return m_CurrentFileAccessible; }
		}
		#endregion

        #region Constants
        /// <summary>
        /// Placeholder name used while no file name has been set. SendOn and SetPathAndFileName
        /// both treat this name as "do not record".
        /// </summary>
        public const string DefaultStorage = "startData.org";            // Temporal default storage, must be deleted of used
        private const string DefaultStorageTmt = "startData.tmt";        // Temporal time tag storage must be deleted if used

        // Constants for the time tag file (tmt extention)
        public const string HEADER_START = "Header";
        public const string VERSION = "Version";
        public const string DATA_FILE = "DataFile";
        public const string MODULE_IDENT = "ModuleIdentifier";
        public const string DATA_SOURCE = "Interface";
        public const string TIME_SYSTEM = "TimeSystem";
        public const string GPS = "GPS";
        public const string COLUMN_DESCR = "Column description: GPSTime[sec];FileOffset[bytes from start];Length[bytes]";
        public const string DATA_START = "Data";
        public const string COMMENT_ID = "#";
        public const string TAG_SEPARAT = "=";
        #endregion

		#region Constructor, Destructor and Stop
		/// 
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="moduleIdent">Module identification</param>
		/// <param name="dataInterface">Interface string</param>
		/// <param name="timeRef">GPS time reference (Time manager) </param>
		public FileByteClient(string moduleIdent, string dataInterface, ITimeServer timeRef)
		{		
		    m_ModuleIdent = moduleIdent;
			m_DataInterface = dataInterface;
			m_TimeReference = timeRef;
			// Creates empty placeholder files named after the module ident in the working
			// directory, so that they exist; SetPathAndFileName deletes them once a real name is
			// set.
			m_TimeTagFile = new StreamWriter(m_ModuleIdent + DefaultStorageTmt);
			m_TimeTagFile.Close();
			m_OrgFile = new FileStream(m_ModuleIdent + DefaultStorage, FileMode.Create);
			m_OrgFile.Close();
		}

		public void Dispose()
		{
			if( m_OrgFile!= null)
				m_OrgFile.Close(); 
			if(m_TimeTagFile!= null)
                m_TimeTagFile.Close();
		}
		public void Stop()
		{
			if( m_OrgFile!= null)
				m_OrgFile.Close(); 
			if(m_TimeTagFile!= null)
				m_TimeTagFile.Close();
		}
		#endregion

	    /// <summary>
	    /// Each call opens the data file in append mode, writes, and closes it again, so other
	    /// programs can read it between calls. It then appends one "time;offset;length" line to the
	    /// .tmt index.
	    /// </summary>
	    public override void SendOn(byte[] buffer)
		{
			// If there is no data path nor file name, do nothing
			if( (m_FilePathAndName.Equals(string.Empty)) || (Path.GetFileName(m_FilePathAndName).Equals(DefaultStorage)) ) return;

			// Get the time and offset
			long offset = 0;
			// GPS time rounded to milliseconds and formatted with the invariant culture, so the
			// decimal separator is always '.', e.g. 123456.789.
			decimal time = Math.Round(m_TimeReference.GetTime(),3);
			string timeString = time.ToString(NumberFormatInfo.InvariantInfo);

			Exception except = null;                                 // Saving the exception, that really occured
			try
			{
				// Reassigns the field, so the stream opened here is the one that Stop and Dispose
				// later close.
				this.m_OrgFile = new FileStream(this.m_FilePathAndName, FileMode.Append, FileAccess.Write);
				// Get the current position (offset from file  begining)
				offset = m_OrgFile.Seek(0, SeekOrigin.Current);			 			
				// Save the bytes to the Stream
				m_OrgFile.Write(buffer,0,buffer.Length);
				// Close the file, in order to be accesible for higher level programms
				m_OrgFile.Close();
				// Open the Dictionary File
				if (!File.Exists(m_TimeTagFileName))
				{
					// The header is written only when the index file does not yet exist, so a file
					// keeps its first header when recording resumes.
					m_TimeTagFile = File.AppendText(m_TimeTagFileName);
					// Must be InvariantInformation, because non English decimal symbole will create wrong time
					string[] todisplay = new string[]{
													COMMENT_ID+HEADER_START
													,VERSION+TAG_SEPARAT+m_VersionNumber.ToString(NumberFormatInfo.InvariantInfo)
													,DATA_FILE+TAG_SEPARAT + m_CurrentFileName
													,MODULE_IDENT+TAG_SEPARAT + m_ModuleIdent
													,DATA_SOURCE+TAG_SEPARAT + m_DataInterface
													,TIME_SYSTEM+TAG_SEPARAT + GPS
													,COMMENT_ID+COLUMN_DESCR
													,COMMENT_ID+DATA_START	   };
					foreach(string s in todisplay)
						this.m_TimeTagFile.WriteLine(s);
					m_TimeTagFile.Close();
				}
				// Append text to an existing file
				m_TimeTagFile = File.AppendText(m_TimeTagFileName);
				// The offset is the file length before this write, so offset plus length gives the
				// next record's offset, e.g. 0;100 followed by 100;50.
				m_TimeTagFile.WriteLine("{0};{1};{2}",                              
					timeString, offset, buffer.Length);
				m_TimeTagFile.Close();
			    m_CurrentFileAccessible = true;
			}
			catch( UnauthorizedAccessException e) { m_CurrentFileAccessible = false; except = e; }
			catch( SecurityException e) { m_CurrentFileAccessible = false; except = e; }
			catch( ArgumentOutOfRangeException e) { m_CurrentFileAccessible = false; except = e; }
			catch( ArgumentNullException e) { m_CurrentFileAccessible = false; except = e; }
			catch( ArgumentException e) { m_CurrentFileAccessible = false; except = e; }
			catch( DirectoryNotFoundException e) { m_CurrentFileAccessible = false; except = e; }
			catch( PathTooLongException e) { m_CurrentFileAccessible = false; except = e; }
			catch( IOException e) { m_CurrentFileAccessible = false; except = e; }
			catch( NotSupportedException e) {m_CurrentFileAccessible = false; except = e; }
			// Logs only the first failure in a run of failures; one successful write re-arms the
			// log.
			if ( (except != null) && (m_ExceptionLogged==false))
			{
				EventLogger.Log(new string[2] { except.Message , m_FilePathAndName }, Severity.Warning, 
					"Raw Storage Module", Groups.Group_Storage, "Raw_Storage_Module_AccessFileException", DateTime.UtcNow);
				m_ExceptionLogged = true;
			}
			if (except == null) m_ExceptionLogged = false;
		}
	
		/// <summary>
		/// Set the file path and the file name, created from GPNAV time
		/// </summary>
		/// <param name="path">path to new file</param>
		/// <param name="fileName">file name</param>
		public void SetPathAndFileName(string path, string fileName)		
		{
			// If there is no time lock, do not save the data
			if( fileName.Equals(DefaultStorage) ) return;
			// Delete temporal data file, if exists (should not)
			if(File.Exists(m_ModuleIdent + DefaultStorage))
				File.Delete(m_ModuleIdent + DefaultStorage);
			// Delete temporal time tags file, if exists (should not)
			if(File.Exists(m_ModuleIdent + DefaultStorageTmt))
				File.Delete(m_ModuleIdent + DefaultStorageTmt);
            this.m_CurrentFileName = fileName;
            this.m_DestinationFolder = path;
            // Plain concatenation with no separator added, so path must already end with a
            // directory separator.
            this.m_FilePathAndName = path + fileName;
            // Assumes the name ends in a three-letter extension: "x.org" becomes "x.tmt". A name
            // shorter than three characters throws.
            string timeTagname = fileName.Remove(fileName.Length - 3, 3); // Remove "org"
            timeTagname += "tmt";                       // Add "tmt"
            m_TimeTagFileName = path + timeTagname;
		}		

		private double GetUnixSeconds()
		{
			TimeSpan ts = DateTime.UtcNow - new DateTime(1970,1,1,0,0,0);
			return ts.TotalMilliseconds / 1000;
		}
	}

    /// <summary>
    /// Class definition for time tag items. Used for 
    /// checking which tags have been used for transmitting the files.
    /// </summary>
    public class TimeTagItem
    {
        #region Private Variables
        /// <summary>
        /// The fields keep the values of one .tmt data line: time, byte offset and length.
        /// </summary>
        private decimal m_TimeStamp;
        private long m_FileOffset;
        private int m_NumberOfBytes;
        private bool m_HasBeenSent;
        #endregion
        #region Public Members
        public decimal TimeStamp { get { return m_TimeStamp; } }
        public long FileOffset { get { return m_FileOffset; } }
        public int NumberOfBytes { get { return m_NumberOfBytes; } }
        /// <summary>
        /// Only field that can change after construction; it starts as false.
        /// </summary>
        public bool HasBeenSent { get { return m_HasBeenSent; } set { m_HasBeenSent = value; } }
        #endregion
        #region Constructor
        public TimeTagItem(decimal timeStamp, long offset, int bytes)
        {
            m_TimeStamp = timeStamp;
            m_FileOffset = offset;
            m_NumberOfBytes = bytes;
            m_HasBeenSent = false;
        }
        #endregion
    }
}
