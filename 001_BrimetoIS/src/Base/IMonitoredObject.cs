/*
 * Adds a health flag and a ping answer to remote message sending.
 */
using Brimeto.IS.Base.Watchdog;


namespace Brimeto.IS.Base
{
  public interface IMonitoredObject : IRemoteMessageSender
  {
    bool Healthy { get; }

    bool AnswerPing();
  }
}
