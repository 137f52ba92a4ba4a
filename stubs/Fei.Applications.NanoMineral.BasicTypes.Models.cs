// Stands in for the NanoMineral reference spectrum of an element.
using Fei.Applications.NanoMineral.Utils.Utils;

namespace Fei.Applications.NanoMineral.BasicTypes.Models;

public class ElementReferenceSpectrum
{
    public Element Element { get; set; }
    public double EnergyPerChannelKeV { get; set; }
    public double? RealTime { get; set; }
    public double? LiveTime { get; set; }
    public double[] ChannelCounts { get; set; }
}
