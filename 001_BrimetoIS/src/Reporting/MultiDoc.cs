/*
 * Three values for the MultiDoc setting: force, allow or forbid.
 */
namespace Brimeto.IS.Reporting {
    public enum MultiDoc { force, allow, forbid }
}
