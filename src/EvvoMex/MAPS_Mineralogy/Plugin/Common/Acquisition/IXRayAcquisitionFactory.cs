/*
 * Windsor implements this factory and matches arguments to XRayAcquisition constructor parameters
 * by name. scanMaps selects the first-pass constructor; integrationTimeInMs selects the long count
 * one.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IXRayAcquisitionFactory
    {
        IXRayAcquisition CreateBasicXrayAcquisition(List<IScanMap> scanMaps, int batchSize, XRayHeaderInfo xRayHeaderInfo,
            IXRayProcessor xRayProcessor, CancellationToken cancellationToken);

        IXRayAcquisition CreateLongCountAcquisition(int batchSize, int integrationTimeInMs, XRayHeaderInfo xRayHeaderInfo,
            IXRayProcessor xRayProcessor, CancellationToken cancellationToken);
    }
}
