using System;
using System.Collections;
using System.Runtime.Remoting.Channels;

namespace Brimeto.IS.Base.CustomSinks
{
	/// <summary>
	/// Puts a BaseCustomSink into the server chain of a channel, in front of the formatter.
	/// The sink type is named by the property "customSinkType" (an assembly qualified
	/// type name); the sink is created through its parameterless constructor.
	/// </summary>
	public class CustomServerSinkProvider : IServerChannelSinkProvider
	{
		#region Members
		private IServerChannelSinkProvider m_Next;
		private string m_CustomSinkType;
		#endregion

		/// <summary>
		/// --- constructor ---
		/// </summary>
		/// <param name="properties">provider properties; "customSinkType" names the sink</param>
		/// <param name="providerData">provider data (not used)</param>
		public CustomServerSinkProvider(IDictionary properties, ICollection providerData)
		{
			m_CustomSinkType = ( string ) properties["customSinkType"];
		}

		public IServerChannelSinkProvider Next
		{
			get { return m_Next; }
			set { m_Next = value; }
		}

		public IServerChannelSink CreateSink(IChannelReceiver channel)
		{
			IServerChannelSink next = null;

			if ( m_Next != null ) next = m_Next.CreateSink(channel);

			BaseCustomSink sink = ( BaseCustomSink ) Activator.CreateInstance(Type.GetType(m_CustomSinkType, true));

			sink.NextServerSink = next;

			return sink;
		}

		public void GetChannelData(IChannelDataStore channelData)
		{
			// The sink adds no channel data.
		}
	}
}
