/*
 * Event data for a running-state change, holding the new and old states and an optional restart
 * time, marked serializable.
 */
using System;

namespace Brimeto.IS.Watchdog
{
    #region Running eventargs class

    [Serializable]
    public class RunningEventArgs : EventArgs
    {
        private RunningState m_NewState;
        private RunningState m_OldState;
        
        private Nullable<DateTime> m_RestartUtc;

        #region Constructors

        public RunningEventArgs(RunningState newState, RunningState oldState)
        {
            m_NewState = newState;
            m_OldState = oldState;
        }

        /// <summary>
        /// The single-state form sets OldState to Unknown; for example, new
        /// RunningEventArgs(RunningState.Running) gives NewState Running and OldState Unknown.
        /// </summary>
        public RunningEventArgs(RunningState newState)
            : this(newState, RunningState.Unknown)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the only settable member, so it stays null unless a caller assigns it after
        /// construction.
        /// </summary>
        public Nullable<DateTime> RestartUtc
        {
            get { return m_RestartUtc; }
            set { m_RestartUtc = value; }
        }

        public RunningState NewState
        {
            get { return m_NewState; }
        }

        public RunningState OldState
        {
            get { return m_OldState; }
        }

        #endregion
    }   //  RunningEventArgs class

    #endregion
}   //  Brimeto.IS.Watchdog namespace
