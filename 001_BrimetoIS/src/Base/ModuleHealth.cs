using System;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// object describing a module's current health and some additional information
	/// </summary>
	[Serializable]
	public class ModuleHealth
	{
		/// <summary>
		/// enum of states available
		/// </summary>
		public enum State
		{
			Healthy = 0,
			Infected = 1,
			Unhealthy = 2
		}

		/// <summary>
		/// The modules current health
		/// </summary>
		private ModuleHealth.State	m_CurrentState;

		/// <summary>
		/// The description is returned with the health check, should be
		/// maintained internally by the module.
		/// </summary>
		private string				m_Description;
		
		private object				m_AdditionalInfo;

		public ModuleHealth(State state, string description) : this(state, description, null)
		{}

		public ModuleHealth(State state, string description, object addInfo)
		{
			m_CurrentState = state;
			m_Description = description;
			m_AdditionalInfo = addInfo;
		}

		/// <summary>
		/// clone method makes sure any additional info is also cloned if needed
		/// (not a deep copy... in future might want to send all info instead
		/// of cloning)
		/// </summary>
		/// <returns></returns>
		public ModuleHealth Clone()
		{
			// if additional info is cloneable, clone it, otherwise if copyable by assignment
			// assign it
			object additionalInfo = null;
			if (m_AdditionalInfo != null) 
			{
				// Cloneable info gets its own copy; ints and bools are boxed again, and strings
				// are immutable so sharing one is enough.
				if (m_AdditionalInfo is ICloneable) 
				{
					additionalInfo = ((ICloneable)m_AdditionalInfo).Clone();
				}
				else if (m_AdditionalInfo is int) 
				{
					additionalInfo = (int)m_AdditionalInfo;
				}
				else if (m_AdditionalInfo is String) 
				{
					additionalInfo = (String)m_AdditionalInfo;
				}
				else if (m_AdditionalInfo is bool) 
				{
					// Any other non-null type that is not ICloneable is dropped, so the clone
					// carries null additional info for it.
					additionalInfo = (bool)m_AdditionalInfo;
				}
			}

			// State and description are value or immutable, so they are passed through unchanged.
			return new ModuleHealth(m_CurrentState, m_Description, additionalInfo);
		}	
	
		#region Properties
		public ModuleHealth.State CurrentState 
		{
			get { return m_CurrentState; }
			set { m_CurrentState = value; }
		}
		
		public string Description 
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		public object AddInfo 
		{
			get { return m_AdditionalInfo; }
			set { m_AdditionalInfo = value; }
		}

		#endregion

	}
}
