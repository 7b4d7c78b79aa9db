using System;
using System.Runtime.Remoting;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Publishes objects of this process on its remoting channel.
	/// </summary>
	public static class RemoteObjects
	{
		/// <summary>
		/// True, if this process has a channel to receive remote calls on.
		/// </summary>
		public static bool Enabled
		{
			get { return RemoteUri.GetLocalChannel() != null; }
		}

		/// <summary>
		/// Publishes an object under an object URI name on the channels of this process.
		/// </summary>
		/// <param name="obj">the object to publish</param>
		/// <param name="uriName">the object URI name</param>
		/// <param name="type">the type the object is published as</param>
		public static void Marshal(MarshalByRefObject obj, string uriName, Type type)
		{
			RemotingServices.Marshal(obj, uriName, type);
		}

		/// <summary>
		/// Stops publishing an object.
		/// </summary>
		/// <param name="obj">the published object</param>
		public static void Disconnect(MarshalByRefObject obj)
		{
			RemotingServices.Disconnect(obj);
		}
	}
}
