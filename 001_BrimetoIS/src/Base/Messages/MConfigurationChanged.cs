/*
 * Message announcing that the active configuration changed, carrying only the new configuration's
 * name. Its copy constructor hands the source to the base copy constructor and copies the name,
 * and Clone builds a new instance through it.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MConfigurationChanged.
	/// </summary>
	[Serializable()]
	public class MConfigurationChanged : MBaseMessage
	{
		#region Members
		private  string m_NewConfigName;

		public  string NewConfigName
		{
			get
			{
				return m_NewConfigName;
			}
		}
		#endregion Members

		#region Constructor
		public MConfigurationChanged(string newConfigName)
		{
			m_NewConfigName = newConfigName;
		}	

		public MConfigurationChanged(MConfigurationChanged configChangedMsg) :
			base(configChangedMsg)
		{
			m_NewConfigName = configChangedMsg.NewConfigName;
		}
		#endregion Constructor


		#region ICloneable Members

		public override object Clone()
		{
			MConfigurationChanged theClone = new MConfigurationChanged(this);
			return theClone;
		}

		#endregion
	} // end of class
}
