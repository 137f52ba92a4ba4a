/*
 * Keeps one parameter set per tile layer for the plugin's lifetime and creates the defaults on
 * first request.
 */
using Maps.Mineralogy.Plugin.Common.TileSetParameters;
using Maps.Mineralogy.Plugin.Common.TileSetParameters.Interfaces;
using Maps.Plugins.Interfaces;
using System.Collections.Concurrent;

namespace Maps.Mineralogy.Plugin.TileSetParameters
{
    public class MineralogyLayerDataService : IMineralogyLayerDataService
    {
        private readonly ConcurrentDictionary<ITileLayer, MineralogyTileSetParameters> parameters =
            new ConcurrentDictionary<ITileLayer, MineralogyTileSetParameters>();

        public MineralogyTileSetParameters GetOrCreateParameters(ITileLayer tileSet)
        {
            // Keys use the layer's equality, which is reference identity unless the layer
            // overrides it. Racing first calls all get the one stored value.
            return parameters.GetOrAdd(tileSet, _ => new MineralogyTileSetParameters());
        }
    }
}
