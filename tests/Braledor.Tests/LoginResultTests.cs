/*
 * Deserialises LoginResult with Newtonsoft.Json and checks which JSON keys bind. Each claim is
 * read only under its full namespaced key, and plain keys leave the property at its default.
 */
using Newtonsoft.Json;
using OvtPlugin.Application.API.Abstract.Auth;

namespace Braledor.Tests;

public class LoginResultTests
{
    [Fact]
    public void BindsEachNamespacedClaimKey()
    {
        // Each of the six properties gets a distinct value, so a key bound to the wrong property
        // would fail the tuple comparison.
        var login = JsonConvert.DeserializeObject<LoginResult>("""
            {
              "http://sydero.com/claims/access_token": "a",
              "http://sydero.com/claims/identity_token": "i",
              "email": "e@x.test",
              "name": "N",
              "http://sydero.com/claims/user_type": "u",
              "http://sydero.com/claims/roles": "r1,r2"
            }
            """)!;

        Assert.Equal(("a", "i", "e@x.test", "N", "u", "r1,r2"),
            (login.AccessToken, login.IdentityToken, login.Email, login.Name, login.UserType, login.Roles));
    }

    [Fact]
    public void ClaimUnderAnotherKeyLeavesTheEmptyDefault()
    {
        // Short keys like "roles" and "access_token" are not bound, so both properties keep
        // string.Empty.
        var login = JsonConvert.DeserializeObject<LoginResult>("""{ "roles": "r1", "access_token": "a" }""")!;

        Assert.Equal(string.Empty, login.Roles);
        Assert.Equal(string.Empty, login.AccessToken);
    }
}
