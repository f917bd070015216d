/*
 * Reads a named setting as a string value.
 */
namespace OvtPlugin.Application.API.Abstract.Services;

public interface IConfigurationManager
{
    string GetSetting(string name);
}
