/*
 * Holds one settings object; as a singleton, every consumer sees the same mutable instance.
 */
namespace Maps.Mineralogy.Plugin.Services
{
    public class MineralogyPluginSettingsService : IMineralogyPluginSettingsService
    {
        public MineralogyPluginSettings Settings { get; } = new MineralogyPluginSettings();
    }
}
