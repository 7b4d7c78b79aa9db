namespace Brimeto.IS.Base
{
    using System;
    using System.Threading;
    using System.Collections.Generic;

    /// <summary>
    /// Simple <see cref="StateMachine"/> that can be used to manage the state of a worker
    /// thread and external interac- tions. 
    /// </summary>
    public class StateMachine : IDisposable
    {
        #region Fields private

        // Some state machine commands
        public const int DISPOSED = -1;

        // All possible states
        private List<ushort> m_States;

        // All possible transitions (tupel of two states, the current one and
        // the one requested)
        private List<Transition> m_Transitions;

        // The object to lock for synchronization purposes
        private object m_Lock = new Object();

        // The current state of the statemachine.
        private int m_CurrentState;

        // Event that can be used by another thread to wait on state change
        private AutoResetEvent m_StateChange;

        // Flag, whether the state machine is disposed
        private bool m_IsDisposed;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="StateMachine"/> instance with
        /// its states and allowed transitions.
        /// </summary>
        /// <param name="initialState">
        /// Initial state of the FSM
        /// </param>
        /// <param name="states">
        /// Complete collection of states.
        /// </param>
        /// <param name="transitions">
        /// Collection of all transitions, that this statemachine may pass.
        /// </param>
        public StateMachine(ushort initialState, ushort[] states, Transition[] transitions)
        {
            // Created signaled, so the first wait returns at once even before any state change.
            this.m_StateChange = new AutoResetEvent(true);

            // Copy states
            this.m_States = new List<ushort>();
            // The states list is copied but never consulted; only the transition list decides
            // which changes are allowed.
            for (int i = 0; i < states.Length; i++)
                this.m_States.Add(states[i]);

            // Copy transitions
            this.m_Transitions = new List<Transition>();
            for (int i = 0; i < transitions.Length; i++)
                this.m_Transitions.Add(transitions[i]);

            // The initial state is not checked against the states or transitions.
            this.m_CurrentState = initialState;
        }

        #endregion

        #region Properties public
        /// <summary>
        /// Returns, the current state.
        /// </summary>
        public int CurrentState
        {
            get { return this.m_CurrentState; }
        }

        /// <summary>
        /// Returns a <see cref="WaitHandle"/> to wait for state changes of the
        /// state machine.
        /// </summary>
        public WaitHandle StateChange
        {
            get { return this.m_StateChange; }
        }

        /// <summary>
        /// A value type, so the default equality compares From and To field by field, which lets
        /// Contains find a transition built anew.
        /// </summary>
        public struct Transition
        {
            public ushort From;
            public ushort To;

            public Transition(ushort from, ushort to)
            {
                this.From = from;
                this.To = to;
            }
        }
        #endregion

        #region Body

        /// <summary>
        /// Sets a new state. The data will only be copied, when the
        /// state machine allows the transition from its current state
        /// and the requested one.
        /// </summary>
        /// <param name="newState">
        /// Next state.
        /// </param>
        /// <param name="signal">
        /// Whether to signal a state change
        /// </param>
        /// <returns>
        /// The new state or the former one, if 
        /// transition is not supported.
        /// </returns>
        public int SetState(ushort newState, bool signal)
        {
            // After dispose the current state is DISPOSED, and a cast of -1 to ushort would not
            // match a configured state anyway.
            lock (m_Lock)
            {
                // Don't change state, if disposed
                if (this.m_IsDisposed)
                    return DISPOSED;

                // First check, if transition is allowed.
                if (m_Transitions.Contains(new Transition((ushort)this.m_CurrentState, newState)))
                {
                    // A transition from a state to itself is taken only if it is listed, and it
                    // then signals and raises the event like any other.
                    this.m_CurrentState = newState;
                    // The wait handle is set only on request, while the StateChanged event is
                    // raised on every accepted change.
                    if (signal)
                        m_StateChange.Set();

                    // Notify any observers (especially in-process)
                    if (null != StateChanged)
                        StateChanged(this, new StateMachineEventArgs(newState));

                    return newState;
                }
            }
            // Read outside the lock, so a concurrent change can be returned instead of the state
            // seen by the rejected check.
            return m_CurrentState;
        }

        /// <summary>
        /// Indicates a change of the state.
        /// </summary>
        public event EventHandler<StateMachineEventArgs> StateChanged;

        /// <summary>
        /// Disposes this <see cref="StateMachine"/>, signals
        /// waiting threads and closes the state change handle.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                // Don't dispose twice
                if (this.m_IsDisposed)
                    return;

                // Sets DISPOSED before signaling so a thread woken by the handle reads the
                // disposed state.
                this.m_CurrentState = DISPOSED;
                this.m_IsDisposed = true;
                this.m_StateChange.Set();

                // Close all handles
                this.m_StateChange.Close();
            }
        }

        #endregion
    }

    /// <summary>
    /// Event arguments class for events that get raised
    /// from a <see cref="StateMachine"/> object. They 
    /// contain the new state.
    /// </summary>
    public class StateMachineEventArgs : EventArgs
    {
        #region Fields public
        public int NewState;
        #endregion

        #region Constructor

        /// <summary>
        /// Public constructor that builds a StateMachineEventArgs instance 
        /// by setting the member field using the parameter passed in.
        /// </summary>
        /// <param name="newState">The new <see cref="StateMachine"/> state.</param>
        public StateMachineEventArgs(int newState)
        {
            this.NewState = newState;
        }

        #endregion
    }
}
