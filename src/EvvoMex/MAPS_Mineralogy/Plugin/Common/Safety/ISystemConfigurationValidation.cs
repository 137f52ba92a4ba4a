/*
 * Checks the microscope system, detector and voltage before acquisition and throws when they are
 * rejected.
 */
namespace Maps.Mineralogy.Plugin.Common.Safety
{
    public interface ISystemConfigurationValidation
    {
        void ValidateAcquisitionParametersBandAid(SystemType semSystem, BrukerDetectorType brukerDetectorType, double highVoltageInKv);
    }
}
