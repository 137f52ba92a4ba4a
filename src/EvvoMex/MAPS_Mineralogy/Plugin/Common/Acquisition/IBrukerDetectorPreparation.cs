/*
 * Configures the detector for a BSE image and exposes the detector type it read.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IBrukerDetectorPreparation
    {
        XRayHeaderInfo CachedXRayHeaderInfo { get; }

        void Run(string bseImageFile, CancellationToken cancellationToken);
    }
}
