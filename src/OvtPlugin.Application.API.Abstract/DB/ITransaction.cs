/*
 * A disposable edit transaction with Start, Commit and RollBack. It has optional failure-handling
 * options and an event that reports failures as message strings.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

public interface ITransaction : IDisposable
{
    event PreprocessorHandler FailureOccured;

    void Commit();
    void Commit(ITransactionFailureHandlingOptions options);
    void RollBack();
    void Start();
    void StartRollBackAllFailures();
    ITransactionFailureHandlingOptions GetFailureHandlingOptions();
    void SetFailureHandlingOptions(ITransactionFailureHandlingOptions options);
}
