/*
 * Rejects an acquisition by throwing InvalidOperationException when the microscope's system type
 * differs from the plugin settings or the high voltage isn't positive.
 */
using Maps.Mineralogy.Plugin.Common.Safety;

namespace Maps.Mineralogy.Plugin.Platform.Safety
{
    public class SystemConfigurationValidation : ISystemConfigurationValidation
    {
        private readonly IMineralogyPluginSettingsService mineralogyPluginSettingsService;

        public SystemConfigurationValidation(IMineralogyPluginSettingsService mineralogyPluginSettingsService)
        {
            this.mineralogyPluginSettingsService = mineralogyPluginSettingsService;
        }

        public void ValidateAcquisitionParametersBandAid(SystemType semSystem, BrukerDetectorType brukerDetectorType, double highVoltageInKv)
        {
            var configuredSystem = mineralogyPluginSettingsService.Settings.SystemType;
            // For example, with Quanta configured, a Helios at 15 kV fails, a Quanta at 0 kV fails
            // and a Quanta at 15 kV passes.
            if (semSystem != configuredSystem || highVoltageInKv <= 0)
            {
                throw new InvalidOperationException(
                    $"The plugin is configured for a {configuredSystem} system, but the microscope is a {semSystem} at {highVoltageInKv} kV.");
            }
        }
    }
}
