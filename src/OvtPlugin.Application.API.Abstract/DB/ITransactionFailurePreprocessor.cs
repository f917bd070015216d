namespace OvtPlugin.Application.API.Abstract.DB;

/// <summary>
/// Handed to the failure handling options; the host calls it, so it has no members here.
/// </summary>
public interface ITransactionFailurePreprocessor
{
}
