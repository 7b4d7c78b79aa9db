using Brimeto.IS.Logging;


namespace Brimeto.IS.Base
{
  /// <summary>
  /// LogItem for module event logging 
  public interface ITextLogItem : ILogItem
  {
    /// <summary>
    /// Severity of the logged event.
    /// </summary>
    Severity Level { get; }

    string Text { get;  }
  }


}
