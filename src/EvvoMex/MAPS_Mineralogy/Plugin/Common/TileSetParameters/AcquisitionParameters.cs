/*
 * Per-layer EDS settings, defaulting to a 20 ms dwell and a 10 µm step.
 */
namespace Maps.Mineralogy.Plugin.Common.TileSetParameters
{
    public class AcquisitionParameters
    {
        public int EDSDwellInMs { get; set; } = 20;
        public double EDSStepSizeInMicrometers { get; set; } = 10;
    }
}
