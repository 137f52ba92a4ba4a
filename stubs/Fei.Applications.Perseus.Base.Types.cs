// Stands in for the Perseus base types.
namespace Fei.Applications.Perseus.Base.Types;

public record struct Length(double Micrometers);
