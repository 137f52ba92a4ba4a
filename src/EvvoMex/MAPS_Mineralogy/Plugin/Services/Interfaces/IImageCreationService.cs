/*
 * Renders per-element images for one tile from the quantification results and returns each
 * element's file path.
 */
namespace Maps.Mineralogy.Plugin.Services.Interfaces
{
    public interface IImageCreationService
    {
        Dictionary<Element, string> CreateImages(Dictionary<XRayCoordinate, Dictionary<Element, double>> quantificationResults,
            int tileX, int tileY, string bseImageFile, List<Element> renderElements);
    }
}
