using System;
using System.Collections;

namespace Brimeto.IS.Base
{
  /// <summary><b>Connecting objects</b> to share bytes-over-TCP.
  /// <br/>Contains connector objects <a href="Navigation.aspx?link=Brimeto.IS.Base.IByteClient">IByteClient</a>
  /// and <a href="Navigation.aspx?link=Brimeto.IS.Base.IByteServer">IByteServer</a>.
  /// <br/>
  /// <br/>On the server-machine, connect client and server and run:<br/>
  /// command_server.Connect(command_client);<br/>
  /// raw_server.Connect(raw_client);
  /// <br/>
  /// <br/>Implement client's SendOn(). 
  /// <br/>
  /// <br/>On the server, use SendToClients() to send to client and raw_clients.
  /// <br/>
  /// <br/>Implement method SendOn() in client.
  /// </summary>
  [Serializable] public abstract class ByteServerClient : IByteClient, IByteServer
  {
    private ArrayList m_ByteClients  = null;

    public ByteServerClient ()
    {
      m_ByteClients  = new ArrayList();
    }

    public abstract void SendOn(byte[] array);

    /// <summary>
    /// Called from client to connect client to this server.
    /// </summary>
    /// <param name="client"></param>
    /// <returns></returns>
    public bool Connect (IByteClient client)
    {
      if (m_ByteClients == null) return false;

      // Locking SyncRoot makes the Contains check and the Add one step, so a client cannot be
      // added twice by two threads.
      lock (m_ByteClients.SyncRoot) {
        if (m_ByteClients.Contains(client))
          return false;
        m_ByteClients.Add(client);
      }

      return true;
    }

    /// <summary>
    /// Called from client to disconnect the client from a server.
    /// </summary>
    /// <param name="client"></param>
    /// <returns></returns>
    public bool Disconnect (IByteClient client)
    {
      if (m_ByteClients == null) return false;

      lock (m_ByteClients.SyncRoot) {
        if (m_ByteClients.Contains(client))
          m_ByteClients.Remove(client);

        // Returns false only if the client is still in the list after removal; removing a client
        // that was never connected returns true.
        if (m_ByteClients.Contains(client))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Called by server to send to each byte_client.
    /// </summary>
    /// <param name="data"></param>
    public virtual void SendToClients (byte[] data)
    {
      lock (m_ByteClients.SyncRoot) {
        // Sends to a copy of the list. The lock is held during every client Send, so Connect and
        // Disconnect wait until all sends finish.
        foreach (IByteClient client in m_ByteClients.ToArray()) {
          client.Send(data);
        }
      }
    }

    /// <summary>
    /// Called by server to send bytes to remote single client.
    /// </summary>
    /// <param name="data"></param>
    public void Send (byte[] data)
    {
      // Delivery to the remote end is left to the subclass's SendOn.
      SendOn(data);
    }
  }
}
