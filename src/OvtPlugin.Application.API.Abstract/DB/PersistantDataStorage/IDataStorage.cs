/*
 * A storage element into which an entity can be written.
 */
namespace OvtPlugin.Application.API.Abstract.DB.PersistantDataStorage;

public interface IDataStorage : IElement
{
    void SetEntity(IEntity entity);
}
