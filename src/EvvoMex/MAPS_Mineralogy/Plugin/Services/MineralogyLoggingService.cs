/*
 * Writes info messages to standard output, and errors with the exception's text appended to
 * standard error.
 */
namespace Maps.Mineralogy.Plugin.Services
{
    public class MineralogyLoggingService : IMineralogyLoggingService
    {
        public void Info(string message)
        {
            Console.WriteLine(message);
        }

        public void Error(string message, Exception exception)
        {
            Console.Error.WriteLine($"{message} {exception}");
        }
    }
}
