/*
 * Holds the schedule settings of one job and persists them through an IPropertyKey: first start
 * time, regular and failure repeat intervals, a daily hour window, a weekday mask, target
 * computer, description and offset. Every setter that changes a value calls SetModified, which
 * also stamps LastModifiedTime. Setters that affect timing also raise the HaveToCheckNextRunTime
 * flag, which outside code reads through HasToCheckNextRunTime. Write and Read use the same key
 * names, and Read always raises that flag. The Change methods take untyped values, cast them and
 * go through the setters; JobRunTime is a clamped begin/end hour pair consumed by
 * ChangeJobRunTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Base
{
    #region BitArray

    /// <summary>
    /// Scheduling properties of a single job, keyed in the base class by Name, which is always
    /// type, delimiter and ident.
    /// </summary>
    [Serializable]
    public class JobProperties : PropertiesBase
    {
        #region Constants & Structures

        /// <summary>
        /// Lower and upper bounds of the daily window: zero, and exactly one day, which stands for
        /// 24:00.
        /// </summary>
        private static readonly TimeSpan MinTimeRange = TimeSpan.Zero;
        private static readonly TimeSpan MaxTimeRange = new TimeSpan(1, 0, 0, 0);   // 1 Day

        /// <summary>
        /// Serializable wrapper around System.Collections.BitArray with value equality; it stores
        /// the weekday mask and is persisted as a string of '1' and '0' characters.
        /// </summary>
        [Serializable]
        public class BitArray
        {
            /// <summary>
            /// 1.) m_InnerArray initialisieren.
            /// </summary>
            public BitArray(int length)
            {
                m_InnerArray = new System.Collections.BitArray(length);
            }

            /// <summary>
            /// 1.) m_InnerArray initialisieren.
            /// </summary>
            public BitArray(BitArray other)
            {
                // Copying the other array's values, not its inner array, keeps the new mask
                // independent, so later changes to one do not show in the other.
                bool[] theValues = other.Values;
                m_InnerArray = new System.Collections.BitArray(theValues);
            }

            /// <summary>
            /// 1.) m_InnerArray initialisieren.
            /// </summary>
            /// <param name="length">Maximale Anzahl der BitArray Items</param>
            public BitArray(int length, bool defaultValue)
            {
                m_InnerArray = new System.Collections.BitArray(length, defaultValue);
            }

            /// <summary>
            /// 1.) m_InnerArray initialisieren.
            /// </summary>
            public BitArray(bool[] values)
            {
                m_InnerArray = new System.Collections.BitArray(values);
            }

            public bool this[int i]
            {
                get { return m_InnerArray[i]; }
                set { m_InnerArray[i] = value; }
            }

            public override bool Equals(object obj)
            {
                //
                // Analyze Prerequisites...
                //
                if (obj == null)
                    return false;

                BitArray objAsBitArray = obj as BitArray;

                if (objAsBitArray == null)
                    return false;

                return (BitArraysEqual(this, objAsBitArray));
            }

            public override int GetHashCode()
            {
                // Equal arrays have the same length, so the length is a hash that matches Equals.
                return Length;
            }
            public int Length
            {
                get { return m_InnerArray.Length; }
            }

            public int Count
            {
                get { return m_InnerArray.Count; }
            }

            // get All Values given from BitArray.
            public bool[] Values
            {
                get
                {
                    // Returns a fresh copy on each call, so writing into the returned array does
                    // not change this BitArray.
                    bool[] theValues = new bool[this.Count];
                    m_InnerArray.CopyTo(theValues, 0);

                    return theValues;
                }
            }

            // static equality operator, that compares all items of the two BitArrays
            public static bool BitArraysEqual(BitArray one, BitArray two)
            {
                // The reference check also covers both being null and the same instance passed
                // twice.
                if (((one == null) && (two == null)) || ((object)one == (object)two))	// Null references equal.
                    return true;
                else
                {
                    // Arrays of different length are never equal, even when the shorter one
                    // matches the start of the longer.
                    if ((one == null || two == null) || (one.Length != two.Length))	// One null, or different lengths.
                        return false;
                    else
                    {
                        for (int i = 0; i < one.Length; ++i)
                            if (one[i] != two[i])	// Elements aren't equal.
                                return false;
                    } // for

                    return true;
                } // else
            } // BitArrayEqual()


            private System.Collections.BitArray m_InnerArray;
        }

        #endregion

        #region Properties

        private DateTime m_InitialStartTime = DateTime.Now;
        public DateTime InitialStartTime
        {
            get { return m_InitialStartTime; }
            set
            {
                // The comparison runs against the raw value, before any date adjustment below.
                if (m_InitialStartTime != value)
                {
                    // A start date in the past is moved to today with the same time of day, e.g.
                    // yesterday 08:30 becomes today 08:30; dates from today on are kept as given.
                    if (value.Date < DateTime.Today)
                        m_InitialStartTime = DateTime.Today.Add(value.TimeOfDay);
                    else
                        m_InitialStartTime = value;

                    m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        /// <summary>
        /// Stored as whole seconds; the TimeSpan property builds and splits this number.
        /// </summary>
        private int m_RepeatInterval = 3600;    // Default 1 Stunde
        public TimeSpan RepeatInterval
        {
            get { return new TimeSpan(0, 0, m_RepeatInterval); }
            set
            {
                // Fractions of a second are dropped, e.g. 1 day 2 hours gives 86400 + 7200 = 93600
                // and 90.5 seconds gives 90.
                int lngRepeatInterval = value.Seconds
                                      + value.Minutes * 60
                                      + value.Hours * 3600
                                      + value.Days * 3600 * 24;

                if (m_RepeatInterval != lngRepeatInterval)
                {
                    m_RepeatInterval = lngRepeatInterval;
                    m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        /// <summary>
        /// Interval used in place of RepeatInterval after a failed run, also kept in whole seconds
        /// with the same conversion.
        /// </summary>
        private int m_FailureRepeatInterval = 3600;    // Default 1 Stunde
        public TimeSpan FailureRepeatInterval
        {
            get { return new TimeSpan(0, 0, m_FailureRepeatInterval); }
            set
            {
                int lngRepeatInterval = value.Seconds
                                      + value.Minutes * 60
                                      + value.Hours * 3600
                                      + value.Days * 3600 * 24;

                if (m_FailureRepeatInterval != lngRepeatInterval)
                {
                    m_FailureRepeatInterval = lngRepeatInterval;
                    m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        private bool m_IsPaused = false;
        public bool IsPaused
        {
            get { return m_IsPaused; }
            set
            {
                // check new Value...
                if (m_IsPaused != value)
                {
                    m_IsPaused = value;

                    // Only pausing raises the recheck flag; resuming leaves it as it was.
                    if (value)
                        m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        /// <summary>
        /// A null value is turned into the empty string, so the field is never null through the
        /// setter.
        /// </summary>
        private string m_PcToRunOn = string.Empty; // handle empty string as "localhost"
        public string PcToRunOn
        {
            get { return m_PcToRunOn; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (m_PcToRunOn != value)
                {
                    m_PcToRunOn = value;
                    SetModified();
                }
            }
        }

        private bool m_IsDeleted = false;
        public bool IsDeleted
        {
            get { return m_IsDeleted; }
            set
            {
                // check new Value...
                if (m_IsDeleted != value)
                {
                    m_IsDeleted = value;
                    SetModified();
                }
            }
        }

        private DateTime m_LastModifiedTime = DateTime.Now;
        public DateTime LastModifiedTime
        {
            get { return m_LastModifiedTime; }
        }

        private TimeSpan m_StartRange = MinTimeRange;
        public TimeSpan StartRange
        {
            get { return m_StartRange; }
            set
            {
                // check new Value...
                if (!m_StartRange.Equals(value))
                {
                    m_StartRange = value;
                    m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        private TimeSpan m_EndRange = MaxTimeRange;
        public TimeSpan EndRange
        {
            get { return m_EndRange; }
            set
            {
                TimeSpan newEndRange = value;

                // Whole days above one day are removed, e.g. 1 day 3 hours becomes 3 hours;
                // exactly one day is kept as the end of the day.
                if(value.Ticks > MaxTimeRange.Ticks)
                {
                    newEndRange = newEndRange.Subtract(TimeSpan.FromDays(value.Days));
                }
                else
                {
                    // Zero as an end is read as the end of the day, so a window never ends at
                    // midnight of its own start.
                    if(value == TimeSpan.Zero)
                    {
                        newEndRange = MaxTimeRange;
                    }
                }

                // check new Value...
                if (!m_EndRange.Equals(newEndRange))
                {
                    m_EndRange = newEndRange;
                    m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        /// <summary>
        /// Seven bits, all set by default, so a new job may run on every day.
        /// </summary>
        private BitArray m_DaysOfWeek = new BitArray(7, true);
        public BitArray DaysOfWeek
        {
            get { return m_DaysOfWeek; }
            set
            {
                // check new Value...
                if (!m_DaysOfWeek.Equals(value))
                {
                    // The given object is stored, not copied, so later changes to it change this
                    // job's mask without SetModified.
                    m_DaysOfWeek = value;

                    // A mask with no day set pauses the job directly through the field;
                    // SetModified below still runs once.
                    if (!IsAtLeastOneDaySelected())
                        m_IsPaused = true;

                    m_HaveToCheckNextRunTime = true;

                    SetModified();
                }
            }
        }

        private bool m_HaveToCheckNextRunTime = true;
        /// <summary>
        /// Internal setter so only this assembly can clear or raise the flag; HasToCheckNextRunTime
        /// exposes it read-only.
        /// </summary>
        internal bool HaveToCheckNextRunTime
        {
            get { return m_HaveToCheckNextRunTime; }
            set { m_HaveToCheckNextRunTime = value; }
        }
        public bool HasToCheckNextRunTime
        {
            get { return HaveToCheckNextRunTime; }
        }

        private string m_JobDescription = string.Empty;
        public string JobDescription
        {
            get { return m_JobDescription; }
            set
            {
                // Null is stored as the empty string and only counts as a change when a
                // description was set before.
                if (value != null)
                {
                    if (m_JobDescription != value)
                    {
                        m_JobDescription = value;
                        SetModified();
                    }
                }
                else
                {
                    if (m_JobDescription != string.Empty)
                    {
                        m_JobDescription = string.Empty;
                        SetModified();
                    }
                }
            }
        }

        /// <summary>
        /// The base name is built from type and ident here, and the Type and Ident setters rebuild
        /// it the same way.
        /// </summary>
        public JobProperties(string type, string ident) : base(type + PropertyAdmin.KeyDelimiter+ ident)
        {
            // While Type is set, m_Ident is still null, so Name is briefly type plus delimiter;
            // setting Ident next completes it, so this order matters.
            Type = type;
            Ident = ident;
        }

        public JobProperties(string type, string ident,
                              DateTime initialStartTime,
                              int repeatInterval, string pcToRunOn)
            : this(type, ident)
        {
            // Going through the property moves a past date to today and marks the object modified.
            InitialStartTime = initialStartTime;
            // The seconds value is used for both intervals and, like the computer name, is
            // assigned without the setters' checks or null handling.
            m_RepeatInterval = repeatInterval;
            m_FailureRepeatInterval = repeatInterval;
            m_PcToRunOn = pcToRunOn;
        }

        // copied Constructor
        public JobProperties(JobProperties props) : base(props)
        {
            // Base state is copied by the base constructor, then CopyFrom copies it again together
            // with the job fields.
            CopyFrom(props);
        }

        private string m_Type;
        public string Type
        {
            get
            {
                return m_Type;
            }
            // Only code in this assembly may change the type; each change rebuilds Name from both
            // parts.
            internal set
            {
                m_Type = value;
                Name = m_Type + PropertyAdmin.KeyDelimiter + m_Ident;
            }
        }

        private string m_Ident;
        public string Ident
        {
            get
            {
                return m_Ident;
            }
            set
            {
                m_Ident = value;
                Name = m_Type + PropertyAdmin.KeyDelimiter + m_Ident;
            }
        }

        private TimeSpan m_Offset = TimeSpan.Zero;
        public TimeSpan Offset
        {
            get { return m_Offset; }
            set
            {
                if (m_Offset != value)
                {
                    m_Offset = value;
                    SetModified();
                    HaveToCheckNextRunTime = true;
                }
            }
        }

        #endregion
            
        #region Methods

        public override void SetModified()
        {
            base.SetModified();

            // Every change through a setter stamps the current local time, which CopyFrom carries
            // over and Read resets.
            m_LastModifiedTime = DateTime.Now;
        }

        public override void Write(IPropertyKey key)
        {
            // The start time is written as raw ticks so it keeps full precision.
            key.Write("Initial Start Time", m_InitialStartTime.Ticks);
            key.Write("Repeat Interval", m_RepeatInterval);
            key.Write("Failure Repeat Interval", m_FailureRepeatInterval);
            key.Write("Paused", m_IsPaused);

            // Only whole hours of the window are written, so minutes in StartRange or EndRange are
            // lost, and one day is written as 24.
            key.Write("Start Range", m_StartRange.Hours);
            key.Write("End Range", m_EndRange.Days * 24 + m_EndRange.Hours);
            key.Write("Days Of Week", BitArrayToString(m_DaysOfWeek));

            key.Write("Computer Name", m_PcToRunOn);

            key.Write("Job Description",m_JobDescription);

            // The offset is stored as the TimeSpan text form and parsed back by TimeSpan.Parse in
            // Read.
            key.Write("Offset", m_Offset.ToString());

            base.Write(key);
        }

        public override void Read(IPropertyKey key)
        {
            // The stored start time is expected back as a string of ticks; the current ticks, as
            // text, are the default.
            m_InitialStartTime = new DateTime(Int64.Parse(((string)key.Read("Initial Start Time", m_InitialStartTime.Ticks.ToString()))));
            m_RepeatInterval = (int)key.Read("Repeat Interval", m_RepeatInterval);
            m_FailureRepeatInterval = (int)key.Read("Failure Repeat Interval", m_FailureRepeatInterval);
            m_IsPaused = (bool)key.Read("Paused", m_IsPaused);

            int lngStart = (int)key.Read("Start Range", m_StartRange.Hours);
            m_StartRange = new TimeSpan(lngStart, 0, 0);

            int lngEnd = (int)key.Read("End Range", m_EndRange.Days * 24 + m_EndRange.Hours);
            // Values of 24 or more become 24 hours, which equals MaxTimeRange.
            if (lngEnd >= 24)   // fix false End times (shall never be greater than 24:00:00
            {
                lngEnd = 24;
            }
            m_EndRange = new TimeSpan(lngEnd, 0, 0);
                
            // Seven set bits are the default, matching a new job.
            m_DaysOfWeek = StringToBitArray((string)key.Read("Days Of Week", "1111111"));

            // Loaded data always needs a fresh run time check; the timestamp is set directly
            // instead of through SetModified.
            m_HaveToCheckNextRunTime = true;
            m_LastModifiedTime = DateTime.Now;

            m_PcToRunOn = (string)key.Read("Computer Name", string.Empty);
            
            m_JobDescription = (string)key.Read("Job Description", string.Empty);

            m_Offset = TimeSpan.Parse((string)key.Read("Offset", TimeSpan.Zero.ToString()));

            // Base fields are read last, after the job fields.
            base.Read(key);
        }

        public override void OnContentChanged(IProperties props)
        {
            base.OnContentChanged(props);
        }

        public override object Clone()
        {
            return new JobProperties(this);
        }

        public override void Register(IPropertiesContainer container)
        {
            base.Register(container);
        }

        public override void CopyFrom(IProperties source)
        {
            base.CopyFrom(source);

            // Only job fields are copied from another JobProperties; for any other source only the
            // base copy applies.
            if (source is JobProperties)
            {
                JobProperties srcJob = (JobProperties)source;

                // Type is set through the field and Ident through its setter, which rebuilds Name
                // from both.
                m_Type = srcJob.Type;
                Ident = srcJob.Ident;
                m_InitialStartTime = srcJob.InitialStartTime;
                // Recomputed from the TimeSpan parts, which gives back the source's stored
                // seconds.
                m_RepeatInterval = srcJob.RepeatInterval.Seconds
                                      + srcJob.RepeatInterval.Minutes * 60
                                      + srcJob.RepeatInterval.Hours * 3600
                                      + srcJob.RepeatInterval.Days * 3600 * 24;
                m_FailureRepeatInterval = srcJob.FailureRepeatInterval.Seconds
                                      + srcJob.FailureRepeatInterval.Minutes * 60
                                      + srcJob.FailureRepeatInterval.Hours * 3600
                                      + srcJob.FailureRepeatInterval.Days * 3600 * 24;
                        
                m_IsPaused = srcJob.IsPaused;
                m_StartRange = srcJob.StartRange;
                m_EndRange = srcJob.EndRange;
                // The mask is copied into a new BitArray so the two jobs do not share it.
                m_DaysOfWeek = new BitArray(srcJob.DaysOfWeek);
                m_PcToRunOn = srcJob.PcToRunOn;
                m_IsDeleted = srcJob.IsDeleted;
                m_HaveToCheckNextRunTime = srcJob.HaveToCheckNextRunTime;
                m_JobDescription = srcJob.JobDescription;
                m_Offset = srcJob.Offset;

                // Taken last so the copy keeps the source's timestamp.
                m_LastModifiedTime = srcJob.LastModifiedTime;
            }
        }

        /// <summary>
        /// Each Change method casts its argument, so a value of the wrong type throws
        /// InvalidCastException instead of returning false.
        /// </summary>
        public bool ChangeInitialStartTime(object initialStartTime)
        {
            this.InitialStartTime = (DateTime)initialStartTime;
            
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeRepeatInterval(object repeatInterval)
        {
            this.RepeatInterval = (TimeSpan)repeatInterval;
            
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeFailureRepeatInterval(object failureRepeatInterval)
        {
            this.FailureRepeatInterval = (TimeSpan)failureRepeatInterval;
            
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeIsPaused(object isPaused)
        {
            this.IsPaused = (bool)isPaused;
            
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangePcToRunOn(object pcToRunOn)
        {
            this.PcToRunOn = (string)pcToRunOn;
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeStartRange(object startRange)
        {
            this.StartRange = (TimeSpan)startRange;
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeEndRange(object endRange)
        {
            this.EndRange = (TimeSpan)endRange;
            
            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeDaysOfWeek(object daysOfWeek)
        {
            this.DaysOfWeek = (BitArray)daysOfWeek;

            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeJobDescription(object jobDescription,
                                         out string errorStringTableKey,
                                         out string propertyStringTableKey,
                                         out string[] values,
                                         ICentralController cc)
        {
            // On success both keys stay null; values is always an empty array here.
            errorStringTableKey = null;
            propertyStringTableKey = null;
            values = new string[0];

            string description = (string)jobDescription;
            // Null or empty text fails with a string table key for the error and one for the
            // property name.
            if (string.IsNullOrEmpty(description))
            {
                errorStringTableKey = "JobProp_ValidationFail_JobDescriptionNotEmpty";
                propertyStringTableKey = "JobProp_Name_JobDescription";
                return false;
            }

            foreach (JobProperties theJob in cc.GetAllJobProps())
            {
                // A job with the same Ident is skipped, so saving a job's own unchanged
                // description still passes.
                if ((theJob.JobDescription == description) && (theJob.Ident != this.Ident))
                {
                    errorStringTableKey = "JobProp_ValidationFail_JobDescriptionUnique";
                    propertyStringTableKey = "JobProp_Name_JobDescription";
                    return false;
                }
            }

            this.JobDescription = description;

            return true;
        }

        public bool ChangeJobRunTime(object runtime)
        {
            JobRunTime jobRuntime = (JobRunTime)runtime;

            // start/end time may be the default values, initial start and repeat interval may not !!
            TimeSpan theStartTime = new TimeSpan(jobRuntime.Begin, 0, 0);
            TimeSpan theEndTime;

            // central controller is able to process until to 24:00:00, not 24:59:59 althought there is no real difference
            if (jobRuntime.End >= 24)
            {
                theEndTime = MaxTimeRange;
            }
            else
            {
                theEndTime = new TimeSpan(jobRuntime.End, 0, 0);
            }

            // first set start range
            this.StartRange = theStartTime;

            // then set end range
            this.EndRange = theEndTime;

            return true;            // zur Zeit gibt es keine Plausibility checks
        }

        public bool ChangeOffset(object offset)
        {
            this.Offset = (TimeSpan)offset;

            return true;
        }

        public override bool AllMandatoryValuesSet(out string errorMessage)
        {
            // Checks the job's current window, start time and both intervals.
            if (this.RunTimeCombinationPossible(this.StartRange, this.EndRange, this.InitialStartTime, this.RepeatInterval, this.FailureRepeatInterval))
            {
                errorMessage = null;
                return true;
            }
            else
            {
                // The message text comes from the string resources of the tools group.
                errorMessage = Brimeto.IS.GlobalStringTables.AssemblyContext.GetResourceString(Brimeto.IS.Logging.Groups.Group_Tools, "JobProperties_InvalidRunTimeCombination");
                return false;
            }
        }

        public bool RunTimeCombinationPossible(TimeSpan startRange, TimeSpan endRange,
                                               DateTime initialStartTime,
                                               TimeSpan repeatInterval, TimeSpan fRepeatInterval)
        {
            // A window ending at exactly one day has Hours 0, so zero is read as hour 24.
            int endHours = endRange.Hours;
            if (endHours == 0)
                endHours = 24;

            // Only the start hour is compared, e.g. window 6 to 24: 07:15 passes, 05:59 fails;
            // both intervals must be at most one day.
            if ((initialStartTime.Hour >= startRange.Hours) && (initialStartTime.Hour < endHours) &&
                (repeatInterval <= new TimeSpan(1,0,0,0)) && (fRepeatInterval <= new TimeSpan(1, 0, 0, 0)))
                return true;
            
            return false;
        }

        public override bool Equals(object obj)
        {
            // Analyze Prerequisites...
            if (object.ReferenceEquals(this, obj))
                return true;

            JobProperties jobAsJobProperties = obj as JobProperties;

            if (jobAsJobProperties == null)
                return false;

            // Name covers type and ident; LastModifiedTime and the recheck flag are left out of
            // the comparison.
            if (!this.Name.Equals(jobAsJobProperties.Name)) return false;
            if (m_InitialStartTime != jobAsJobProperties.m_InitialStartTime) return false;
            if (m_RepeatInterval != jobAsJobProperties.m_RepeatInterval) return false;
            if (m_FailureRepeatInterval != jobAsJobProperties.m_FailureRepeatInterval) return false;
            if (m_StartRange != jobAsJobProperties.m_StartRange) return false;
            if (m_EndRange != jobAsJobProperties.m_EndRange) return false;
            if (!m_DaysOfWeek.Equals(jobAsJobProperties.m_DaysOfWeek)) return false;
            if (m_JobDescription != jobAsJobProperties.m_JobDescription) return false;
            if (m_Offset != jobAsJobProperties.m_Offset) return false;

            if (m_IsPaused != jobAsJobProperties.m_IsPaused) return false;
            if (m_PcToRunOn != jobAsJobProperties.m_PcToRunOn) return false;
            if (m_IsDeleted != jobAsJobProperties.m_IsDeleted) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();

        }

        public bool IsAtLeastOneDaySelected()
        {
            // Stops at the first set bit; an all-zero mask returns false, which the DaysOfWeek
            // setter uses to pause the job.
            for (int i = 0; i < m_DaysOfWeek.Count; ++i)
            {
                if (m_DaysOfWeek[i])
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
            
        #region Helper Functions

        private string BitArrayToString(BitArray array)
        {
            string s = string.Empty;

            // One character per bit in index order, e.g. an all-set seven-bit mask gives
            // "1111111", the default used by Read.
            for (int i = 0; i < array.Length; i++)
                if (array[i])
                    s += "1";
                else
                    s += "0";

            return s;    
        }

        private BitArray StringToBitArray(string s)
        {
            BitArray array = new BitArray(s.Length);

            int i = 0;

            // Takes one character per pass: '1' sets the bit, any other character clears it, e.g.
            // "1010000" sets bits 0 and 2.
            do
            {
                if (s.StartsWith("1"))
                    array[i++] = true;
                else
                    array[i++] = false;

                s = s.Substring(1);
            } while (s.Length > 0);

            return array;
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// A daily run window in whole hours, Begin from 0 to 23 and End from 1 to 24, used as input to
    /// ChangeJobRunTime.
    /// </summary>
    public class JobRunTime
    {
        public int Begin
        {
            get { return m_Begin;}
            set
            {
                // Out-of-range begins are clamped, e.g. -3 becomes 0 and 30 becomes 23.
                if (value < 0) m_Begin = 0;
                else
                    if (value > 23) m_Begin = 23;
                    else
                        m_Begin = value;
            }
        }
        private int m_Begin = 0;

        public int End
        {
            get { return m_End; }
            set
            {
                // Out-of-range ends are clamped to 1..24 first.
                if (value < 1) m_End = 1;
                else
                    if (value > 24) m_End = 24;
                    else
                        m_End = value;

                // An end equal to the begin is moved one hour later, e.g. 5 and 5 give 5 to 6, 23
                // and 23 give 23 to 24; this only checks Begin as it is when End is set.
                if(m_Begin == m_End)
                    ++m_End;
            }
        }
        private int m_End = 24;

        public JobRunTime(int begin, int end)
        {
            // Begin is set first so the End check above compares against the new begin.
            Begin = begin;
            End = end;
        }

        public override string ToString()
        {
            // Hours are right-aligned in two columns, e.g. " 6:00 - 18:00".
            return string.Format("{0,2}:00 - {1,2}:00", m_Begin, m_End);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            JobRunTime objAsJobRunTime = obj as JobRunTime;

            if (objAsJobRunTime == null)
                return false;

            return ((objAsJobRunTime.m_Begin == m_Begin) && (objAsJobRunTime.m_End == m_End));
        }

        public override int GetHashCode()
        {
            // Since End is at most 24, this example shows the spread: 6 and 18 give 6 * 24 + 18 =
            // 162.
            return m_Begin * 24 + m_End;
        }
    }
}
