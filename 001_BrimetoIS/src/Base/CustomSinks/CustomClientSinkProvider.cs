using System;
using System.Collections;
using System.Runtime.Remoting.Channels;

namespace Brimeto.IS.Base.CustomSinks
{
	/// <summary>
	/// Puts a BaseCustomSink into the client chain of a channel, behind the formatter.
	/// The sink type is named by the property "customSinkType" (an assembly qualified
	/// type name); the sink is created through its parameterless constructor.
	/// </summary>
	public class CustomClientSinkProvider : IClientChannelSinkProvider
	{
		#region Members
		private IClientChannelSinkProvider m_Next;
		private string m_CustomSinkType;
		#endregion

		/// <summary>
		/// --- constructor ---
		/// </summary>
		/// <param name="properties">provider properties; "customSinkType" names the sink</param>
		/// <param name="providerData">provider data (not used)</param>
		public CustomClientSinkProvider(IDictionary properties, ICollection providerData)
		{
			m_CustomSinkType = ( string ) properties["customSinkType"];
		}

		public IClientChannelSinkProvider Next
		{
			get { return m_Next; }
			set { m_Next = value; }
		}

		public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
		{
			IClientChannelSink next = null;

			if ( m_Next != null )
			{
				next = m_Next.CreateSink(channel, url, remoteChannelData);

				if ( next == null ) return null;
			}

			BaseCustomSink sink = ( BaseCustomSink ) Activator.CreateInstance(Type.GetType(m_CustomSinkType, true));

			sink.NextClientSink = next;

			return sink;
		}
	}
}
