using System;
using System.Collections;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message signals a completed ephemeris download
	/// </summary>
	[Serializable()]
	public class MEphemerisDownloadComplete : MBaseMessage
	{
		private ArrayList m_FileList;
		public ArrayList FileList
		{
			get
			{
				return m_FileList;
			}
			set
			{
				m_FileList = value;
			}
		}
		/// <summary>
		/// Leaves FileList null.
		/// </summary>
		public MEphemerisDownloadComplete()
		{}

		/// <summary>
		/// Clones only the list, a shallow copy, so its elements are shared; a null list throws.
		/// </summary>
		public MEphemerisDownloadComplete(ArrayList list)
		{
			m_FileList = (ArrayList)list.Clone();
		}

		/// <summary>
		/// Calls the base copy constructor, so base message state is copied; a null
		/// FileList stays null.
		/// </summary>
		public MEphemerisDownloadComplete(MEphemerisDownloadComplete mes) : base(mes)
		{
			m_FileList = mes.FileList == null ? null : (ArrayList)mes.FileList.Clone();
		}
		public override object Clone()
		{
			return new MEphemerisDownloadComplete(this);
		}
	}
}
