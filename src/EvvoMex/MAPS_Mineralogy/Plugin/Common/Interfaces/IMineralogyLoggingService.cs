/*
 * Logs informational messages and errors together with their exception.
 */
namespace Maps.Mineralogy.Plugin.Common.Interfaces
{
    public interface IMineralogyLoggingService
    {
        void Info(string message);

        void Error(string message, Exception exception);
    }
}
