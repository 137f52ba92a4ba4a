/*
 * Exposes the Bruker service, whether connecting succeeded, and a settable cancellation token.
 */
using BrukerService.Interface;

namespace Maps.Mineralogy.Plugin.Services.Interfaces
{
    public interface IBrukerConnectionService
    {
        bool IsConnected { get; }
        CancellationToken CancellationToken { get; set; }
        IBrukerService BrukerService { get; }
    }
}
