using System;
using System.Net;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Plain serializeable clone of a System.Net.IPHostEntry
	/// </summary>
	[Serializable]
	public class IPHostEntry
	{
		/// <summary>
		/// Gets or sets the list of IP addresses for a host.
		/// </summary>
		public IPAddress[] AddressList
		{
			get { return m_AddressList; }
			set { m_AddressList = value; }
		}
		
		/// <summary>
		/// Gets or sets the alternative or alias names for a host.
		/// </summary>
		public string[] Aliases
		{
			get { return m_Aliases; }
			set { m_Aliases = value; }
		}
		
		/// <summary>
		/// Gets or sets the DNS name for a host.
		/// </summary>
		public string HostName
		{
			get { return m_HostName; }
			set { m_HostName = value; }
		}

		/// <summary>
		/// Defaults are empty rather than null, so a default-constructed entry is safe to
		/// enumerate.
		/// </summary>
		private IPAddress[] m_AddressList = new IPAddress[]{};
		private string[] m_Aliases = new string[]{};
		private string m_HostName = string.Empty;

		public IPHostEntry() {}

		/// <summary>
		/// Copies a framework host entry into this serializable form; the arrays are shared, not
		/// copied.
		/// </summary>
		public IPHostEntry(System.Net.IPHostEntry entry)
		{
			this.AddressList	= entry.AddressList;
			this.Aliases		= entry.Aliases;
			this.HostName		= entry.HostName;
		}
	}
}
