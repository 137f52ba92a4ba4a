/*
 * Gives the pixel width and height of an image file.
 */
using System.Drawing;

namespace Maps.Mineralogy.Plugin.Common.Interfaces
{
    public interface IImageProperties
    {
        Size GetImageSize(string imageFile);
    }
}
