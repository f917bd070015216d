/*
 * A specific PluginClientException subtype, so handlers that catch PluginClientException also
 * catch it. Both constructors pass straight to the base.
 */
namespace OvtPlugin.Application.API.Abstract.Exceptions
{
    public class CloseViewFailedException : PluginClientException
    {
        public CloseViewFailedException(string message) : base(message) { }

        public CloseViewFailedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
