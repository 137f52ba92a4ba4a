/*
 * Runs one EDS acquisition pass for a tile set and turns the quantified X-ray results into
 * per-element images. Acquire waits for the Bruker connection and prepares the detector; the
 * preparation object is created once and reused across calls. It then builds scan maps from the
 * BSE image and feeds batches of X-rays to a processor that runs alongside the acquisition. A
 * long-count pass is added only when the recipe calls for one. Cancellation is rethrown unchanged,
 * and other failures are logged and wrapped in a new Exception with a readable message.
 */
using BrukerService.Interface.Types;
using Fei.Applications.NanoMineral.Database;
using Fei.Applications.NanoMineral.Utils.Utils;
using Fei.Applications.Perseus.Base.Types;
using Maps.Mineralogy.Plugin.Common;
using Maps.Mineralogy.Plugin.Common.Acquisition;
using Maps.Mineralogy.Plugin.Common.Extensions;
using Maps.Mineralogy.Plugin.Common.Interfaces;
using Maps.Mineralogy.Plugin.Common.Safety;
using Maps.Mineralogy.Plugin.Common.ScanMapping;
using Maps.Mineralogy.Plugin.Common.TileSetParameters;
using Maps.Mineralogy.Plugin.Common.TileSetParameters.Interfaces;
using Maps.Mineralogy.Plugin.Platform.Safety;
using Maps.Mineralogy.Plugin.Services.Interfaces;
using Maps.Mineralogy.Plugin.TileSetParameters;
using Maps.Plugins.Interfaces;
using QemScan.SampleMeasurement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Versioning;
using System.Threading;

namespace Maps.Mineralogy.Plugin.Services
{
    public class AcquisitionService : IAcquisitionService
    {
        private readonly IBrukerConnectionService brukerConnectionService;
        private readonly IImageCreationService imageCreationService;
        private readonly IMineralogyPluginSettingsService mineralogyPluginSettingsService;
        private readonly IMineralogyLoggingService mineralogyLoggingService;
        private readonly IXRayAcquisitionFactory xRayAcquisitionFactory;
        private readonly IXRayProcessorFactory xRayProcessorFactory;
        private readonly IMreDatabaseService mreDatabaseService;
        private readonly IBrukerDetectorPreparationFactory brukerDetectorPreparationFactory;
        private readonly IScanMapFactory scanMapFactory;
        private readonly ISystemConfigurationValidation systemConfigurationValidation;
        private readonly IXRayAcquisitionProgressTrackerFactory xRayAcquisitionProgressTrackerFactory;
        private readonly IImageProperties imageProperties;
        private readonly IMineralogyLayerDataService mineralogyLayerDataService;
        /// <summary>
        /// Created on first use and then kept for the life of this instance. Acquire reads its
        /// CachedXRayHeaderInfo, so PrepareBrukerHardwareForAcquisition must run before the
        /// processor and acquisitions are created.
        /// </summary>
        private IBrukerDetectorPreparation brukerDetectorPreparation;

        public AcquisitionService(
            IBrukerConnectionService brukerConnectionService,
            IImageCreationService imageCreationService,
            IMineralogyPluginSettingsService mineralogyPluginSettingsService,
            IMineralogyLoggingService mineralogyLoggingService,
            IXRayAcquisitionFactory xRayAcquisitionFactory,
            IXRayProcessorFactory xRayProcessorFactory,
            IMreDatabaseService mreDatabaseService,
            IBrukerDetectorPreparationFactory brukerDetectorPreparationFactory,
            IScanMapFactory scanMapFactory,
            ISystemConfigurationValidation systemConfigurationValidation,
            IXRayAcquisitionProgressTrackerFactory xRayAcquisitionProgressTrackerFactory,
            IImageProperties imageProperties,
            IMineralogyLayerDataService mineralogyLayerDataService)
        {
            this.brukerConnectionService = brukerConnectionService;
            this.imageCreationService = imageCreationService;
            this.mineralogyPluginSettingsService = mineralogyPluginSettingsService;
            this.mineralogyLoggingService = mineralogyLoggingService;
            this.xRayAcquisitionFactory = xRayAcquisitionFactory;
            this.xRayProcessorFactory = xRayProcessorFactory;
            this.mreDatabaseService = mreDatabaseService;
            this.brukerDetectorPreparationFactory = brukerDetectorPreparationFactory;
            this.scanMapFactory = scanMapFactory;
            this.systemConfigurationValidation = systemConfigurationValidation;
            this.xRayAcquisitionProgressTrackerFactory = xRayAcquisitionProgressTrackerFactory;
            this.imageProperties = imageProperties;
            this.mineralogyLayerDataService = mineralogyLayerDataService;
        }

        /// <summary>
        /// Returns the result of CreateImages, or an empty dictionary when no scan maps are
        /// produced. onStatusChanged is invoked without a null check, so callers must pass a
        /// delegate.
        /// </summary>
        public Dictionary<Element, string> Acquire(ITileLayer tileSet, ISemSpecificSettings semSpecificSettings,
            CancellationToken cancellationToken, Action<string> onStatusChanged)
        {
            var brukerDetectorType = mineralogyPluginSettingsService.Settings.BrukerDetectorType;
            var batchSize = mineralogyPluginSettingsService.Settings.XrayBatchSize;

            // The tile set's processing and acquisition parameters supply the long-count dwell,
            // the elements to render and the recipe used further down.
            var parameters = mineralogyLayerDataService.GetOrCreateParameters(tileSet);

            var lcIntegrationTime = parameters.AcquisitionParameters.EDSDwellInMs;
            var renderElements = parameters.ProcessingParameters.RenderElements;
            var recipe = parameters.ProcessingParameters.NanominRecipe;
            var semSystem = semSpecificSettings.SystemType;
            var hv = semSpecificSettings.HighVoltageInKv;
            var tileX = semSpecificSettings.TileX;
            var tileY = semSpecificSettings.TileY;
            var bseImageFile = semSpecificSettings.BseImageFile;
            var tileHfw = tileSet.TileHfw.ToBaseType();

            // Fail fast for users who do not match what system was configured
            systemConfigurationValidation.ValidateAcquisitionParametersBandAid(semSystem, brukerDetectorType, hv);

            // Polls once a second with no timeout. While disconnected, only cancellation ends the
            // loop, and the OperationCanceledException is thrown before the try, so it is never
            // wrapped.
            while (!brukerConnectionService.IsConnected)
            {
                Thread.Sleep(1000);
                cancellationToken.ThrowIfCancellationRequested();
                mineralogyLoggingService.Info("Waiting for bruker service connection...");
            }

            try
            {
                
                // Hands the token to the connection service before any hardware or scan work
                // starts.
                brukerConnectionService.CancellationToken = cancellationToken;
                mineralogyLoggingService.Info($"Begin dataset acquisition at ({tileX}, {tileY})");
                // The MRE snapshot is taken only when the tile set has no acquired tiles yet, so
                // only the first acquisition for a set records it.
                if (!tileSet.HasAcquiredTiles)
                {
                    mreDatabaseService.TakeMRESnapShot();
                }

                onStatusChanged("Preparing hardware for EDS capture");
                this.PrepareBrukerHardwareForAcquisition(bseImageFile, cancellationToken);

                var imageSize = imageProperties.GetImageSize(bseImageFile);
                // Pixel size is the tile width divided by the image width: a 100 µm tile over a
                // 1000-pixel-wide BSE image gives 0.1 µm per pixel.
                var scanMaps = scanMapFactory.Create(tileSet, bseImageFile, tileHfw.Micrometers/imageSize.Width, cancellationToken);
                // An empty list returns before any processor is created, so no processing or image
                // creation happens for that tile.
                if(scanMaps.Count == 0)
                {
                    // Rare rounding error prevents an scan points being generated for this tile set. Return early.
                    return new Dictionary<Element, string>();
                }

                onStatusChanged("Calculating locations to scan...");
                // Each scan map is started with the token before the processor and acquisitions
                // are given the list.
                scanMaps.ForEach(sm => sm.Start(cancellationToken));

                using (var xRayProcessor =
                    xRayProcessorFactory.Create(tileSet, brukerDetectorPreparation.CachedXRayHeaderInfo, scanMaps,
                        semSpecificSettings, onStatusChanged))
                {
                    Exception processingException = null;
                    // This call sits outside the inner try, so an exception here goes straight to
                    // the outer handlers without the WaitForProcessingEnd call in the finally
                    // block.
                    xRayProcessor.StartProcessing(cancellationToken);

                    try
                    {
                        var xRayAcquisition = xRayAcquisitionFactory.CreateBasicXrayAcquisition(scanMaps, batchSize,
                            brukerDetectorPreparation.CachedXRayHeaderInfo, xRayProcessor, cancellationToken);

                        mineralogyLoggingService.Info("Starting collection of X-rays in batches");
                        using (var xRayAcquisitionProgressTracker =
                            xRayAcquisitionProgressTrackerFactory.Create("Acquiring X-Rays:", scanMaps, onStatusChanged))
                        {
                            // The tracker is disposed right after the basic run, before progress
                            // notification is switched back to the processor.
                            xRayAcquisition.Run(xRayAcquisitionProgressTracker);
                        }
                        xRayProcessor.StartNotifyingProgress();

                        // Blocks until the processor reports Initialized, so the long-count check
                        // and acquisition start only after the first-pass processing is under way.
                        WaitForXRayProcessorToStartup(xRayProcessor, cancellationToken);

                        // The long-count pass runs only for long-count recipes. Processor progress
                        // notification is paused while the long-count tracker reports progress
                        // from EdsLongCountManager, and it is resumed afterwards.
                        if (mreDatabaseService.IsRecipeLongCount(recipe))
                        {
                            mineralogyLoggingService.Info("Starting long count acquisition...");
                            xRayProcessor.StopNotifyingProgress();
                            using (IXRayAcquisitionProgressTracker xRayAcquisitionProgressTracker =
                                xRayAcquisitionProgressTrackerFactory.Create("Acquiring Long Count X-Rays:",
                                    xRayProcessor.EdsLongCountManager, onStatusChanged))
                            {
                                var lcAcquisition = xRayAcquisitionFactory.CreateLongCountAcquisition(batchSize, lcIntegrationTime,
                                    brukerDetectorPreparation.CachedXRayHeaderInfo, xRayProcessor, cancellationToken);

                                lcAcquisition.Run(xRayAcquisitionProgressTracker);
                            }
                            xRayProcessor.StartNotifyingProgress();
                        }

                        // Set only on the success path; it tells the processor that no more
                        // batches will be queued.
                        xRayProcessor.AllBatchesAreQueued = true;
                    }
                    catch (OperationCanceledException)
                    {
                        // On cancellation the processor is stopped before the finally waits for
                        // it, then the same exception propagates to the outer catch, which
                        // rethrows it unwrapped.
                        mineralogyLoggingService.Info("Stop requested by user during x ray acquisition.");
                        xRayProcessor.StopNotifyingProgress();
                        onStatusChanged("Stopping...");
                        xRayProcessor.Stop();
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure also stops the processor first; the exception is
                        // rethrown and then wrapped by the outer handler.
                        this.mineralogyLoggingService.Error("Exception in AcquisitionService Acquire method: ", ex);
                        xRayProcessor.StopNotifyingProgress();
                        xRayProcessor.Stop();
                        throw;
                    }
                    finally
                    {
                        //Cleanup the cam thread and database connections
                        processingException = xRayProcessor.WaitForProcessingEnd();
                        xRayProcessor.StopNotifyingProgress();
                    }

                    if (processingException != null)
                    {
                        // A processing failure thrown here lands in the outer catch and is wrapped
                        // like any other error.
                        throw processingException;
                    }

                    mineralogyLoggingService.Info("Generating Element Images...");
                    onStatusChanged("Generating Element Images...");
                    // Quantification results are read only after processing has ended, and the
                    // processor is disposed when the using block exits.
                    return imageCreationService.CreateImages(xRayProcessor.QuantificationResults, tileX, tileY,
                        bseImageFile, renderElements);
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown as-is so the general handler below does not wrap cancellation.
                throw;
            }
            catch (Exception ex)
            {
                // For an inner message "Timeout", the result is a newline, the fixed sentence,
                // another newline and "Timeout". An empty inner message leaves just the newline
                // and the fixed sentence.
                var message = Environment.NewLine + "Error during bruker acquisition process.";
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    message += Environment.NewLine + ex.Message;
                }

                mineralogyLoggingService.Error(message, ex);
                throw new Exception(message, ex);
            }
        }

        /// <summary>
        /// Creation happens once, but Run is called on every Acquire with the current BSE image
        /// file and token.
        /// </summary>
        private void PrepareBrukerHardwareForAcquisition(string bseImageFile, CancellationToken cancellationToken)
        {
            if (this.brukerDetectorPreparation == null)
            {
                this.brukerDetectorPreparation =
                    this.brukerDetectorPreparationFactory.Create();
            }
            this.brukerDetectorPreparation.Run(bseImageFile, cancellationToken);
        }

        /// <summary>
        /// Polls every 10 ms with no timeout. It exits when Initialized becomes true, throws
        /// OperationCanceledException on cancellation, or throws a generic Exception if the
        /// processor stops processing before it initializes.
        /// </summary>
        private void WaitForXRayProcessorToStartup(IXRayProcessor xRayProcessor, CancellationToken cancellationToken)
        {
            while (!xRayProcessor.Initialized)
            {
                Thread.Sleep(10);
                cancellationToken.ThrowIfCancellationRequested();

                if (!xRayProcessor.IsStillProcessing)
                {
                    mineralogyLoggingService.Error("Something failed during the first pass xray processing or initialization of the xray processor. Exiting out of wait for xray processor initialization.", null);
                    throw new Exception("Something failed out and ended the xray processor during the first pass.");
                }
            }
        }
    }
}
