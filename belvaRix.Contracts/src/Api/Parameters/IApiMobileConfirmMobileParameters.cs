/*
 * Holds an Id and a ChallengeResponse; both are read-only.
 */
namespace belvaRix.Contracts.Api.Parameters
{
    public interface IApiMobileConfirmMobileParameters
    {
        string Id { get; }
        string ChallengeResponse { get; }
    }
}
