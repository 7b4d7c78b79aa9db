/*
 * Holds string constants that name entity types. ModuleTypeDescriptor.Contains matches by exact
 * string equality, so a descriptor built from these values only matches the identical text.
 */
namespace Brimeto.IS.Base
{
  /* Names of the entity types used in module type descriptors. */
  public sealed class Descriptor
  {
    public const string NONE = "";
    public const string DEVICE_MAN = "Device Manager";
    public const string RAW_OBS = "RawObs";
    public const string OBS = "Obs";
    public const string SYSTEM = "System";
    public const string BIN_PROV = "BinaryProvider";
    public const string SYNC_OBS = "Synchronized Observations";
    public const string FILTERED_POSITIONS = "Filtered Position";
    public const string RSIM_SITE = "RSIM Siite Server";

    /// <summary>
    /// Instances carry no state; the constants are read through the type name.
    /// </summary>
    public Descriptor()
    {
    }
  }
}
