/*
 * Named category identifiers, with only a doors entry and its negative value.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public enum BuiltInCategory
    {
        OST_Doors = -2000023
    }
}
