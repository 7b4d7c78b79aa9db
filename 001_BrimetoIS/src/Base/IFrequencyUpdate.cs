using Brimeto.IS.Base.GNSS;


namespace Brimeto.IS.Base
{
  /// <summary>
  /// Frequency values interface
  public interface IFrequencyUpdate
  {
    ///<summary>Frequency signal to noise ratio</summary>
    float Snr { get; }

    ///<summary>Counter for wheter the data reach the nominal sps rate</summary>
    int NoLLICounter { get;  }

    ///<summary>contains L1 L2 C1 an so on</summary>
    FrequencyAndTrackType FreqAndTrackType { get; }
  }


}
