/*
 * Acquires one tile and returns a string per element, which AcquireTile prints as a path.
 */
using Maps.Plugins.Interfaces;

namespace Maps.Mineralogy.Plugin.Services.Interfaces
{
    public interface IAcquisitionService
    {
        Dictionary<Element, string> Acquire(ITileLayer tileSet, ISemSpecificSettings semSpecificSettings,
            CancellationToken cancellationToken, Action<string> onStatusChanged);
    }
}
