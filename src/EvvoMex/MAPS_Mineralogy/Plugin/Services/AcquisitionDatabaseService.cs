/*
 * Builds the per-acquisition data accessors from a workspace folder. GetXRayIO opens the xray file
 * at a fixed name inside the workspace. CreateDatabase makes a database wrapper from the workspace
 * plus the injected context factory factory and logging service. The two methods share no state
 * and cache nothing, so each call returns a new object.
 */
using Fei.Applications.NanoMineral.BasicTypes.QemScan;
using Fei.Applications.NanoMineral.Database;
using Maps.Mineralogy.Plugin.Common;
using Maps.Mineralogy.Plugin.Common.Interfaces;
using Maps.Mineralogy.Plugin.Services.Interfaces;
using QemScan.SampleMeasurement;
using System;
using System.IO;

namespace Maps.Mineralogy.Plugin.Services
{
    /// <summary>
    /// Creates the xray database wrapper and xray io objects for an acquisition.
    /// </summary>
    public class AcquisitionDatabaseService : IAcquisitionDatabaseService
    {
        private readonly IXRayDbContextFactoryFactory xRayDbContextFactoryFactory;
        private readonly IMineralogyLoggingService mineralogyLoggingService;

        public AcquisitionDatabaseService(IXRayDbContextFactoryFactory xRayDbContextFactoryFactory, IMineralogyLoggingService mineralogyLoggingService)
        {
            this.xRayDbContextFactoryFactory = xRayDbContextFactoryFactory;
            this.mineralogyLoggingService = mineralogyLoggingService;
        }

        public IXrayIO GetXRayIO(string workspace)
        {
            var isdxFullPath = Path.Combine(workspace, "XRayData.isdx");
            IXrayIO xrayIo = new XrayIO();
            // If opening fails, an exception naming the full path is thrown, so this method only
            // returns an opened reader.
            if (!xrayIo.OpenAndAppendExistingFile(isdxFullPath, true))
            {
                throw new InvalidOperationException("Unable to open xray file " + isdxFullPath);
            }
            return xrayIo;
        }

        public IAcquisitionDatabase CreateDatabase(Guid tileSetGuid, string workspace)
        {
            // tileSetGuid appears only in this log line; the wrapper itself is built from the
            // workspace alone.
            mineralogyLoggingService.Info($"Creating database wrapper for tile set {tileSetGuid}");
            return new AcquisitionDatabase(workspace, xRayDbContextFactoryFactory, mineralogyLoggingService);
        }
    }
}
