using Android.Webkit;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Droid.Services
{
    /// <summary>
    /// Clears the web views' cookies when the user signs out, so the next user's web pages don't
    /// open in the previous user's session.
    /// </summary>
    public class ClearCookies : IApiUserChangedListener
    {
        public void OnUserChanged(IApplicationUser newUser)
        {
            if (newUser != null)
                return;

            CookieManager.Instance.RemoveAllCookies(null);
            CookieManager.Instance.Flush();
        }
    }
}
