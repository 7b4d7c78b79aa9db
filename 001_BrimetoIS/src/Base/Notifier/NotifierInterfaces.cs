using System;
using System.Collections;

namespace Brimeto.IS.Base.Notifier
{
	/// <summary>
	/// Represents the method that handles a delivered notification message.
	/// </summary>
	public delegate void NotifyCallback(object message);

	/// <summary>
	/// Represents a message that can be distributed by the notification service.
	/// </summary>
	public interface INotifyMessage : ICloneable
	{
		void AddRouteEntry(object entry);
		/// <summary>
		/// Uses the route entries added by AddRouteEntry to tell whether this message already
		/// reached a client, so it is not delivered twice.
		/// </summary>
		bool HasBeenDeliveredTo(string uriToCheck, string additionalClientUri);
		IList TraceRouteList { get; }
	}

	/// <summary>
	/// Represents a notification message that is written to a cache.
	/// </summary>
	public interface ICacheNotifyMessage : INotifyMessage, ICloneable
	{
		void WriteItem(string clientAuthority);
	}

	/// <summary>
	/// Marks a notification message that may be dropped when a queue grows too long.
	/// </summary>
	public interface IDiscardableNotifyMessage
	{
	}

	/// <summary>
	/// Represents a client of the notification service.
	/// </summary>
	public interface INotifyClient : IDisposable
	{
		string Uri();
		void EnqueueCallback(INotifyMessage message, NotifyCallback callback);
		void EnqueueMessage(INotifyMessage message, Delegate[] callbackList);
	}

	/// <summary>
	/// Represents the remotely accessible part of a notification server.
	/// </summary>
	public interface IRemoteNotifyServer
	{
		/// <summary>
		/// fixedConnection chooses how the client is reached; additionalClientUri is checked again
		/// by HasBeenDeliveredTo.
		/// </summary>
		void RegisterClient(Type messageType, string remoteClientUri, string additionalClientUri, bool fixedConnection);
		void ReleaseClient(Type messageType, string remoteClientUri);
		void PostMessage(INotifyMessage message);
		void PostMessage(INotifyMessage message, string clientAuthority);
	}

	/// <summary>
	/// Represents a notification server.
	/// </summary>
	public interface INotifyServer : IRemoteNotifyServer, IDisposable
	{
		void RegisterCallback(Type messageType, INotifyClient iClient, NotifyCallback callback, bool useFixedConnection);
		void ReleaseCallback(Type messageType, INotifyClient iClient, NotifyCallback callback);
		void PostMessageLocally(INotifyMessage message);
		string ComponentUri { get; }
	}

	/// <summary>
	/// Represents the remotely accessible part of a notification client.
	/// </summary>
	internal interface IRemoteNotifyClient
	{
		void RemotePostMessage(INotifyMessage message);
	}
}
