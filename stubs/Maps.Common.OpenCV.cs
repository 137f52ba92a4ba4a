// Stands in for the MAPS OpenCV wrapper: the same work, done with ImageSharp.
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;

namespace Maps.Common.OpenCV;

public interface IOpenCV
{
    string OpenImageFromStream(Stream stream);

    void ResizeImage(string imageFile, System.Drawing.Size size);
}

public class OpenCV : IOpenCV
{
    public string OpenImageFromStream(Stream stream)
    {
        var imageFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tif");
        using var image = Image.Load(stream);
        image.Save(imageFile);
        return imageFile;
    }

    public void ResizeImage(string imageFile, System.Drawing.Size size)
    {
        using var image = Image.Load(imageFile);
        image.Mutate(context => context.Resize(size.Width, size.Height));
        image.Save(imageFile);
    }
}
