using System;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This class encapsulates the download of a file.
	/// </summary>
	[Serializable]
	public class MRemoteDownloadBlock : MBaseMessage
	{
		/// <summary>
		/// Download data. A block of a file.
		/// </summary>
		private readonly ICloneable m_DownloadData;


		/// <summary>
		/// Specifies if this is the last message that should be
		/// received.<br/>
		/// If this flag is true, there should be no more data
		/// messages coming in for the request. If this flag is false, the
		/// subscriber should except more messages to be sent.
		/// </summary>
		private readonly bool m_EndOfRequest;
		/// <summary>
		/// Error code of last block of msg
		/// </summary>
		private readonly SIYErrorCode m_ErrorCode;

		/// <summary>
		/// Gets the download data.
		/// </summary>
		/// <value>The download data.</value>
		public ICloneable DownloadData
		{ get { return this.m_DownloadData; } }

		/// <summary>
		/// Gets the error code of last block of msg.
		/// </summary>
		/// <value>The error code.</value>
		public SIYErrorCode ErrorCode
		{ get { return m_ErrorCode; } }
		
		/// <summary>
		/// Gets a value indicating whether [end of request].
		/// </summary>
		/// <value><c>true</c> if [end of request]; otherwise, <c>false</c>.</value>
		public bool EndOfRequest
		{ get { return this.m_EndOfRequest; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="MRemoteDownloadBlock"/> class.
		/// </summary>
		/// <param name="downloadData">Data of download.</param>
		/// <param name="endOfRequest">Specifies if this is the last message that should be
		/// received..</param>
		/// <param name="error">Error code of last block of msg.</param>
		public MRemoteDownloadBlock(ICloneable downloadData, bool endOfRequest, SIYErrorCode error)
		{
			// The block is cloned on the way in so the sender can reuse its buffer; null is
			// allowed and kept as null.
			if (downloadData != null)
				m_DownloadData = (ICloneable)downloadData.Clone();
			else
				m_DownloadData = null;
			m_EndOfRequest = endOfRequest;
			m_ErrorCode = error;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MRemoteDownloadBlock"/> class.
		/// It's my copy constructor.
		/// </summary>
		public MRemoteDownloadBlock(MRemoteDownloadBlock source)
			: base(source)
		{
			// Copies clone the data again, so every copy of a message owns its own block.
			if (source.DownloadData != null)
				m_DownloadData = (ICloneable)source.DownloadData.Clone();
			else
				m_DownloadData = null;
			m_EndOfRequest = source.EndOfRequest;
			m_ErrorCode = source.m_ErrorCode;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return new MRemoteDownloadBlock(this);
		}
	}

	/// <summary>
	/// This class encapsulates the download of a file and puts on the
	/// message a tag to identify it by the requesters of other
	/// MRemoteDownloadBlock objects. This object is used in the inner
	/// workings of the MStorageHandler and should not be used by any
	/// other modules.
	/// </summary>
	[Serializable]
	public class MStorageRemoteDownloadBlock : MRemoteDownloadBlock
	{
		/// <summary>
		/// A number for a request to be send from the client/sender/subscriber.
		/// This number must be the same encapsulates in the MGetRemote message
		/// that was originaly sent to request this data.
		/// </summary>
		private readonly int m_RequestID;

		/// <summary>
		/// Gets the request ID.
		/// </summary>
		public int RequestID
		{ get { return this.m_RequestID; } }


		/// <summary>
		/// Initializes a new instance of the <see cref="MStorageRemoteDownloadBlock"/> class.
		/// </summary>
		/// <param name="remoteDownloadData">The remote download data.</param>
		/// <param name="requestID">A number for a request to be send from the client/sender/subscriber.</param>
		public MStorageRemoteDownloadBlock(MRemoteDownloadBlock remoteDownloadData, int requestID)
			: base(remoteDownloadData)
		{
			// The request ID ties this block to the request it answers and is kept through copies.
			this.m_RequestID = requestID;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MStorageRemoteDownloadBlock"/> class.
		/// It's my copy constructor.
		/// </summary>
		/// <param name="data">The data.</param>
		public MStorageRemoteDownloadBlock(MStorageRemoteDownloadBlock data)
			: base(data)
		{
			this.m_RequestID = data.RequestID;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone() 
		{
			return new MStorageRemoteDownloadBlock(this);
		}
	}
}
