/*
 * One tile layer's acquisition and processing parameters, both created with their defaults.
 */
namespace Maps.Mineralogy.Plugin.Common.TileSetParameters
{
    public class MineralogyTileSetParameters
    {
        public AcquisitionParameters AcquisitionParameters { get; set; } = new AcquisitionParameters();
        public ProcessingParameters ProcessingParameters { get; set; } = new ProcessingParameters();
    }
}
