// Stands in for the NanoMineral elements: those of the MRE database, by atomic number.
namespace Fei.Applications.NanoMineral.Utils.Utils;

public enum Element
{
    O = 8,
    Si = 14,
    Ca = 20,
    Fe = 26,
    Cu = 29
}
