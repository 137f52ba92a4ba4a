/*
 * Plugin-wide settings, defaulting to 100 points per X-ray batch and 5 ms dwell. The enums default
 * to Quanta and XFlash6.
 */
namespace Maps.Mineralogy.Plugin.Common
{
    public class MineralogyPluginSettings
    {
        public SystemType SystemType { get; set; }
        public BrukerDetectorType BrukerDetectorType { get; set; }
        public int XrayBatchSize { get; set; } = 100;
        public int XrayDwellTimeInMs { get; set; } = 5;
        public bool SimulateBrukerEdsDwellTime { get; set; }
    }
}
