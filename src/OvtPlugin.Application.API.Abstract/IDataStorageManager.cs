/*
 * Entities are created from a SchemaModel and then passed back to be saved.
 */
using OvtPlugin.Application.API.Abstract.DB.PersistantDataStorage;

namespace OvtPlugin.Application.API.Abstract;

public interface IDataStorageManager
{
    IEntity CreateEntityInDataStorage(SchemaModel schema);
    void SaveEntityInDataStorage(IEntity entity);
}
