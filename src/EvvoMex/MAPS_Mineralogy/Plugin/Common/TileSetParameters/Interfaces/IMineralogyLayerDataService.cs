/*
 * Gives each tile layer its parameter set, creating one if absent.
 */
using Maps.Plugins.Interfaces;

namespace Maps.Mineralogy.Plugin.Common.TileSetParameters.Interfaces
{
    public interface IMineralogyLayerDataService
    {
        MineralogyTileSetParameters GetOrCreateParameters(ITileLayer tileSet);
    }
}
