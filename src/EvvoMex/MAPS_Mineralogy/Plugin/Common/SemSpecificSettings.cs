/*
 * Mutable settings of one tile, filled in by the host; TileX and TileY default to 0.
 */
namespace Maps.Mineralogy.Plugin.Common
{
    public class SemSpecificSettings : ISemSpecificSettings
    {
        public SystemType SystemType { get; set; }
        public double HighVoltageInKv { get; set; }
        public int TileX { get; set; }
        public int TileY { get; set; }
        public string BseImageFile { get; set; }
    }
}
