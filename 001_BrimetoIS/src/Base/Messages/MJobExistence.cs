using System;
using Brimeto.IS.Logging;
using Brimeto.IS.Base.Traits;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
    ///<summary>
    ///Indicates that a job has been created or deleted.
    ///Updated to indicate that a job has been created, deleted or modified.
    ///Reuse existing class to inform of Job Modification.
    ///</summary>
    [Serializable]
    public class MJobExistence : MBaseMessage
    {
        private bool m_Created;
        private string m_JobIdent;
        private string m_OldIdent;
        private bool m_Modified = false;

        /// <summary>
        /// Gets if job was created or deleted.  If job was created a New Job would accompany the new Job Identity
        /// otherwise the job was deleted (If job is deleted its ident could pontentially be used by a new job, 
        /// and in this case it would be advisible to check to see if its ident is being used
        /// </summary>
        public bool Created
        {
            get { return m_Created; }
        }

        /// <summary>
        /// The ident of the job. For modified events this contains the NEW job ident.
        /// </summary>
        public string JobIdent
        {
            get { return m_JobIdent; }
        }

        /// <summary>
        /// Event if Job Ident has been changed.
        /// In which case JobIdent must be checked to get a hold of the new Jobname.
        /// </summary>
        public bool Modified
        {
            get { return m_Modified; }
        }

        /// <summary>
        /// The previous ident of the job; only set for modified events
        /// </summary>
        public string OldIdent
        {
            get { return m_OldIdent; }
        }

        /// <summary>
        /// Indicates that a job has been modified
        /// </summary>
        /// <param name="newIdent">New Ident</param>
        /// <param name="oldIdent">Old Ident</param>
        public MJobExistence(string newIdent, string oldIdent)
        {
            m_Modified = true;
            m_JobIdent = newIdent;
            m_OldIdent = oldIdent;
            
        }

        /// <summary>
        /// Indicates that a job has been created or deleted
        /// </summary>
        /// <param name="created"></param>
        /// <param name="ident"></param>
        public MJobExistence(bool created, string ident)
        {
            m_Created = created;
            m_JobIdent = ident;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="src">Source Message from which the contents will be copied</param>
        public MJobExistence(MJobExistence src)
            : base(src)
        {
            // Strings are shared rather than copied. They are immutable, so the copy is still
            // independent.
            m_Created = src.Created;
            m_JobIdent = src.JobIdent;
            m_Modified = src.Modified;
            m_OldIdent = src.OldIdent;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MJobExistence MJobEx = new MJobExistence(this);
            return MJobEx;
        }

        #endregion
    }
}
