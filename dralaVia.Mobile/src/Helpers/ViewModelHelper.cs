/*
 * Checks the connection before network work. When offline it shows a French info message about a
 * network problem, asking the user to check the internet connection, and returns false.
 */
using belvaRix.Contracts.Interfaces;
using Xamarin.Forms;
using Autofac;
using Xamarin.Essentials;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.ViewModels;
using Microsoft.AppCenter.Crashes;

namespace dralaVia.Mobile.Helpers
{
    public static class ViewModelHelper
    {
        public static bool CheckInternetAvailability(IConnectivityService connectivityService, MessageBoxViewModel messageBoxViewModel)
        {
            if (connectivityService.IsConnected) return true;

            messageBoxViewModel.SetMessage(Models.MessageType.Info, "Problème réseau. Vérifiez votre connexion internet.", false);

            return false;
        }
    }
}
