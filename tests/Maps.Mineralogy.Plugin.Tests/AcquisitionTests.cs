/*
 * Tests the acquisition, x-ray database and x-ray processing services that a fresh
 * MineralogyPlugin resolves, with the test class itself standing in as the tile layer. xUnit
 * builds a new instance for each test, so every test gets its own plugin and its own temporary
 * workspace, and Dispose removes both. The Acquire helper first writes a simulated 40×30
 * backscatter image, then runs the acquisition and records every status message.
 */
using System.Collections.Concurrent;
using System.Drawing;
using BrukerService.Interface.Types;
using Fei.Applications.NanoMineral.Utils.Utils;
using Maps.Mineralogy.Plugin.Common;
using Maps.Mineralogy.Plugin.Common.Acquisition;
using Maps.Mineralogy.Plugin.Common.Interfaces;
using Maps.Mineralogy.Plugin.Common.ScanMapping;
using Maps.Mineralogy.Plugin.Common.TileSetParameters;
using Maps.Mineralogy.Plugin.Common.TileSetParameters.Interfaces;
using Maps.Mineralogy.Plugin.Services.Interfaces;
using Maps.Mineralogy.Plugin.Simulation;
using Maps.Plugins.Interfaces;
using Xunit;

namespace Maps.Mineralogy.Plugin.Tests;

public class AcquisitionTests : ITileLayer, IDisposable
{
    private readonly MineralogyPlugin plugin = new MineralogyPlugin();
    /// <summary>
    /// Each instance gets a unique new directory, which Dispose deletes recursively.
    /// </summary>
    private readonly string workspace = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Enqueue is passed as the status callback, and a concurrent queue stays correct even if
    /// callbacks come from several threads.
    /// </summary>
    private readonly ConcurrentQueue<string> statuses = new ConcurrentQueue<string>();

    /// <summary>
    /// The tile layer's Length is in meters, so the horizontal field width is 40 µm.
    /// </summary>
    public Length TileHfw => new Length(40e-6);
    public bool HasAcquiredTiles => false;

    /// <summary>
    /// Tests edit the parameters through this property before calling Acquire, so they rely on the
    /// service giving back the same object for this layer each time.
    /// </summary>
    private MineralogyTileSetParameters Parameters => plugin.Resolve<IMineralogyLayerDataService>().GetOrCreateParameters(this);

    private Dictionary<Element, string> Acquire(SystemType systemType, CancellationToken cancellationToken)
    {
        var settings = new SemSpecificSettings { SystemType = systemType, HighVoltageInKv = 15, BseImageFile = Path.Combine(workspace, "Tile_0_0.tif") };
        // The image must exist before acquisition starts; its 40×30 size is the size each element
        // image is expected to have.
        plugin.Resolve<BSEImageSimulator>().SaveSimulatorImage(new Size(40, 30), settings.BseImageFile);
        return plugin.Resolve<IAcquisitionService>().Acquire(this, settings, cancellationToken, statuses.Enqueue);
    }

    [Theory]
    [InlineData("Default", false)]
    [InlineData("Long Count", true)]
    public void AcquireMakesAnImageOfEachRenderElement(string recipe, bool longCount)
    {
        Parameters.ProcessingParameters.NanominRecipe = recipe;
        Parameters.ProcessingParameters.RenderElements.AddRange(new[] { Element.Fe, Element.Si });

        var images = Acquire(SystemType.Quanta, CancellationToken.None);

        // Assert.Equal compares the two as sequences, so the keys must come out in the order Fe,
        // then Si.
        Assert.Equal(new[] { Element.Fe, Element.Si }, images.Keys);
        Assert.All(images.Values, image => Assert.Equal(new Size(40, 30), plugin.Resolve<IImageProperties>().GetImageSize(image)));
        Assert.Contains("Acquiring X-Rays: 12 of 12", statuses);
        // The long count status must appear for the "Long Count" recipe and be absent for
        // "Default".
        Assert.Equal(longCount, statuses.Contains("Acquiring Long Count X-Rays: 12 of 12"));
    }

    [Fact]
    public void AcquireGivesNoImagesWhenTheStepRoundsToNoPixels()
    {
        // With a step of 0.1 µm the acquisition is expected to produce no element images.
        Parameters.AcquisitionParameters.EDSStepSizeInMicrometers = 0.1;
        Parameters.ProcessingParameters.RenderElements.Add(Element.Fe);

        Assert.Empty(Acquire(SystemType.Quanta, CancellationToken.None));
    }

    [Fact]
    public void AcquireRefusesAnotherMicroscopeThanTheConfiguredOne()
    {
        // Asking for a Helios when the setup is a Quanta must throw.
        Assert.Throws<InvalidOperationException>(() => Acquire(SystemType.Helios, CancellationToken.None));
    }

    [Fact]
    public void AcquireEndsWhenCancelled()
    {
        // The token is already cancelled, so Acquire must throw rather than return.
        Assert.Throws<OperationCanceledException>(() => Acquire(SystemType.Quanta, new CancellationToken(true)));
    }

    [Fact]
    public void DatabaseServiceOpensOnlyAnExistingXRayFile()
    {
        var databaseService = plugin.Resolve<IAcquisitionDatabaseService>();
        // No XRayData.isdx exists yet, so opening must fail.
        Assert.Throws<InvalidOperationException>(() => databaseService.GetXRayIO(workspace));

        // An empty file is enough to open. The handle is disposed at once so the workspace can be
        // deleted later.
        File.WriteAllText(Path.Combine(workspace, "XRayData.isdx"), "");
        databaseService.GetXRayIO(workspace).Dispose();
        Assert.Equal(workspace, Assert.IsType<AcquisitionDatabase>(databaseService.CreateDatabase(Guid.NewGuid(), workspace)).Workspace);
    }

    [Fact]
    public void ProcessorGivesTheLargestShareToTheMatchingReferenceElement()
    {
        var iron = plugin.Resolve<IMreDatabaseService>().GetXRayDetectorModelElementReferenceSpectra("XFlash 6 Series").Single(s => s.Element == Element.Fe);
        var point = new XRayCoordinate(1, 2);
        using var processor = plugin.Resolve<IXRayProcessorFactory>()
            .Create(this, new XRayHeaderInfo { DetectorType = "XFlash 6 Series" }, new List<IScanMap>(), null, statuses.Enqueue);

        processor.StartProcessing(CancellationToken.None);
        // A spectrum identical to the iron reference, cast to whole counts, is queued for one
        // point.
        processor.QueueBatch(new[] { point }, new List<XRaySpectrum> { new XRaySpectrum { ChannelData = iron.ChannelCounts.Select(c => (int)c).ToArray() } });
        // Set only after the last batch is queued, so the processor knows when it may finish.
        processor.AllBatchesAreQueued = true;

        // A null result means processing ended without an error.
        Assert.Null(processor.WaitForProcessingEnd());
        Assert.Equal(Element.Fe, processor.QuantificationResults[point].MaxBy(share => share.Value).Key);
    }

    public void Dispose()
    {
        // The plugin is disposed before the workspace folder is removed.
        plugin.Dispose();
        Directory.Delete(workspace, true);
    }
}
