/*
 * Returns options, so setter calls can be chained.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

public interface ITransactionFailureHandlingOptions
{
    ITransactionFailureHandlingOptions SetFailuresPreprocessor(ITransactionFailurePreprocessor preprocessor);
}
