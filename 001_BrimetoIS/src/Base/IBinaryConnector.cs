using System;


///<summary>
/// Simple byte client interface.
/// Data is handled as byte-arrays.
/// If a binary client want to receive data it has to implement this interface.
/// There must be a byte server which implements IByteServer, too.
/// Receives data and sends data.
///</summary>
namespace Brimeto.IS.Base
{
  /// <summary>
  /// Receives binary data as byte arrays.
  /// </summary>
  public interface IByteClient
  {
    /// <summary>
    /// Sends binary data to the server to which this client is connected.
    /// </summary>
    /// <param name="data">The data to send</param>
    void Send(Byte[] data);
  }

  /// <summary>
  /// Simple byte server interface.
  /// Data is handled as byte-arrays.
  /// If a binary client want to receive data it has to implement the IByteClient interface.
  /// Every IByteServer has to hold a (multicast) socket to send the data.
  /// </summary>
  public interface IByteServer
  {
    /// <summary>
    /// Connect the byte client to the server.
    /// </summary>
    /// <param name="client">The byte client to connect</param>
    /// <returns>True if the connection was successful; false otherwiese.</returns>
    bool Connect(IByteClient client);

    /// <summary>
    /// Disconnects a byte client from the server.
    /// </summary>
    /// <param name="client">The byte client to disconnect</param>
    /// <returns>True if the disconnect was successful; false otherwiese.</returns>
    bool Disconnect(IByteClient client);
  }

  /// <summary>
  /// Interface for connectors for binary data.
  /// </summary>
  public interface IBinaryConnector
  {
    /// <summary>
    /// Returns the object implementing the IByteServer interface.
    /// </summary>
    IByteServer ByteServer { get; }

    /// <summary>
    /// Returns the object implementing the IByteClient interface.
    /// </summary>
    IByteClient ByteClient { get; }

    /// <summary>
    /// Request the startup info, so that a binary connector provider
    /// can emit a SessionStarted event
    /// </summary>
    void RequestStartupInfo();

    /// <summary>
    /// A descriptive key of all meta data of this session.
    /// </summary>
    BinarySourceConfiguration ConnectorConfiguration { get;  }
  }

}
