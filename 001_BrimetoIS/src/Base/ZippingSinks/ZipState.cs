/*
 * Records whether a host should get compressed traffic. The flag counts only within five minutes
 * of construction or the last Set, after which ZipNow returns false.
 */
using System;


namespace Brimeto.IS.Base.ZippingSinks
{
	class ZipState
	{
		private static TimeSpan m_EntryLifeTime = new TimeSpan(0, 0, 5, 0, 0);

		private bool m_DoZip = false;
		private DateTime m_Stamp = DateTime.MinValue;

		public ZipState(bool doZip)
		{
			m_DoZip = doZip;
			m_Stamp = DateTime.Now;
		}

		public void Set(bool doZip)
		{
			m_DoZip = doZip;
			m_Stamp = DateTime.Now;
		}

		public bool ZipNow { get { return ( DateTime.Now - m_Stamp < m_EntryLifeTime && m_DoZip ); } }
	}
}
