namespace Brimeto.IS.Base.Notifier
{
  /* ID: IS2.0-PublicInterfaces-CacheDefinitions-CacheDefinitions-001
   * 
   * Class to define SaveCache defaults 
   * 
   */
  public class CacheDefinitions
  {
    static public string FOLDER;
    static public string EXTENSION;

    /// <summary>
    /// These are set at type initialisation, but as public static fields they can still be
    /// overwritten at run time.
    /// </summary>
    static CacheDefinitions()
    {
      FOLDER = "MessageCache";
      EXTENSION = ".bin";
    }
  }
}
