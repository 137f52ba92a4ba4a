// Stands in for the MAPS plugin interfaces: the tile layer that MAPS hands a plugin.
namespace Maps.Plugins.Interfaces;

public interface ITileLayer
{
    Length TileHfw { get; }

    bool HasAcquiredTiles { get; }
}

public record struct Length(double Meters);
