/*
 * Adds up acquired points and reports "<title> <acquired> of <total>" after each batch. The total
 * is fixed at construction, from all scan maps' points or from the long count points.
 */
namespace Maps.Mineralogy.Plugin.Acquisition
{
    public class XRayAcquisitionProgressTracker : IXRayAcquisitionProgressTracker
    {
        private readonly string title;
        private readonly int total;
        private readonly Action<string> onStatusChanged;
        private int acquired;

        public XRayAcquisitionProgressTracker(string title, List<IScanMap> scanMaps, Action<string> onStatusChanged)
            : this(title, scanMaps.Sum(sm => sm.Points.Count), onStatusChanged)
        {
        }

        public XRayAcquisitionProgressTracker(string title, EdsLongCountManager edsLongCountManager, Action<string> onStatusChanged)
            : this(title, edsLongCountManager.Points.Count, onStatusChanged)
        {
        }

        private XRayAcquisitionProgressTracker(string title, int total, Action<string> onStatusChanged)
        {
            this.title = title;
            this.total = total;
            this.onStatusChanged = onStatusChanged;
        }

        public void PointsAcquired(int count)
        {
            acquired += count;
            // With total 250 and batches of 100, 100 and 50, this reports 100, 200 and then 250 of
            // 250.
            onStatusChanged($"{title} {acquired} of {total}");
        }

        /// <summary>
        /// There is nothing to release; the disposable interface lets callers scope the tracker
        /// with using.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
