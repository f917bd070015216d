// Reads a sign-in result (a JSON object of claims) from the file named by the first argument, or
// from standard input, and prints who signed in, as a host command would before it runs.
using Newtonsoft.Json;
using OvtPlugin.Application.API.Abstract.Auth;
using OvtPlugin.Application.API.Abstract.Exceptions;

var json = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
try
{
    LoginResult login;
    try
    {
        login = JsonConvert.DeserializeObject<LoginResult>(json)
            ?? throw new JsonSerializationException("The input holds no sign-in result.");
    }
    catch (JsonException ex)
    {
        throw new PluginClientException("The sign-in result could not be read.", ex);
    }

    Console.WriteLine($"Name: {login.Name}");
    Console.WriteLine($"Email: {login.Email}");
    Console.WriteLine($"User type: {login.UserType}");
    Console.WriteLine($"Roles: {login.Roles}");
    return 0;
}
catch (PluginClientException ex)
{
    Console.Error.WriteLine($"{ex.Message} {ex.InnerException?.Message}");
    return 1;
}
