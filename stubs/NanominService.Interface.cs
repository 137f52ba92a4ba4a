// Stands in for the Nanomin service's interfaces: the members the plugin calls.
namespace NanominService.Interface;

public interface INanominService
{
    string GetMreDbHash();

    Stream GetMreDb();
}

public interface ILogService
{
}
