/*
 * Callback signature for failure events, receiving only a message string.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

public delegate void PreprocessorHandler(string message);
