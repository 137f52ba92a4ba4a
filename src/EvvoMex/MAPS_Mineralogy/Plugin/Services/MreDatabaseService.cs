/*
 * Keeps an in-memory snapshot of the MRE database, loaded from Mre.json beside the plugin
 * assembly, and answers recipe and reference spectrum lookups from it. The first lookup takes the
 * snapshot, and later lookups reuse it until TakeMRESnapShot runs again.
 */
using Fei.Applications.NanoMineral.BasicTypes.Models;
using NanominService.Interface;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Maps.Mineralogy.Plugin.Services
{
    public class MreDatabaseService : IMreDatabaseService
    {
        private readonly INanominService nanominService;
        private readonly string mreFile = Path.Combine(Path.GetDirectoryName(typeof(MreDatabaseService).Assembly.Location), "Mre.json");
        private MreDatabase snapShot;

        public MreDatabaseService(INanominService nanominService)
        {
            this.nanominService = nanominService;
        }

        private MreDatabase SnapShot
        {
            get
            {
                if (snapShot == null)
                {
                    TakeMRESnapShot();
                }
                return snapShot;
            }
        }

        public void TakeMRESnapShot()
        {
            // When the Nanomin service reports a non-empty hash, its database overwrites Mre.json.
            // Otherwise the file already on disk is loaded, and a missing file throws.
            if (!string.IsNullOrEmpty(nanominService.GetMreDbHash()))
            {
                using (var mreDb = nanominService.GetMreDb())
                using (var file = File.Create(mreFile))
                {
                    mreDb.CopyTo(file);
                }
            }
            // Enums are read from their names, and JSON property names must match in case exactly.
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            snapShot = JsonSerializer.Deserialize<MreDatabase>(File.ReadAllText(mreFile), options);
        }

        public bool IsRecipeLongCount(string recipe)
        {
            // An unknown recipe or detector model throws KeyNotFoundException.
            return SnapShot.LongCountRecipes[recipe];
        }

        public ElementReferenceSpectrum[] GetXRayDetectorModelElementReferenceSpectra(string detectorModel)
        {
            return SnapShot.ReferenceSpectra[detectorModel];
        }

        private class MreDatabase
        {
            public Dictionary<string, bool> LongCountRecipes { get; set; }
            public Dictionary<string, ElementReferenceSpectrum[]> ReferenceSpectra { get; set; }
        }
    }
}
