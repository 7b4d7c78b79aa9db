using System;

namespace TSA.UI
{
	/// <summary>
	/// Carries the new overall state of a connection or of the whole config set.
	/// </summary>
	public class StateEventArgs : EventArgs
	{
		private OverallState m_State;

		public StateEventArgs(OverallState state)
		{
			m_State = state;
		}

		public OverallState State
		{
			get { return m_State; }
		}
	}
}
