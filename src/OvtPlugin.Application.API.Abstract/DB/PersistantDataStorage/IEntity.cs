/*
 * A disposable record whose named fields are set with a generic value type.
 */
namespace OvtPlugin.Application.API.Abstract.DB.PersistantDataStorage;

public interface IEntity : IDisposable
{
    void Set<FieldType>(string fieldName, FieldType value);
}
