/*
 * Measures scan points on the Bruker service in batches, queues each batch's spectra on the X-ray
 * processor and reports progress after each batch. One public constructor takes all scan maps'
 * points for the first pass. The other takes the points the processor kept, for the long count
 * pass.
 */
namespace Maps.Mineralogy.Plugin.Acquisition
{
    public class XRayAcquisition : IXRayAcquisition
    {
        private readonly List<XRayCoordinate> points;
        private readonly int batchSize;
        private readonly int dwellTimeInMs;
        private readonly IXRayProcessor xRayProcessor;
        private readonly CancellationToken cancellationToken;
        private readonly IBrukerConnectionService brukerConnectionService;

        /// <summary>
        /// Points are flattened map by map, keeping each map's order. The dwell time comes from the
        /// plugin settings, 5 ms by default.
        /// </summary>
        public XRayAcquisition(List<IScanMap> scanMaps, int batchSize, IXRayProcessor xRayProcessor, CancellationToken cancellationToken,
            IBrukerConnectionService brukerConnectionService, IMineralogyPluginSettingsService mineralogyPluginSettingsService)
            : this(scanMaps.SelectMany(sm => sm.Points).ToList(), batchSize, mineralogyPluginSettingsService.Settings.XrayDwellTimeInMs,
                xRayProcessor, cancellationToken, brukerConnectionService)
        {
        }

        /// <summary>
        /// This passes the processor's own list, not a copy, and Run enumerates it. The list must
        /// therefore have stopped growing before Run, as it has once the processor is Initialized.
        /// </summary>
        public XRayAcquisition(int batchSize, int integrationTimeInMs, IXRayProcessor xRayProcessor, CancellationToken cancellationToken,
            IBrukerConnectionService brukerConnectionService)
            : this(xRayProcessor.EdsLongCountManager.Points, batchSize, integrationTimeInMs, xRayProcessor, cancellationToken, brukerConnectionService)
        {
        }

        private XRayAcquisition(List<XRayCoordinate> points, int batchSize, int dwellTimeInMs, IXRayProcessor xRayProcessor,
            CancellationToken cancellationToken, IBrukerConnectionService brukerConnectionService)
        {
            this.points = points;
            this.batchSize = batchSize;
            this.dwellTimeInMs = dwellTimeInMs;
            this.xRayProcessor = xRayProcessor;
            this.cancellationToken = cancellationToken;
            this.brukerConnectionService = brukerConnectionService;
        }

        public void Run(IXRayAcquisitionProgressTracker xRayAcquisitionProgressTracker)
        {
            // Chunk splits in order and the last batch may be shorter: 250 points with batchSize
            // 100 give 100, 100 and 50. batchSize must be positive.
            foreach (var batch in points.Chunk(batchSize))
            {
                // Cancellation is checked only between batches, so a measurement already started
                // finishes and is queued.
                cancellationToken.ThrowIfCancellationRequested();
                var spectra = brukerConnectionService.BrukerService.StartPointListMeasurementEx(0, 1, batch, dwellTimeInMs);
                xRayProcessor.QueueBatch(batch, spectra);
                xRayAcquisitionProgressTracker.PointsAcquired(batch.Length);
            }
        }
    }
}
