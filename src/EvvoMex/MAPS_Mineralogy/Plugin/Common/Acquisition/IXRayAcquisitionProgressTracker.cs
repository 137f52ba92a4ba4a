/*
 * Receives the number of points that each batch acquired.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IXRayAcquisitionProgressTracker : IDisposable
    {
        void PointsAcquired(int count);
    }
}
