// Stands in for the Bruker EDS detector service's data types.
namespace BrukerService.Interface.Types;

public class XRaySpectrum
{
    public double CalibrationAbs { get; set; }
    public double CalibrationLin { get; set; }
    public double SigmaAbs { get; set; }
    public double SigmaLin { get; set; }
    public int RealTime { get; set; }
    public int LifeTime { get; set; }
    public int[] ChannelData { get; set; }
    public int ChannelOffset { get; set; }
}

public record struct XRayCoordinate(int X, int Y);

public class ImageStream
{
}

public class ImageInfo
{
}
