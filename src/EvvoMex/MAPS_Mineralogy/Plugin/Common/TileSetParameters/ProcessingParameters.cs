/*
 * Per-layer processing settings: the elements to render, empty by default, and the recipe name,
 * "Default".
 */
namespace Maps.Mineralogy.Plugin.Common.TileSetParameters
{
    public class ProcessingParameters
    {
        public List<Element> RenderElements { get; set; } = new List<Element>();
        public string NanominRecipe { get; set; } = "Default";
    }
}
