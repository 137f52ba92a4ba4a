/*
 * Detector header data; its detector type selects the reference spectra.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public class XRayHeaderInfo
    {
        public string DetectorType { get; set; }
    }
}
