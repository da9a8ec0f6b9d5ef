/*
 * Contract for holding the API token and current user. The user is set from a JWT, a login result
 * string or stored settings. The first two persist by default. `IApiUserChangedListener` receives
 * the new user.
 */
using belvaRix.Contracts.Interfaces;
using System.Threading.Tasks;

namespace belvaRix.Contracts.Api
{
	public interface IApiUserProvider
	{
		string ApiToken { get; }
		IApplicationUser ApiUser { get; }

		bool IsLoggedIn { get; }

		Task SetIdentifyFromJwt(string token,
			bool saveInSettings = true);

		Task SetFromApiLoginResultString(string apiLoginResultString,
			bool saveInSettings = true);

		Task SetFromSettings();

		void ClearUserInfo();
	}

	public interface IApiUserChangedListener
	{
		void OnUserChanged(IApplicationUser newUser);
	}
}
