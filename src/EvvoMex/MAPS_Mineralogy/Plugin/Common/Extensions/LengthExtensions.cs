/*
 * Converts a plugin Length to the base Length by scaling metres by 1e6, so 200e-6 m becomes 200.
 */
namespace Maps.Mineralogy.Plugin.Common.Extensions
{
    public static class LengthExtensions
    {
        public static Fei.Applications.Perseus.Base.Types.Length ToBaseType(this Maps.Plugins.Interfaces.Length length)
        {
            return new Fei.Applications.Perseus.Base.Types.Length(length.Meters * 1e6);
        }
    }
}
