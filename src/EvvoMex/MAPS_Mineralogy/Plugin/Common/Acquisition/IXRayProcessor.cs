/*
 * Contract for background quantification: call StartProcessing, queue batches, then complete the
 * queue with AllBatchesAreQueued or Stop. WaitForProcessingEnd returns the failure instead of
 * throwing it.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IXRayProcessor : IDisposable
    {
        bool Initialized { get; }
        bool IsStillProcessing { get; }
        bool AllBatchesAreQueued { get; set; }
        EdsLongCountManager EdsLongCountManager { get; }
        Dictionary<XRayCoordinate, Dictionary<Element, double>> QuantificationResults { get; }

        void StartProcessing(CancellationToken cancellationToken);

        void QueueBatch(XRayCoordinate[] points, List<XRaySpectrum> spectra);

        void StartNotifyingProgress();

        void StopNotifyingProgress();

        void Stop();

        Exception WaitForProcessingEnd();
    }
}
