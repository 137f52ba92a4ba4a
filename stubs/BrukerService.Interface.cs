// Stands in for the Bruker EDS detector service's interface: the members the plugin calls.
using BrukerService.Interface.Types;

namespace BrukerService.Interface;

public interface IBrukerService
{
    void TestConnection();

    string GetDetectorType();

    void ImageGetConfiguration(out int width, out int height, out int dwellTimeMicroseconds, out bool channel1Enabled, out bool channel2Enabled);

    void ImageSetConfiguration(int width, int height, int dwellTimeMicroseconds, bool channel1Enabled, bool channel2Enabled);

    List<XRaySpectrum> StartPointListMeasurementEx(int SPU, int segmentCount, XRayCoordinate[] xrayCoordinates, int collectionTimeMilliseconds);
}
