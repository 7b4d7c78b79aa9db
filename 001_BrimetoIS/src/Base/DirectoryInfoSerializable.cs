using System;
using System.IO;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// A snapshot of a directory's DirectoryInfo that can be passed to a remote caller (see
	/// FileInfoSerializable).
	/// </summary>
	[Serializable()]
	public class DirectoryInfoSerializable
	{
		private string m_Name;
		private string m_FullName;

		public string Name { get { return m_Name; } }
		public string FullName { get { return m_FullName; } }

		public DirectoryInfoSerializable(DirectoryInfo directoryInfo)
		{
			m_Name = directoryInfo.Name;
			m_FullName = directoryInfo.FullName;
		}

		public override string ToString()
		{
			return m_FullName;
		}
	}

	/// <summary>
	/// The domains or computers of the network, as ICentralController returns them.
	/// </summary>
	[Serializable()]
	public class NetworkComputersEnum
	{
	}

	/// <summary>
	/// The shares of a computer, as ICentralController returns them.
	/// </summary>
	[Serializable()]
	public class NetworkShareCollection
	{
	}
}
