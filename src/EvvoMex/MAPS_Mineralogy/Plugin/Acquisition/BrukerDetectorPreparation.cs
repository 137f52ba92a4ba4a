/*
 * Prepares the Bruker detector for one tile. It sets the image scan size to the BSE image's
 * dimensions and keeps the detector's current dwell time and channel settings.
 */
namespace Maps.Mineralogy.Plugin.Acquisition
{
    public class BrukerDetectorPreparation : IBrukerDetectorPreparation
    {
        private readonly IBrukerConnectionService brukerConnectionService;
        private readonly IImageProperties imageProperties;

        public BrukerDetectorPreparation(IBrukerConnectionService brukerConnectionService, IImageProperties imageProperties)
        {
            this.brukerConnectionService = brukerConnectionService;
            this.imageProperties = imageProperties;
        }

        public XRayHeaderInfo CachedXRayHeaderInfo { get; private set; }

        public void Run(string bseImageFile, CancellationToken cancellationToken)
        {
            var brukerService = brukerConnectionService.BrukerService;
            var imageSize = imageProperties.GetImageSize(bseImageFile);
            brukerService.ImageGetConfiguration(out _, out _, out var dwellTimeMicroseconds, out var channel1Enabled, out var channel2Enabled);
            brukerService.ImageSetConfiguration(imageSize.Width, imageSize.Height, dwellTimeMicroseconds, channel1Enabled, channel2Enabled);
            // The detector type is queried only on an instance's first Run. The factory returns a
            // new, transient instance on each Create, so each new instance queries again.
            if (CachedXRayHeaderInfo == null)
            {
                CachedXRayHeaderInfo = new XRayHeaderInfo { DetectorType = brukerService.GetDetectorType() };
            }
        }
    }
}
