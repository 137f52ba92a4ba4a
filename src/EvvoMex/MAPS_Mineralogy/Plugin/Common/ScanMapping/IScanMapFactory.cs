/*
 * Builds a tile's scan maps from its BSE image and its pixel size in micrometres.
 */
using Maps.Plugins.Interfaces;

namespace Maps.Mineralogy.Plugin.Common.ScanMapping
{
    public interface IScanMapFactory
    {
        List<IScanMap> Create(ITileLayer tileSet, string bseImageFile, double pixelSizeInMicrometers, CancellationToken cancellationToken);
    }
}
