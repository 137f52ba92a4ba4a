/*
 * Connects to the Bruker service on a background task started by the constructor. It logs failures
 * to create or test the connection instead of throwing them.
 */
using BrukerService.Interface;

namespace Maps.Mineralogy.Plugin.Services
{
    public class BrukerConnectionService : IBrukerConnectionService
    {
        public BrukerConnectionService(Func<IBrukerService> createBrukerService, IMineralogyLoggingService mineralogyLoggingService)
        {
            Task.Run(() =>
            {
                try
                {
                    BrukerService = createBrukerService();
                    BrukerService.TestConnection();
                    // IsConnected becomes true only after TestConnection returns; until then
                    // BrukerService may still be null.
                    IsConnected = true;
                }
                catch (Exception ex)
                {
                    mineralogyLoggingService.Error("Unable to connect to the bruker service.", ex);
                }
            });
        }

        public bool IsConnected { get; private set; }
        public CancellationToken CancellationToken { get; set; }
        public IBrukerService BrukerService { get; private set; }
    }
}
