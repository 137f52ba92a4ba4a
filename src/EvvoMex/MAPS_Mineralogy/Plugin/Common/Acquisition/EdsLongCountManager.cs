namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    /// <summary>
    /// The points that the long count pass acquires again.
    /// </summary>
    public class EdsLongCountManager
    {
        public List<XRayCoordinate> Points { get; } = new List<XRayCoordinate>();
    }
}
