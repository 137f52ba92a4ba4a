/*
 * Fills Points row by row with a grid spaced stepInPixels apart, starting half a step in from the
 * top left.
 */
using System.Drawing;

namespace Maps.Mineralogy.Plugin.Common.ScanMapping
{
    /// <summary>
    /// The grid of points of the BSE image at which x-rays are acquired.
    /// </summary>
    public class ScanMap : IScanMap
    {
        private readonly Size imageSize;
        private readonly int stepInPixels;

        public ScanMap(Size imageSize, int stepInPixels)
        {
            this.imageSize = imageSize;
            this.stepInPixels = stepInPixels;
        }

        public List<XRayCoordinate> Points { get; } = new List<XRayCoordinate>();

        public void Start(CancellationToken cancellationToken)
        {
            // For example, a 200×200 image with step 50 gives x and y values of 25, 75, 125 and
            // 175, so 16 points. The step must be positive, and each Start call adds to Points
            // again.
            for (var y = stepInPixels / 2; y < imageSize.Height; y += stepInPixels)
            {
                cancellationToken.ThrowIfCancellationRequested();
                for (var x = stepInPixels / 2; x < imageSize.Width; x += stepInPixels)
                {
                    Points.Add(new XRayCoordinate(x, y));
                }
            }
        }
    }
}
