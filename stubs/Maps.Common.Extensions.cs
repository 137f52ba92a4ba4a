// Stands in for the MAPS enum extensions.
using System.ComponentModel;
using System.Reflection;

namespace Maps.Common.Extensions;

public static class EnumExtensions
{
    public static string GetDescription(this Enum value)
    {
        return value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
