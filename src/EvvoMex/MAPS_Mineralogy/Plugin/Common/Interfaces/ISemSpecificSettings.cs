/*
 * Read-only view of one tile's microscope settings: system, voltage, tile indices and BSE image
 * file.
 */
namespace Maps.Mineralogy.Plugin.Common.Interfaces
{
    public interface ISemSpecificSettings
    {
        SystemType SystemType { get; }
        double HighVoltageInKv { get; }
        int TileX { get; }
        int TileY { get; }
        string BseImageFile { get; }
    }
}
