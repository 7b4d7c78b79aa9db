namespace Brimeto.IS.Base
{
  /// <summary>
  /// marks a module a singleton, it implement this method to find a module duplicates
  /// issued by restarts and load of shared user configurations. 
  /// </summary>
  public interface ISingletonModule
  {
    /// <summary>
    /// the duplicate seeker will destroy this module if there was already 
    /// some module of the same module info instantiated on a CC. Of cause
    /// this method can an must be overriden by the specific module.
    /// </summary>
    void DestroyThisDuplicate();
  }

}
