using Maps.Common.OpenCV;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Maps.Mineralogy.Plugin.Simulation
{
    public class BSEImageSimulator : IDisposable
    {
        private readonly IOpenCV openCV;
        private readonly string simulatedBSEImageFile;

        public BSEImageSimulator(IOpenCV openCV)
        {
            this.openCV = openCV;
            Assembly assembly = Assembly.GetAssembly(typeof(BSEImageSimulator));
            simulatedBSEImageFile = LoadImage(assembly, "Maps.Mineralogy.Plugin.Simulation.Images.Particles1.tif");
        }

        /// <summary>
        /// Dispose non-managed resources when not used anymore
        /// </summary>
        public void Dispose()
        {
            if (File.Exists(simulatedBSEImageFile))
            {
                try
                {
                    File.Delete(simulatedBSEImageFile);
                }
                catch { }
            }
        }

        /// <summary>
        /// Save the BSE image with the new BSE layer with the given size
        /// </summary>
        /// <param name="resolution">Size of the new BSE image</param>
        /// <param name="fullPath">Filename of the new BSE image</param>
        public void SaveSimulatorImage(Size resolution, string fullPath)
        {
            File.Copy(simulatedBSEImageFile, fullPath, true);
            openCV.ResizeImage(fullPath, resolution);
        }

        /// <summary>
        /// Load a given image from the given assembly
        /// </summary>
        /// <param name="assembly">The Assembly where the image is store as a resource</param>
        /// <param name="resourceName">Fullname of the image such as Maps.Mineralogy.Plugin.Simulation.Images.Particles1.tif</param>
        /// <returns>Filename with full path for the saved image</returns>
        private string LoadImage(Assembly assembly, string resourceName)
        {
            using (var resourceStream = assembly.GetManifestResourceStream(resourceName))
            {
                return openCV.OpenImageFromStream(resourceStream);
            }
        }
    }
}
