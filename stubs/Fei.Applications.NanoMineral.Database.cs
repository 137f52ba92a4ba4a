// Stands in for the NanoMineral x-ray database's context factory.
namespace Fei.Applications.NanoMineral.Database;

public interface IXRayDbContextFactoryFactory
{
}

public class XRayDbContextFactoryFactory : IXRayDbContextFactoryFactory
{
}
