/*
 * Describes a storage schema: a required GUID, plus a nullable vendor, name and
 * field-name-to-value map.
 */
namespace OvtPlugin.Application.API.Abstract.DB.PersistantDataStorage;

public class SchemaModel
{
    public Guid GUID { get; set; }
    public string? VendorId { get; set; }
    public string? SchemaName { get; set; }
    public Dictionary<string, string>? FieldsNameValuePairs { get; set; }
}
