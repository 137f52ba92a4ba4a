/*
 * Windsor implements this factory; arguments are matched by name, and the MRE database service is
 * resolved from the container.
 */
using Maps.Plugins.Interfaces;

namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IXRayProcessorFactory
    {
        IXRayProcessor Create(ITileLayer tileSet, XRayHeaderInfo xRayHeaderInfo, List<IScanMap> scanMaps,
            ISemSpecificSettings semSpecificSettings, Action<string> onStatusChanged);
    }
}
