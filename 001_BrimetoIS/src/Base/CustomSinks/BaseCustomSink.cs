using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace Brimeto.IS.Base.CustomSinks
{
	/// <summary>
	/// Base of a channel sink that works on the byte stream of a remote call, on the client
	/// side (behind the formatter) as well as on the server side (in front of the formatter).
	/// Derived sinks override ProcessRequest and ProcessResponse; the state set by
	/// ProcessRequest is handed to the ProcessResponse of the same call.
	/// </summary>
	public abstract class BaseCustomSink : BaseChannelSinkWithProperties, IClientChannelSink, IServerChannelSink
	{
		#region Members
		private IClientChannelSink m_NextClientSink;
		private IServerChannelSink m_NextServerSink;
		#endregion

		/// <summary>
		/// The next sink of the client chain, set by CustomClientSinkProvider.
		/// </summary>
		internal IClientChannelSink NextClientSink
		{
			set { m_NextClientSink = value; }
		}

		/// <summary>
		/// The next sink of the server chain, set by CustomServerSinkProvider.
		/// </summary>
		internal IServerChannelSink NextServerSink
		{
			set { m_NextServerSink = value; }
		}

		/// <summary>
		/// Works on the request before it is passed on to the next sink.
		/// </summary>
		/// <param name="message">the request message (null on the server side, where it is not yet deserialized)</param>
		/// <param name="headers">the request headers</param>
		/// <param name="stream">the request stream; may be replaced</param>
		/// <param name="state">state handed to ProcessResponse of this call</param>
		protected virtual void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
		{
		}

		/// <summary>
		/// Works on the response before it is passed back.
		/// </summary>
		/// <param name="message">the request message on the client side, the response message on the server side</param>
		/// <param name="headers">the response headers</param>
		/// <param name="stream">the response stream; may be replaced</param>
		/// <param name="state">the state set by ProcessRequest</param>
		protected virtual void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
		{
		}

		#region IClientChannelSink
		IClientChannelSink IClientChannelSink.NextChannelSink
		{
			get { return m_NextClientSink; }
		}

		public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			object state = null;

			ProcessRequest(msg, requestHeaders, ref requestStream, ref state);

			m_NextClientSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);

			ProcessResponse(msg, responseHeaders, ref responseStream, state);
		}

		public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
		{
			object state = null;

			ProcessRequest(msg, headers, ref stream, ref state);

			sinkStack.Push(this, new object[] { msg, state });

			m_NextClientSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
		}

		public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
		{
			object[] callState = ( object[] ) state;

			ProcessResponse(( IMessage ) callState[0], headers, ref stream, callState[1]);

			sinkStack.AsyncProcessResponse(headers, stream);
		}

		public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
		{
			// The stream is worked on as a whole, so the formatter must not write into the transport.
			return null;
		}
		#endregion

		#region IServerChannelSink
		IServerChannelSink IServerChannelSink.NextChannelSink
		{
			get { return m_NextServerSink; }
		}

		public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			object state = null;

			ProcessRequest(requestMsg, requestHeaders, ref requestStream, ref state);

			sinkStack.Push(this, state);

			ServerProcessing processing = m_NextServerSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);

			switch ( processing )
			{
				case ServerProcessing.Complete:
					sinkStack.Pop(this);
					ProcessResponse(responseMsg, responseHeaders, ref responseStream, state);
					break;

				case ServerProcessing.OneWay:
					sinkStack.Pop(this);
					break;

				case ServerProcessing.Async:
					sinkStack.Store(this, state);
					break;
			}

			return processing;
		}

		public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
		{
			ProcessResponse(msg, headers, ref stream, state);

			sinkStack.AsyncProcessResponse(msg, headers, stream);
		}

		public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
		{
			// The stream is worked on as a whole, so the formatter must not write into the transport.
			return null;
		}
		#endregion
	}
}
