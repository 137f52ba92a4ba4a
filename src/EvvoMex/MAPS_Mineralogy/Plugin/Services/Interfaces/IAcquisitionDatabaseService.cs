/*
 * Gives access to a workspace's x-ray file and creates an acquisition database for each tile set.
 */
using Fei.Applications.NanoMineral.BasicTypes.QemScan;

namespace Maps.Mineralogy.Plugin.Services.Interfaces
{
    public interface IAcquisitionDatabaseService
    {
        IXrayIO GetXRayIO(string workspace);

        IAcquisitionDatabase CreateDatabase(Guid tileSetGuid, string workspace);
    }
}
