/*
 * Exposes a ByteCounterValues object through one read-only Values property.
 */
namespace Brimeto.IS.Base
{
  public interface IByteCounter
  {
    ByteCounterValues Values { get;  }
  }


}
