/*
 * A set of X-ray points that are filled in when Start runs.
 */
namespace Maps.Mineralogy.Plugin.Common.ScanMapping
{
    public interface IScanMap
    {
        List<XRayCoordinate> Points { get; }

        void Start(CancellationToken cancellationToken);
    }
}
