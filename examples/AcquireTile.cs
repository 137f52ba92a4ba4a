/*
 * Runs one tile acquisition from start to finish through the plugin's container. It writes a
 * simulated 200×200 BSE image into the workspace and sets the recipe and render elements on the
 * layer's parameters. It then acquires and prints each element with the path returned for it.
 */
#:project ../src/EvvoMex/MAPS_Mineralogy/Plugin/Maps.Mineralogy.Plugin.csproj
#:property PublishAot=false
// The host's part: acquires one tile of a simulated BSE image and prints the image of each element.
// dotnet run examples/AcquireTile.cs -- <workspace> <recipe> <element>...
using Fei.Applications.NanoMineral.Utils.Utils;
using Maps.Mineralogy.Plugin;
using Maps.Mineralogy.Plugin.Common;
using Maps.Mineralogy.Plugin.Common.TileSetParameters.Interfaces;
using Maps.Mineralogy.Plugin.Services.Interfaces;
using Maps.Mineralogy.Plugin.Simulation;
using Maps.Plugins.Interfaces;

var workspace = Directory.CreateDirectory(args[0]).FullName;
using var plugin = new MineralogyPlugin();
var tileSet = new TileLayer();
// MineralogyLayerDataService is a singleton keyed by layer instance, so these settings reach
// Acquire only because the same tileSet object is passed to it.
var processingParameters = plugin.Resolve<IMineralogyLayerDataService>().GetOrCreateParameters(tileSet).ProcessingParameters;
processingParameters.NanominRecipe = args[1];
// Enum.Parse is case-sensitive and throws ArgumentException for a name that isn't an Element
// member.
processingParameters.RenderElements.AddRange(args.Skip(2).Select(element => Enum.Parse<Element>(element)));
// SystemType is copied from the plugin settings, the value SystemConfigurationValidation compares
// against.
var semSpecificSettings = new SemSpecificSettings
{
    SystemType = plugin.Resolve<IMineralogyPluginSettingsService>().Settings.SystemType,
    HighVoltageInKv = 15,
    BseImageFile = Path.Combine(workspace, "Tile_0_0.tif")
};
plugin.Resolve<BSEImageSimulator>().SaveSimulatorImage(new System.Drawing.Size(200, 200), semSpecificSettings.BseImageFile);
var images = plugin.Resolve<IAcquisitionService>().Acquire(tileSet, semSpecificSettings, CancellationToken.None, Console.WriteLine);
foreach (var (element, path) in images)
{
    Console.WriteLine($"{element}: {path}");
}

class TileLayer : ITileLayer
{
    public Length TileHfw => new Length(200e-6);
    public bool HasAcquiredTiles => false;
}
