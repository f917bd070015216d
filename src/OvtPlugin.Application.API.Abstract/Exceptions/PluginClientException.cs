/*
 * Base exception for plugin client errors, carrying a message and, optionally, the exception that
 * caused it.
 */
namespace OvtPlugin.Application.API.Abstract.Exceptions
{
    public class PluginClientException : Exception
    {
        public PluginClientException(string message) : base(message) { }

        public PluginClientException(string message, Exception innerException) : base(message, innerException) { }
    }
}
