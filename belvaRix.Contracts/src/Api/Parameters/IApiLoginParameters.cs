/*
 * Holds login credentials; both properties are settable.
 */
namespace belvaRix.Contracts.Api.Parameters
{
    public interface IApiLoginParameters
    {
        string Username { get; set; }
        string Password { get; set; }
    }
}
