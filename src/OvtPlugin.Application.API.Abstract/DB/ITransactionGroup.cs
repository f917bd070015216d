/*
 * A disposable scope with Start, Commit and RollBack that groups transactions.
 */
namespace OvtPlugin.Application.API.Abstract.DB;

public interface ITransactionGroup : IDisposable
{
    void Commit();
    void RollBack();
    void Start();
}
