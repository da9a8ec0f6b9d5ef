using System;
using System.Linq;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Models.Map;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// Offers the navigation applications of the device to drive to an affaire: ShowDirection
    /// shows the choice over the page (or opens the only one there is); picking one opens it
    /// with the affaire's position.
    /// </summary>
    public class DirectionChooserView : ContentView
    {
        private readonly StackLayout _choices;
        private IAffaireMinimum _affaire;

        public DirectionChooserView()
        {
            _choices = new StackLayout { Spacing = 0 };
            var cancel = new Button { Text = "Annuler", AutomationId = "DirectionChooser_Cancel" };
            cancel.Clicked += (s, e) => IsVisible = false;

            var panel = new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 6,
                Padding = new Thickness(15),
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = "Itinéraire avec :", FontAttributes = FontAttributes.Bold },
                        _choices,
                        cancel
                    }
                }
            };

            // The dimmed background closes the choice when touched.
            var overlay = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsVisible = false;
            overlay.GestureRecognizers.Add(tap);
            overlay.Children.Add(panel);
            Content = overlay;
        }

        private static IDeviceFeature DeviceFeature => (Application.Current as App)?.ApplicationScope?.Resolve<IDeviceFeature>();

        public void ShowDirection(IAffaireMinimum affaire)
        {
            var deviceFeature = DeviceFeature;
            if (affaire == null || deviceFeature == null) return;
            _affaire = affaire;

            var applications = deviceFeature.AvailableMapApplications()?.Distinct().ToList();
            if (applications == null || applications.Count == 0)
            {
                // No known application: the device's own choice of a map for the position.
                deviceFeature.OpenMapDirection(affaire.NumAffaire, affaire.Lat.GetValueOrDefault(), affaire.Lng.GetValueOrDefault());
                return;
            }

            if (applications.Count == 1)
            {
                Open(applications[0]);
                return;
            }

            var platform = Device.RuntimePlatform == Device.iOS ? DevicePlatform.Ios : DevicePlatform.Android;
            _choices.Children.Clear();
            foreach (var application in applications)
            {
                var scheme = MapScheme.All.FirstOrDefault(m => m.Application == application && m.Platform.HasFlag(platform));
                var button = new Button { Text = scheme?.Name ?? application.ToString(), AutomationId = $"DirectionChooser_{application}" };
                button.Clicked += (s, e) => Open(application);
                _choices.Children.Add(button);
            }

            IsVisible = true;
        }

        private void Open(MapApplication application)
        {
            IsVisible = false;
            if (_affaire == null) return;
            DeviceFeature?.OpenMapDirection(application, _affaire.Lat.GetValueOrDefault(), _affaire.Lng.GetValueOrDefault());
        }
    }
}
