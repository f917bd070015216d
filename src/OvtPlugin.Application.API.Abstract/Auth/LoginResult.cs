/*
 * Holds a login response read by Newtonsoft.Json, mapping claim keys onto properties. Each
 * property starts as an empty string, so a key absent from the JSON leaves it empty rather than
 * null.
 */
using Newtonsoft.Json;

namespace OvtPlugin.Application.API.Abstract.Auth;

public class LoginResult
{
    [JsonProperty("http://sydero.com/claims/access_token")]
    public string AccessToken { get; set; } = string.Empty;

    [JsonProperty("http://sydero.com/claims/identity_token")]
    public string IdentityToken { get; set; } = string.Empty;

    [JsonProperty("email")]
    public string Email { get; set; } = string.Empty;

    [JsonProperty("name")]
    public string Name { get; set; } = string.Empty;

    [JsonProperty("http://sydero.com/claims/user_type")]
    public string UserType { get; set; } = string.Empty;

    /// <summary>
    /// Roles arrive as one string, not a collection.
    /// </summary>
    [JsonProperty("http://sydero.com/claims/roles")]
    public string Roles { get; set; } = string.Empty;

}
