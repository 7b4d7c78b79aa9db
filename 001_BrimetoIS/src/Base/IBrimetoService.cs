/*
 * Reports the configuration file path of a service as a string.
 */
namespace Brimeto.IS.Base
{
  public interface IBrimetoService
  {
    string ConfigFile { get; }
  }
}
