/*
 * Turns the layer's EDS step size into a pixel step and builds a single scan map over the BSE
 * image. It builds none when the step rounds to zero pixels.
 */
using Maps.Mineralogy.Plugin.Common.TileSetParameters.Interfaces;
using Maps.Plugins.Interfaces;

namespace Maps.Mineralogy.Plugin.ScanMapping
{
    public class ScanMapFactory : IScanMapFactory
    {
        private readonly IMineralogyLayerDataService mineralogyLayerDataService;
        private readonly IImageProperties imageProperties;

        public ScanMapFactory(IMineralogyLayerDataService mineralogyLayerDataService, IImageProperties imageProperties)
        {
            this.mineralogyLayerDataService = mineralogyLayerDataService;
            this.imageProperties = imageProperties;
        }

        public List<IScanMap> Create(ITileLayer tileSet, string bseImageFile, double pixelSizeInMicrometers, CancellationToken cancellationToken)
        {
            var stepSize = mineralogyLayerDataService.GetOrCreateParameters(tileSet).AcquisitionParameters.EDSStepSizeInMicrometers;
            // Math.Round rounds halves to even. A 10 µm step at 1 µm per pixel gives 10, but at 20
            // µm per pixel 0.5 rounds to 0 and no points are scanned.
            var stepInPixels = (int)Math.Round(stepSize / pixelSizeInMicrometers);
            if (stepInPixels == 0)
            {
                return new List<IScanMap>();
            }
            return new List<IScanMap> { new ScanMap(imageProperties.GetImageSize(bseImageFile), stepInPixels) };
        }
    }
}
