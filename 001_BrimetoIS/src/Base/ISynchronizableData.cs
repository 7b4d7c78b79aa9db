using Brimeto.IS.Base;


namespace Brimeto.IS.Base
{
	/// <summary>
	/// This interface is used to move data around between objects of type binaryconnector
	/// this is data exchange outside this application domain its intensly used in combination
	/// with the eventlogger and synchronizer software. 
	/// </summary>
	public interface ISynchronizableData
  {
    /// <summary>
    /// The configuration of the sender that produced this data.
    /// </summary>
    string SenderConfiguration { get; }

    /// <summary>
    /// the time of recption on this machine
    /// </summary>
    GPSTime ReceiveTimeStamp { get; }

    /// <summary>
    /// The unique ID of the station the data belongs to.
    /// </summary>
    int UniqueStationID { get; }

    /// <summary>
    /// Returns a copy, so a receiver can keep the data without sharing the sender's instance.
    /// </summary>
    object Clone();
  }

}
