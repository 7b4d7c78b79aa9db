/*
 * Paired request and release calls, keyed by Identity, for getting modules and binary providers by
 * type name.
 */
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Notifier;



namespace Brimeto.IS.Base
{
  public interface IInterfaceProvider
  {
    IModule Request(string type, Identity identity);

    void Release(Identity identity);

    IBinaryProvider RequestBinaryProvider(string type, Identity identity);

    void ReleaseBinaryProvider(Identity identity);
  }

}
