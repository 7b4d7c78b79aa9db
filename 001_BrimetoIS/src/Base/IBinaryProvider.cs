namespace Brimeto.IS.Base
{
  /// <summary>
  /// Raised with the source configuration when a binary session starts.
  /// </summary>
  public delegate void EventSessionStarted(BinarySourceConfiguration sourceConfig);

  /// <summary>
  /// Raised with the source configuration when a binary session stops.
  /// </summary>
  public delegate void EventSessionStopped(BinarySourceConfiguration sourceConfig);


  /// <summary>
  /// A MeasurementProvider returns alll the BinaryConnectors
  /// that this MeasurementProviders provides. This is an interface
  /// that measurement providers need to implement, so that the binary consumer
  /// can connect.
  /// </summary>
  public interface IBinaryProvider
  {
    /// <summary>
    /// Returns the configurations of all binary connectors this provider offers.
    /// </summary>
    BinarySourceConfiguration[] GetBinaryConnectorList();

    /// <summary>
    /// Looks up a connector by its description.
    /// </summary>
    IBinaryConnector GetBinaryConnector(string description);

    /// <summary>
    /// Looks up a connector by its direction.
    /// </summary>
    IBinaryConnector GetBinaryConnectorByDirection(string direction);

    /// <summary>
    /// Name of this provider.
    /// </summary>
    string ProviderName { get;  }

    /// <summary>
    /// An event handler which connected binary consumers can subscribe
    /// to. If there are multiple binary connectors in this provider,
    /// there is one event that notifies the change one (multicast)
    /// This can be subscribed to by optional IBinaryConsumer
    /// implementations.
    /// </summary>
    event EventSessionStarted SessionStarted;

    /// <summary>
    /// An event handler which connected binary consumers can subscribe
    /// to. If there are multiple binary connectors in this provider,
    /// there is one event that notifies the change one (multicast)
    /// This can be subscribed to by optional IBinaryConsumer
    /// implementations.
    /// </summary>
    event EventSessionStopped SessionStopped;
  }

}
