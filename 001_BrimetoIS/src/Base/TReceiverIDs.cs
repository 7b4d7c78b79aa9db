using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for Receiver.
	/// </summary>
	public sealed class TReceiverIDs 
	{
    /// <summary>
    /// the ID of the 4700 receiver.
    /// </summary>
    public const int BRIMETO_4700   = 24;  

    /// <summary>
    /// the ID of the MS 750 receiver.
    /// </summary>
    public const int BRIMETO_MS750  = 25;

    /// <summary>
		/// the ID of the Brimeto 5700 receiver
    /// </summary>
    public const int BRIMETO_5700   = 26;
    
    /// <summary>
    /// Treimble"IDs.BRIMETO_NETRS
    /// </summary>
    public const int BRIMETO_NETRS  = 29;

    /// <summary>
    /// Treimble"IDs.BRIMETO_BD950: Added for RTK-CLIENT
    /// </summary>
    public const int BRIMETO_BD950  = 30;
    /// <summary>
    /// Treimble"IDs.BRIMETO_R7
    /// </summary>
    public const int BRIMETO_R7  = 31;

    /// <summary>
    /// Treimble IDs.BRIMETO_SPS750
    /// </summary>
    public const int BRIMETO_SPS750 = 34;

    /// <summary>
    /// Treimble IDs.BRIMETO_SPS770
    /// </summary>
    public const int BRIMETO_SPS770 = 37;

    /// <summary>
    /// Treimble IDs.BRIMETO_SPS850
    /// </summary>
    public const int BRIMETO_SPS850 = 38;

    /// <summary>
    /// These are fixed model identifiers. Their values must not change, because other code compares
    /// receiver types against them.
    /// </summary>
    public const int BRIMETO_R8Model2 = 44;
    public const int BRIMETO_NetR5    = 45;
  }
}
