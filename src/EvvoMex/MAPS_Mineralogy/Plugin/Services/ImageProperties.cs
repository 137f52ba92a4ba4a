/*
 * Reads an image's width and height with Image.Identify, which reads the header without decoding
 * the pixels.
 */
using SixLabors.ImageSharp;

namespace Maps.Mineralogy.Plugin.Services
{
    public class ImageProperties : IImageProperties
    {
        public System.Drawing.Size GetImageSize(string imageFile)
        {
            var imageInfo = Image.Identify(imageFile);
            return new System.Drawing.Size(imageInfo.Width, imageInfo.Height);
        }
    }
}
