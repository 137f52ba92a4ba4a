// Stands in for the QEMSCAN x-ray file writer.
using Fei.Applications.NanoMineral.BasicTypes.QemScan;

namespace QemScan.SampleMeasurement;

public class XrayIO : IXrayIO
{
    private FileStream file;

    public bool OpenAndAppendExistingFile(string fileName, bool append)
    {
        if (!File.Exists(fileName))
        {
            return false;
        }
        file = new FileStream(fileName, append ? FileMode.Append : FileMode.Open, FileAccess.Write);
        return true;
    }

    public void Dispose()
    {
        file?.Dispose();
    }
}
