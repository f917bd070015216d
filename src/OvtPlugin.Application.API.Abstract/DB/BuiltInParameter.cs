/*
 * Built-in parameter identifiers, with INVALID (-1) as the only member.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
    }
}
