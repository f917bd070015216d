/*
 * Assembly-internal contract with a parameterless failures-preprocessor setter.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

internal interface IFailureHandlingOptions
{
    void SetFailuresPreprocessor();
}
