/*
 * Groups a workspace path, a database context factory factory and a logger, and does no work
 * itself. Its namespace is left out of MineralogyPlugin's registrations, so it is built with new.
 */
using Fei.Applications.NanoMineral.Database;

namespace Maps.Mineralogy.Plugin.Common
{
    public class AcquisitionDatabase : IAcquisitionDatabase
    {
        public AcquisitionDatabase(string workspace, IXRayDbContextFactoryFactory xRayDbContextFactoryFactory, IMineralogyLoggingService mineralogyLoggingService)
        {
            this.Workspace = workspace;
            this.XRayDbContextFactoryFactory = xRayDbContextFactoryFactory;
            this.MineralogyLoggingService = mineralogyLoggingService;
        }

        public string Workspace { get; }
        public IXRayDbContextFactoryFactory XRayDbContextFactoryFactory { get; }
        public IMineralogyLoggingService MineralogyLoggingService { get; }
    }
}
