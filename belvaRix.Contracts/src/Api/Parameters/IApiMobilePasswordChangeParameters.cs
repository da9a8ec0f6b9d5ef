/*
 * Holds an email, a challenge response and a password; all are read-only.
 */
namespace belvaRix.Contracts.Api.Parameters
{
    public interface IApiMobilePasswordChangeParameters
    {
        string Email { get; }
        string ChallengeResponse { get; }
        string Password { get; }
    }
}
