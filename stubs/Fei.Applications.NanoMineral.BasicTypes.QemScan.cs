// Stands in for the QEMSCAN x-ray file interface.
namespace Fei.Applications.NanoMineral.BasicTypes.QemScan;

public interface IXrayIO : IDisposable
{
    bool OpenAndAppendExistingFile(string fileName, bool append);
}
