/*
 * Builds in code the list cell for one nearby affaire on the map page. The cell is a two-column
 * grid: a marker icon with the distance on the left, and the title and subtitle on the right,
 * bound to the item's Distance, Title and Subtitle. Tapping the row runs
 * NavigateToAffaireAround_OnTapped on root. Styles and the distance converter are looked up in
 * root's resources first, then in the application's.
 */
using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Home.Menu;
using dralaVia.Service.Domain;
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MapView : ContentPageBase
	{
		private MapViewModel viewModel;
		public MarkerAffaireView MarkerView { get; set; }
		public AffaireCardView MenuAffaires { get; set; }

		/// <summary>
		/// Read once when the page is built, so the current user's bounds must be set before then,
		/// and later changes to them are not seen.
		/// </summary>
		private readonly Position MinPosition = new Position(Convert.ToDouble(Arguments.CurrentUser.MinLatitude),
			Convert.ToDouble(Arguments.CurrentUser.MinLongitude));

		private readonly Position MaxPosition = new Position(Convert.ToDouble(Arguments.CurrentUser.MaxLatitude),
			Convert.ToDouble(Arguments.CurrentUser.MaxLongitude));

		private sealed partial class AffaireAroundTemplate
		{
			internal object LoadDataTemplate()
			{
				var grid = new Grid { HeightRequest = 50 };

				var tapGesture = new TapGestureRecognizer();
				tapGesture.Tapped += root.NavigateToAffaireAround_OnTapped;
				grid.GestureRecognizers.Add(tapGesture);

				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var distanceLayout = new StackLayout();
				// Spanning both rows keeps the icon and distance in column 0 next to the two text
				// lines.
				Grid.SetRowSpan(distanceLayout, 2);

				var markerIcon = new AwesomeLabel
				{
					TextColor = Color.FromRgb(180, 180, 180),
					FontSize = 24,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				markerIcon.SetValue(AwesomeLabel.IconProperty, AwesomeChar.FaMapMarker);
				distanceLayout.Children.Add(markerIcon);

				var distanceLabel = new Label
				{
					TextColor = Color.FromRgb(180, 180, 180),
					HorizontalOptions = LayoutOptions.Center,
					FontSize = 10
				};
				distanceLabel.SetBinding(Label.TextProperty,
					new Binding("Distance", converter: (IValueConverter)FindResource("DistanceConverter")));
				distanceLayout.Children.Add(distanceLabel);

				grid.Children.Add(distanceLayout);

				var titleLabel = new Label
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					Style = (Style)FindResource("AffaireCardH1"),
					AutomationId = "Map_LabelTitle"
				};
				Grid.SetColumn(titleLabel, 1);
				Grid.SetRow(titleLabel, 0);
				titleLabel.SetBinding(Label.TextProperty, "Title");
				grid.Children.Add(titleLabel);

				var subtitleLabel = new Label
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					Style = (Style)FindResource("AffaireCardH2"),
					AutomationId = "Map_LabelSubtitle"
				};
				Grid.SetColumn(subtitleLabel, 1);
				Grid.SetRow(subtitleLabel, 1);
				subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");
				grid.Children.Add(subtitleLabel);

				// ListView item templates must return a Cell, so the grid is wrapped in a
				// ViewCell.
				return new ViewCell { View = grid };
			}

			private object FindResource(string key)
			{
				// Resources on root win over application resources with the same key. The
				// application indexer throws if the key is in neither.
				if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
					return value;
				return Application.Current.Resources[key];
			}
		}
	}
}
