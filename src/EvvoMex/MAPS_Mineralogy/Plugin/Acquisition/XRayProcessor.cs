/*
 * Producers call QueueBatch while one background task takes the batches in queue order and stores
 * normalised element scores for each point. StartProcessing must run first. Completing the queue
 * through AllBatchesAreQueued or Stop ends the task once the queue drains, and
 * WaitForProcessingEnd then gives its outcome. The first pass's points are also kept in
 * EdsLongCountManager, for the long count pass to measure again.
 */
using System.Collections.Concurrent;

namespace Maps.Mineralogy.Plugin.Acquisition
{
    /// <summary>
    /// Quantifies the queued spectra in the background, by how closely each matches each element's reference spectrum.
    /// </summary>
    public class XRayProcessor : IXRayProcessor
    {
        private readonly XRayHeaderInfo xRayHeaderInfo;
        private readonly int firstPassCount;
        private readonly Action<string> onStatusChanged;
        private readonly IMreDatabaseService mreDatabaseService;
        private readonly BlockingCollection<(XRayCoordinate[] Points, List<XRaySpectrum> Spectra)> batches =
            new BlockingCollection<(XRayCoordinate[] Points, List<XRaySpectrum> Spectra)>();
        private Task processing;
        private bool notifyingProgress;

        public XRayProcessor(XRayHeaderInfo xRayHeaderInfo, List<IScanMap> scanMaps, Action<string> onStatusChanged, IMreDatabaseService mreDatabaseService)
        {
            this.xRayHeaderInfo = xRayHeaderInfo;
            // firstPassCount is the total point count of all scan maps. It caps how many points
            // EdsLongCountManager collects.
            this.firstPassCount = scanMaps.Sum(sm => sm.Points.Count);
            this.onStatusChanged = onStatusChanged;
            this.mreDatabaseService = mreDatabaseService;
        }

        /// <summary>
        /// This becomes true once firstPassCount points have been quantified, which is when the
        /// first pass's spectra are all processed.
        /// </summary>
        public bool Initialized => EdsLongCountManager.Points.Count == firstPassCount;
        /// <summary>
        /// processing stays null until StartProcessing runs, so this property and
        /// WaitForProcessingEnd need that call first.
        /// </summary>
        public bool IsStillProcessing => !processing.IsCompleted;
        public bool AllBatchesAreQueued
        {
            get => batches.IsAddingCompleted;
            set
            {
                // Setting false does nothing, because a completed queue can't be reopened. Any
                // QueueBatch call after this throws InvalidOperationException.
                if (value)
                {
                    batches.CompleteAdding();
                }
            }
        }
        public EdsLongCountManager EdsLongCountManager { get; } = new EdsLongCountManager();
        public Dictionary<XRayCoordinate, Dictionary<Element, double>> QuantificationResults { get; } =
            new Dictionary<XRayCoordinate, Dictionary<Element, double>>();

        public void StartProcessing(CancellationToken cancellationToken)
        {
            processing = Task.Run(() =>
            {
                // The reference spectra are read once per run, keyed by the detector type from the
                // header.
                var referenceSpectra = mreDatabaseService.GetXRayDetectorModelElementReferenceSpectra(xRayHeaderInfo.DetectorType);
                var processed = 0;
                // The loop blocks while the queue is empty and ends once adding is complete and
                // the queue is drained. Cancellation throws OperationCanceledException, which ends
                // the task.
                foreach (var (points, spectra) in batches.GetConsumingEnumerable(cancellationToken))
                {
                    for (var i = 0; i < points.Length; i++)
                    {
                        // spectra[i] must be the spectrum of points[i]. ToDictionary throws if two
                        // reference spectra have the same element.
                        var matches = referenceSpectra.ToDictionary(r => r.Element, r => Cosine(spectra[i].ChannelData, r.ChannelCounts));
                        var sum = matches.Values.Sum();
                        // Scores are divided by their sum so that they add to 1: cosines 0.9 and
                        // 0.3 give shares 0.75 and 0.25. A point measured again overwrites its
                        // earlier shares.
                        QuantificationResults[points[i]] = matches.ToDictionary(m => m.Key, m => m.Value / sum);
                        // Only the first firstPassCount points processed are kept, so a long count
                        // pass over those same points adds none.
                        if (EdsLongCountManager.Points.Count < firstPassCount)
                        {
                            EdsLongCountManager.Points.Add(points[i]);
                        }
                    }
                    processed += points.Length;
                    // Progress is reported per batch, not per point.
                    if (notifyingProgress)
                    {
                        onStatusChanged($"Processing X-Rays: {processed} spectra");
                    }
                }
            }, cancellationToken);
        }

        public void QueueBatch(XRayCoordinate[] points, List<XRaySpectrum> spectra)
        {
            batches.Add((points, spectra));
        }

        public void StartNotifyingProgress()
        {
            notifyingProgress = true;
        }

        public void StopNotifyingProgress()
        {
            notifyingProgress = false;
        }

        public void Stop()
        {
            batches.CompleteAdding();
        }

        public Exception WaitForProcessingEnd()
        {
            try
            {
                // Wait rethrows the task's failure wrapped in AggregateException. The catch
                // returns its inner exception instead, for example a TaskCanceledException after
                // cancellation, and null means success.
                processing.Wait();
                return null;
            }
            catch (AggregateException ex)
            {
                return ex.InnerException;
            }
        }

        public void Dispose()
        {
            // Only the queue is disposed; this doesn't wait for the processing task.
            batches.Dispose();
        }

        private static double Cosine(int[] counts, double[] referenceCounts)
        {
            // Zip pairs channels only up to the shorter array.
            var dotProduct = counts.Zip(referenceCounts, (c, r) => c * r).Sum();
            // Counts are squared as double so large counts can't overflow int. For example, counts
            // [1, 2] and reference [2, 4] give 10 / √(5 × 20) = 1.
            return dotProduct / Math.Sqrt(counts.Sum(c => (double)c * c) * referenceCounts.Sum(r => r * r));
        }
    }
}
