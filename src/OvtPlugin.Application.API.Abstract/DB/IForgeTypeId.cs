namespace OvtPlugin.Application.API.Abstract.DB;

/// <summary>
/// The host's identifier of a parameter's data type; opaque here, so it has no members.
/// </summary>
public interface IForgeTypeId
{
}
