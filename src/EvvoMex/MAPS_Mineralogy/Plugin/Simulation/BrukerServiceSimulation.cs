/*
 * Implements the Bruker service interface without hardware. Every spectrum it returns is built
 * from a randomly chosen element reference spectrum loaded once from the MRE database at
 * construction. Most other members do nothing or return fixed values. The extended point-list
 * measurement returns one random spectrum per coordinate and can sleep for the full simulated
 * dwell when the settings ask for it.
 */
using BrukerService.Interface;
using BrukerService.Interface.Types;
using Fei.Applications.NanoMineral.BasicTypes.Models;
using Maps.Common.Extensions;
using Maps.Mineralogy.Plugin.Common;
using Maps.Mineralogy.Plugin.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using XRaySpectrum = BrukerService.Interface.Types.XRaySpectrum;

namespace Maps.Mineralogy.Plugin.Simulation
{
    public class BrukerServiceSimulation : IBrukerService, IDisposable
    {
        private readonly IMineralogyPluginSettingsService mineralogyPluginSettingsService;
        /// <summary>
        /// Loaded once in the constructor for a fixed detector model name that does not depend on
        /// the detector type GetDetectorType reports.
        /// </summary>
        private ElementReferenceSpectrum[] elementalSpectra;
        /// <summary>
        /// One generator picks the reference spectrum for every mocked measurement.
        /// </summary>
        private Random rand = new Random();

        public BrukerServiceSimulation(IMreDatabaseService mreDatabaseService, IMineralogyPluginSettingsService mineralogyPluginSettingsService)
        {
            this.mineralogyPluginSettingsService = mineralogyPluginSettingsService;

            elementalSpectra = mreDatabaseService.GetXRayDetectorModelElementReferenceSpectra("XFlash 6 Series");
            // Construction blocks the calling thread for five seconds.
            System.Threading.Thread.Sleep(5000);
        }

        /// <summary>
        /// Picks a reference spectrum uniformly at random; an empty array makes the index throw.
        /// Missing times fall back to 1.0 and are rounded up, so a RealTime of 0.4 becomes 1.
        /// Linear calibration and sigma both take the spectrum's energy per channel.
        /// </summary>
        private XRaySpectrum MockSpectrum()
        {
            var spectrum = elementalSpectra[rand.Next(elementalSpectra.Length)];
            return new XRaySpectrum() {
                CalibrationAbs = 1.0,
                CalibrationLin = spectrum.EnergyPerChannelKeV,
                SigmaAbs = 1.0,
                SigmaLin = spectrum.EnergyPerChannelKeV,
                RealTime = (int)Math.Ceiling(spectrum.RealTime ?? 1.0),
                LifeTime = (int)Math.Ceiling(spectrum.LiveTime ?? 1.0),
                ChannelData = spectrum.ChannelCounts.Select(x=>(int)x).ToArray(),
                ChannelOffset = 96
            };
        }

        public void CloseClient()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(Boolean disposing)
        {
        }

        public string GetDetectorType()
        {
            return mineralogyPluginSettingsService.Settings.BrukerDetectorType.GetDescription();
        }

        public void GetPointListSpectrum(Int32 index,
            out XRaySpectrum spectrum)
        {
            spectrum = MockSpectrum();
        }

        public void GetSpectrometerConfiguration(Int32 SPU,
            out UInt32 maxEnergy,
            out UInt32 pulseThroughput)
        {
            // Fixed values; the SPU argument is ignored here and in the other spectrometer
            // queries.
            maxEnergy = 20;
            pulseThroughput = 0;
        }

        public void GetSpectrometerParam(Int32 SPU,
            String name,
            out Double value)
        {
            value = 20;
        }

        public void GetSpectrometerParams(Int32 SPU,
            out String spectrometerParameters)
        {
            spectrometerParameters = "";
        }

        public void GetSpectrum(Int32 index,
            out XRaySpectrum spectrum)
        {
            spectrum = MockSpectrum();
        }

        public void GetSpectrumMeasureState(Int32 SPU,
            out Boolean running,
            out Double state,
            out Double pulseRate)
        {
            // Always reports a stopped measurement at state 100 with pulse rate 1, whatever was
            // started before.
            running = false;
            state = 100;
            pulseRate = 1;
        }

        public void HyMapSaveToFile(String fileName)
        {
        }

        public void HyMapStart(Int32 SPU, Int32 PixelTime, Int32 RealTime)
        {
        }

        public void HyMapStop(Boolean WaitForFrameEnd)
        {
        }

        public void ImageAcquireImage(Int32 channel, Boolean showProgress, out ImageStream image, out ImageInfo imageInfo)
        {
            image = new ImageStream();
            imageInfo = new ImageInfo();
        }

        public void ImageGetConfiguration(out Int32 width,
            out Int32 height,
            out Int32 dwellTimeMicroseconds,
            out Boolean channel1Enabled,
            out Boolean channel2Enabled)
        {
            // Reports a fixed 100 by 100 configuration; ImageSetConfiguration below ignores its
            // arguments, so this never changes.
            width = 100;
            height = 100;
            dwellTimeMicroseconds = 1;
            channel1Enabled = true;
            channel2Enabled = true;
        }

        public void ImageSetConfiguration(int width,
            int height,
            int dwellTimeMicroseconds,
            bool channel1Enabled,
            bool channel2Enabled)
        {
        }

        public void ImageSetPoint(int x,
            int y)
        {
        }

        public void OpenClient(String server, String username, String password, bool startNew, bool showGui)
        {
        }

        public String QueryServers()
        {
            return "";
        }

        public void ReadSpectrum(Int32 SPU)
        {
        }

        public String SendRclCommand(Int32 SPU,
            String command)
        {
            return "";
        }

        public void StartPointListMeasurement(Int32 SPU, Int32 segmentCount, XRayCoordinate[] xRayCoordinates, Int32 collectionTimeMilliseconds)
        {
        }

        /// <summary>
        /// SPU and segmentCount are ignored, and the result holds exactly one mocked spectrum per
        /// coordinate.
        /// </summary>
        public List<XRaySpectrum> StartPointListMeasurementEx(Int32 SPU, Int32 segmentCount, XRayCoordinate[] xrayCoordinates, Int32 collectionTimeMilliseconds)
        {
            var spectra = new List<XRaySpectrum>();
            foreach(var i in Enumerable.Range(0, xrayCoordinates.Length))
            {
                spectra.Add(MockSpectrum());
            }

            if (mineralogyPluginSettingsService.Settings.SimulateBrukerEdsDwellTime)
            {
                // Sleeps for the per-point time multiplied by the point count: 20 ms for 500
                // coordinates blocks for 10,000 ms.
                System.Threading.Thread.Sleep(collectionTimeMilliseconds * xrayCoordinates.Length);
            }
            return spectra;
        }

        public void StartSpectrumLifeTimeMeasurement(Int32 SPU, Int32 liveTime)
        {
        }

        public void StartSpectrumMeasurement(Int32 SPU, Int32 realTime)
        {
        }

        public void StopSpectrumMeasurement(Int32 SPU)
        {
        }

        public void TestConnection()
        {

        }
    }
}
