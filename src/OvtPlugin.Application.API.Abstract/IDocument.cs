/*
 * A model document exposing status flags, project information, the active views and its owning
 * application. It also hands out providers for element queries, storage, linked documents,
 * transactions and parameter lookup.
 */
using OvtPlugin.Application.API.Abstract.DB;

namespace OvtPlugin.Application.API.Abstract;

public interface IDocument
{
    bool IsFamilyDocument { get; }
    string PathName { get; }
    string Title { get; }
    bool IsModifiable { get; }
    bool IsModified { get; }
    bool IsReadOnly { get; }
    bool IsReadOnlyFile { get; }
    bool IsLinked { get; }
    bool IsWorkshared { get; }
    bool IsDetached { get; }
    bool IsValidObject { get; }
    bool IsModelInCloud { get; }
    bool ReactionsAreUpToDate { get; }
    IProjectInfo ProjectInformation { get; }
    Guid WorksharingCentralGUID { get; }
    IView ActiveGraphicalView { get; }
    IView ActiveView { get; }
    IApplication Application { get; }

    IFilteredElementProvider GetFilteredElementProvider();
    IDataStorageManager GetDataStorageManager();
    IList<IDocument> GetLinkedDocuments();
    void Regenerate();
    /// <summary>
    /// The returned transaction has Start, Commit and RollBack and is IDisposable, and the same
    /// holds for the group below.
    /// </summary>
    ITransaction GetTransaction(string message);
    ITransactionGroup GetTransactionGroup(string message);
    /// <summary>
    /// Takes the same integer parameter id that schedule fields expose.
    /// </summary>
    IParameterElement GetParameterElement(int parameterId);
    bool ContainsDefinition(IDefinition definition);
}
