/*
 * Refreshes the MRE snapshot, and from it tells whether a recipe is long count and gives each
 * detector model's reference spectra.
 */
using Fei.Applications.NanoMineral.BasicTypes.Models;

namespace Maps.Mineralogy.Plugin.Services.Interfaces
{
    public interface IMreDatabaseService
    {
        void TakeMRESnapShot();

        bool IsRecipeLongCount(string recipe);

        ElementReferenceSpectrum[] GetXRayDetectorModelElementReferenceSpectra(string detectorModel);
    }
}
