/*
 * Stands in for the Nanomin service in simulation. It reports the service as installed and returns
 * an empty hash. Initialization, process start and disposal do nothing, and requesting the
 * database stream throws NotSupportedException.
 */
using NanominService.Interface;
using System;
using System.IO;

namespace Maps.Mineralogy.Plugin.Simulation
{
    public class NanominServiceSimulation : INanominService, ILogService, IDisposable
    {
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public NanominServiceSimulation()
        {
        }

        /// <summary>
        /// Dispose() calls this with true and then suppresses finalization.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        public bool GetIsNanominInstalled()
        {
            return true;
        }

        public Stream GetMreDb()
        {
            throw new NotSupportedException();
        }

        public string GetMreDbHash()
        {
            return "";
        }

        public void Initialize(Version clientVersion)
        {
        }

        public void StartNanominProcess(String args)
        {
        }
    }
}
