/*
 * Gives access to the plugin-wide settings object.
 */
namespace Maps.Mineralogy.Plugin.Services.Interfaces
{
    public interface IMineralogyPluginSettingsService
    {
        MineralogyPluginSettings Settings { get; }
    }
}
