/*
 * Windsor implements this factory, and the second argument's name picks the tracker constructor.
 * The total therefore comes from the scan maps or from the long count points.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IXRayAcquisitionProgressTrackerFactory
    {
        IXRayAcquisitionProgressTracker Create(string title, List<IScanMap> scanMaps, Action<string> onStatusChanged);

        IXRayAcquisitionProgressTracker Create(string title, EdsLongCountManager edsLongCountManager, Action<string> onStatusChanged);
    }
}
