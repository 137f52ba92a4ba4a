/*
 * Declares no members; it only types what CreateDatabase returns.
 */
namespace Maps.Mineralogy.Plugin.Common.Interfaces
{
    public interface IAcquisitionDatabase
    {
    }
}
