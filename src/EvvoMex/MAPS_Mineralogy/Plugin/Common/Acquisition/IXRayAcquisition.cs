/*
 * Runs one acquisition pass and reports the acquired points to the tracker.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IXRayAcquisition
    {
        void Run(IXRayAcquisitionProgressTracker xRayAcquisitionProgressTracker);
    }
}
