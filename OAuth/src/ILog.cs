/*
 * Defines the three logging levels that OAuthenticator reports its progress and errors through.
 */
namespace OAuth
{
    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
    }
}
