/*
 * Windsor implements this factory; each Create returns a new preparation instance.
 */
namespace Maps.Mineralogy.Plugin.Common.Acquisition
{
    public interface IBrukerDetectorPreparationFactory
    {
        IBrukerDetectorPreparation Create();
    }
}
