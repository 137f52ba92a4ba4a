/*
 * Renders one 8-bit greyscale TIFF per render element, the size of the BSE image, and saves it
 * beside that image. Each quantified point's pixel is set from that element's share.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Maps.Mineralogy.Plugin.Services
{
    public class ImageCreationService : IImageCreationService
    {
        private readonly IImageProperties imageProperties;

        public ImageCreationService(IImageProperties imageProperties)
        {
            this.imageProperties = imageProperties;
        }

        public Dictionary<Element, string> CreateImages(Dictionary<XRayCoordinate, Dictionary<Element, double>> quantificationResults,
            int tileX, int tileY, string bseImageFile, List<Element> renderElements)
        {
            var imageSize = imageProperties.GetImageSize(bseImageFile);
            var images = new Dictionary<Element, string>();
            foreach (var element in renderElements)
            {
                using (var image = new Image<L8>(imageSize.Width, imageSize.Height))
                {
                    foreach (var (point, shares) in quantificationResults)
                    {
                        // A share of 0.5 becomes 127, because the cast truncates 127.5. Each point
                        // must lie inside the image and have a share for the element, or the
                        // indexers throw.
                        image[point.X, point.Y] = new L8((byte)(shares[element] * 255));
                    }
                    // For example, tile 0, 0 gives <element>_0_0.tif in the BSE image's folder.
                    images[element] = Path.Combine(Path.GetDirectoryName(bseImageFile), $"{element}_{tileX}_{tileY}.tif");
                    image.SaveAsTiff(images[element]);
                }
            }
            return images;
        }
    }
}
