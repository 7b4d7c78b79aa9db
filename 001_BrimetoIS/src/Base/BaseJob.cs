using System;
using Brimeto.IS.Base;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base {
	/// <summary>
	/// The base class for all Job Classes
	/// </summary>
	[Serializable] public abstract class BaseJob : ICloneable {
		/// <summary>
		/// Defines the information of a job.
		/// </summary>
		public JobProperties Props {
			get {
				return m_Props;
			}
			set {
				m_Props = value;
			}
		}

		/// <summary>
		/// <b>ONLY valid in a central controller context!</b><br/>
		/// The time, when this job will be run next time.
		/// </summary>
		public System.DateTime NextRunTime {
			get {
				return m_NextRunTime;
			}
		}
		
		/// <summary>
		/// Defines if the job is in the process of being run.
		/// </summary>
		public bool IsRunning {
			get {
				return m_IsRunning;
			}
		}

		/// <summary>
		/// Defines if the job has been aborted
		/// </summary>
		protected bool IsAborted {
			get {
				return m_IsAborted;
			}
		}
		/// <summary>
		/// Returns the central controller that is running this job.
		/// <br/><b>Only valid after job has been added to a controller.</b>
		/// </summary>
		protected ICentralController MyCentralController {
			get {
				return m_MyCentralController;
			}
		}
		/// <summary>
		/// Sets the callback function that will be called on every job after it was run 
		/// (can just be used in a central controller).
		/// </summary>
		public PostRunJobHandler PostRunJobCallback {
			set {
				m_PostRunJobCallback = value;
			}
		}

		/// <summary>
		/// An internal crafted copy constructor for cloning only
		/// </summary>
		/// <param name="job"></param>
		protected BaseJob(BaseJob job) {
			// Used only for cloning. Run state, callback and controller are not copied, so a clone
			// starts idle with no error, no callback and no controller.
			m_NextRunTime = job.m_NextRunTime;
			m_Props = (JobProperties) job.Props.Clone();
		}

		/// <summary>
		/// Initializes a new instance of the BaseJob class with the given properties.
		/// </summary>
		protected BaseJob(JobProperties props) {
			m_Props = props;
			// Overwrites Type with the runtime class name, whatever the caller put there.
			m_Props.Type = this.GetType().Name;
			if (!m_Props.IsPaused) {
				// A paused job keeps the default next run time, DateTime.MinValue, until
				// CalculateFirstPossibleRunTime is called.
				this.CalculateFirstPossibleRunTime();
			}
		}

		/// <summary>
		/// Method that will be called by the scheduler to do the actual job
		/// </summary>
		public abstract void Run();

		/// <summary>
		/// Real copy-constructor to copy all members of the job
		/// </summary>
		/// <returns></returns>
		public abstract object Clone();
		
		/// <summary>
		/// Signals this job that it should abort
		/// </summary>
		public void Abort()
		{
			m_IsAborted = true;
		}

		/// <summary>
		/// This function checks if the job did a error on the last run
		/// </summary>
		/// <returns>Returns true, if the job did end with some error, otherwise false is returned.</returns>
		public bool HadAnError() {
			return (null != m_RunErrorException);
		}

		/// <summary>
		/// Returns the stored run-error-exception.
		/// <br/>It might be possible, that no exception was thrown during run (<see cref="HadAnError"/>),
		/// thus <b>null</b> might be returned.
		/// </summary>
		public Exception GetErrorException {
			get {
				return m_RunErrorException;
			}
		}

		/// <summary>
		/// This function calculates the next time this job has to be run based 
		/// on the most recent run time supplied.
		/// </summary>
		public System.DateTime CalculateNextRunTime(System.DateTime dateTime) {
			//at least one week day has to be set, otherwise the job is paused
			if (!m_Props.IsAtLeastOneDaySelected()) {
				// With no weekday selected the job is paused and MaxValue is returned, so it never
				// comes due.
				m_Props.IsPaused = true;
				return DateTime.MaxValue;
			}

			//if RepeatInterval is 0 (means automatic rerun), then the job is also paused
			if (m_Props.RepeatInterval == new TimeSpan(0)) {
				m_Props.IsPaused = true;
				this.m_Props.HaveToCheckNextRunTime = true;
				return DateTime.MaxValue;
			}
		
			TimeSpan nextTimeOffset = m_Props.RepeatInterval;
			// After a failed run the failure interval is used instead of the normal one; a zero
			// failure interval keeps the normal one.
			if (HadAnError() && m_Props.FailureRepeatInterval > TimeSpan.Zero) {
				nextTimeOffset = m_Props.FailureRepeatInterval;
			}

			// Intervals are whole seconds, so once past now and the initial start, the steps come
			// back to the same times of the week within one step per second of a week.
			int stepsLeft = 7 * 24 * 3600;
			//find the next allowed runtime
			do {
				// Steps by the interval until a time passes IsRunTimeValid. For example, with a
				// 1 h interval and a 08:00 to 10:00 range it moves 10:00 to 11:00 and onward, one
				// hour at a time, until it reaches 08:00 on an allowed day. If no step can ever
				// land in the allowed days and time range, the job is paused like one with no day.
				dateTime += nextTimeOffset;// this works, because the order of summation is not important
				if (dateTime > System.DateTime.Now && dateTime >= m_Props.InitialStartTime && --stepsLeft < 0) {
					m_Props.IsPaused = true;
					return DateTime.MaxValue;
				}
			} while (!IsRunTimeValid(dateTime));

			return dateTime;
		}

		/// <summary>
		/// Calculates the next time that this job has to be run and stores it internally.
		/// </summary>
		public void CalculateNextRunTime() {
			// Continues from the previous planned time rather than from now, so planned run times
			// stay on the original grid.
			m_NextRunTime = CalculateNextRunTime(m_NextRunTime);
			m_Props.HaveToCheckNextRunTime = false;
		}//end: CalculateNextRunTime

		/// <summary>
		/// This function determines the first possible run time, that this job might take.
		/// </summary>
		public void CalculateFirstPossibleRunTime() {
			// The initial start time is used as is only if it is not already past and fits the day
			// and time rules.
			if (IsRunTimeValid(m_Props.InitialStartTime))
				m_NextRunTime = m_Props.InitialStartTime;
			else
				m_NextRunTime = CalculateNextRunTime(m_Props.InitialStartTime);
			m_Props.HaveToCheckNextRunTime = false;
		}//end: CalculateFirstPossibleRunTime

		/// <summary>
		/// This function checks if the specified date/time is a valid runtime for this job.
		/// </summary>
		public bool IsRunTimeValid(System.DateTime nextRunTime) {
			//check date
			if (nextRunTime < System.DateTime.Now || nextRunTime < m_Props.InitialStartTime)
				return false;

			//check week day
			int index = (int) nextRunTime.DayOfWeek;
			//change index to match array since in the array the weekdays are in the order 
			//Monday - Friday - Saturday - Sunday, and not/like in .NET Sunday - Monday - Saturday
			index = (index + 6) % 7;

			if (!m_Props.DaysOfWeek[index])
				return false;

			//check time
			if (nextRunTime.TimeOfDay < m_Props.StartRange || nextRunTime.TimeOfDay > m_Props.EndRange)
				return false;

			return true;
		}//end: IsRunTimeValid

		/// <summary>
		/// This function sets which CC will be running this job. It automatically is the CC that put the
		/// job into execution.
		/// </summary>
		/// <param name="ccRunningThisJob"></param>
		public void SetCentralController(ICentralController ccRunningThisJob) {
			m_MyCentralController = ccRunningThisJob;
		}//end: SetCentralController

		/// <summary>
		/// This property returns a string representation of all the weekdays 
		/// that are selected for this job
		/// </summary>
		public string GetDaysOfWeekString {
			get {
				System.Text.StringBuilder days = new System.Text.StringBuilder();
				// DaysOfWeek holds Monday at index 0, as IsRunTimeValid reads it.
				if (m_Props.DaysOfWeek[0]) days.Append("Monday  ");
				if (m_Props.DaysOfWeek[1]) days.Append("Tuesday  ");
				if (m_Props.DaysOfWeek[2]) days.Append("Wednesday  ");
				if (m_Props.DaysOfWeek[3]) days.Append("Thursday  ");
				if (m_Props.DaysOfWeek[4]) days.Append("Friday  ");
				if (m_Props.DaysOfWeek[5]) days.Append("Saturday  ");
				if (m_Props.DaysOfWeek[6]) days.Append("Sunday");
				return days.ToString();
			}
		}

		/// <summary>
		/// Provides a (verbose) string representation of the job and all its properties.
		/// </summary>
		public override string ToString() {
			return "Job '" + m_Props.Name + "' properties" +
				(m_Props.IsDeleted ? " [already DELETED]" : "") +
				":\n" +
				"Job type                  : " + m_Props.Type + "\n" +
				"Job ident                 : " + m_Props.Ident + "\n" +
				"Initial start time        : " + m_Props.InitialStartTime + " (" + m_Props.InitialStartTime.DayOfWeek + ")\n" +
				"Repeat interval           : " + m_Props.RepeatInterval + " seconds\n" +
				"Repeat interval on failure: " + m_Props.FailureRepeatInterval + " seconds\n" +
				"Start range               : " + m_Props.StartRange + "\n" +
				"End range                 : " + m_Props.EndRange + "\n" +
				"Days of week              : " + GetDaysOfWeekString + "\n" +
				"PC to run on              : " + m_Props.PcToRunOn + "\n" +
				"Next run time             : " + m_NextRunTime + " (" + m_NextRunTime.DayOfWeek + ")" + (m_Props.HaveToCheckNextRunTime ? " [may be invalid!]\n" : "\n") +
				"Last modified             : " + m_Props.LastModifiedTime + "\n" +
				"Currently running         : " + m_IsRunning + "\n" +
				"Paused                    : " + m_Props.IsPaused + "\n" +
				"Deleted                   : " + m_Props.IsDeleted + "\n";
		}//end: ToString

		/// <summary>
		/// Run the job
		/// </summary>
		public void PreRun() {
			// Abort and error state are reset before each run, so HadAnError describes only the
			// latest run.
			m_IsRunning = true;
			m_IsAborted = false;
			m_RunErrorException = null;
			try {
				Run();
			} catch (System.Threading.ThreadAbortException) { //thrown when job is aborted, do nothing
			} catch (System.Exception ex) {
				m_RunErrorException = ex;
			} finally {
				// PostRun runs whatever the outcome, so the next run time, the callback and
				// IsRunning are always updated.
				PostRun();
			}
		}

		/// <summary>
		/// This gets called after a job has finished running
		/// </summary>
		private void PostRun() {
			if (!m_Props.IsPaused) {
				// Recalculated before the callback, so the callback sees the new NextRunTime while
				// IsRunning is still true.
				CalculateNextRunTime();
			}
			if (m_PostRunJobCallback != null) {
				m_PostRunJobCallback(this);
			}
			m_IsRunning = false;
		}

		public delegate void PostRunJobHandler(BaseJob job);

		public override bool Equals(object obj)
		{
            if (obj == null)
                return false;

            if (this == obj)
                return true;

            BaseJob baseJob = obj as BaseJob;
            if (baseJob == null)
                return false;

			// Two jobs are equal when their properties are equal; GetHashCode also uses only the
			// properties.
			return this.Props.Equals(baseJob.Props);
		}

		/// <summary>
		/// Returns a hash code based on the job properties.
		/// </summary>
		public override int GetHashCode() {
			return this.Props.GetHashCode();
		}

		/// <summary>
		/// True if the job is currently being run. Only settable by the JC and TIC.
		/// </summary>
		private bool m_IsRunning = false;
		/// <summary>
		/// True if the job has been aborted.
		/// </summary>
		private bool m_IsAborted = false;
		/// <summary>
		/// Exception which occurred while running job.  Not set until job has exited execution.
		/// </summary>
		private Exception m_RunErrorException = null;
		/// <summary>
		/// The time, when this job will be run next time.
		/// </summary>
		private System.DateTime m_NextRunTime;
		/// <summary>
		/// Attributes of the job.
		/// </summary>
		private JobProperties m_Props;
		/// <summary>
		/// Callback function, that is called after the end of each run.
		/// </summary>
		[NonSerialized] private PostRunJobHandler m_PostRunJobCallback;
		/// <summary>
		/// Reference to the CC, that is running this job, or null if the job is not being run.
		/// </summary>
		private ICentralController m_MyCentralController;

	}//end: class

}//end: namespace
