/*
 * Extends IApplicationUser with one settable NeedsMobileValidation flag.
 */
namespace belvaRix.Contracts.Interfaces
{
    public interface IUpdatedApplicationUser : IApplicationUser
    {
        bool NeedsMobileValidation { get; set; }
    }
}
