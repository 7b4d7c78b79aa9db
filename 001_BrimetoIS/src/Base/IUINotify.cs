/*
 * Tells a user interface that a module was renamed.
 */
namespace Brimeto.IS.Base
{
  public interface IUINotify
  {
    void PostModuleRenamed(string newName);
  }
}
