using System;

namespace Brimeto.IS.Base.Watchdog
{
	/// <summary>
	/// This class receives messages in remote method calls. The idea is that the application related
	/// components uses the MessageGateway to post messages, the MessageClient (instantiated in the components) recieves
	/// the messages and calls the target via the "Call" method to perform the job, and if neccessary a result message
	/// is posted back. This makes sure that no application related components are actually instantiated i a process running in
	/// our framework
	/// </summary>
	public abstract class RemoteMessageReceiver : MarshalByRefObject, IRemoteMessageReceiver
	{

		/// <summary>
		/// This class is marshalled by reference, so we will always server it to the
		/// components as a singleton
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService()
		{
			// Returning null gives an unlimited lease, so remoting never collects this object
			// while clients still hold it.
			return null;
		}

		/// <summary>
		/// This method "calls" the component... it actually shounld be called Respond or Reply
		/// </summary>
		/// <param name="sender">This is the object that has setnt the Remote method call... might not be always relevant</param>
		/// <param name="e">This is the event args from the sender...</param>
		/// <param name="msgType">This is the type of message to handle</param>
		/// <param name="key">This is a "component identifier", by this key the other parts of the system know what "instance of this component"
		/// that has responded to the request... that means it has to be unique for each instance of the component</param>
		public abstract void Call( object sender, EventArgs e, MessageType msgType, string key);

	}
}
