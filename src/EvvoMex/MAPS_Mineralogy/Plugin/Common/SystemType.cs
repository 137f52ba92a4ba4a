/*
 * Microscope system types that SystemConfigurationValidation compares against the plugin settings.
 */
namespace Maps.Mineralogy.Plugin.Common
{
    public enum SystemType
    {
        Quanta,
        Helios
    }
}
