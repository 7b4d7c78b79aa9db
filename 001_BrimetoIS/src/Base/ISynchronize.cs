/*
 * Synchronize takes a setting and EvaluateSynchronizeResult a result, each with a notify server
 * and property key; a decisive controller can be set or reset.
 */
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Properties;


namespace Brimeto.IS.Base
{
  public interface ISynchronize
  {
    void Synchronize(ISynchronize settingToSynch, INotifyServer notify, IPropertyKey key);

    void EvaluateSynchronizeResult(ISynchronize synchResult, INotifyServer notify, IPropertyKey key);

    void SetAsDecisivePart(IController decisivePart);

    void ResetDecisivePart();
  }
}
