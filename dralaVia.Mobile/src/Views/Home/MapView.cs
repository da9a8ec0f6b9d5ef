/*
 * Builds the map page's layout in code: a search bar, an autocomplete list, action buttons for the
 * selected affaire, a card panel and refresh overlays, each bound by property name to the map view
 * model taken from the locator.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dralaVia.Mobile.ViewModels.Home;
using Xamarin.Essentials;
using belvaRix;
using belvaRix.Models;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.Alerts;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.Services.Messages;
using Xamarin.Forms.Maps;
using dralaVia.Mobile.Views.Affaires;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentPageBase
    {



        public MapView()
        {

            this.BindingContext = ViewModelLocator.Instance.HomeVMLoc.MapVM;

            InitializeComponent();
        }

        private object FindStaticResource(string key)
        {
            // Page resources take priority over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            This = this;

            ControlTemplate = (ControlTemplate)FindStaticResource("TemplateBase");
            Icon = "ic_map_marker_alt";
            Title = "Carte";
            AutomationId = "MapView_Root";

            var rootGrid = new Grid();

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Background behind the autocomplete list
            var autocompleteBackground = new Grid
            {
                BackgroundColor = Color.Black,
                Opacity = 0.1
            };
            Grid.SetRow(autocompleteBackground, 0);
            Grid.SetRowSpan(autocompleteBackground, 2);
            autocompleteBackground.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AutocompleteList", converter: (IValueConverter)FindStaticResource("EmptyListToCollapseConverter")));
            var hideAffaireAroundTap = new TapGestureRecognizer();
            hideAffaireAroundTap.Tapped += HideAffaireArount_OnTapped;
            autocompleteBackground.GestureRecognizers.Add(hideAffaireAroundTap);
            contentGrid.Children.Add(autocompleteBackground);

            // Search bar
            var searchFrame = new Frame
            {
                Margin = new Thickness(5, 10),
                Padding = new Thickness(5)
            };
            Grid.SetRow(searchFrame, 0);
            searchFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsAffaire", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));

            var searchGrid = new Grid { ColumnSpacing = 0 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var searchAroundButton = new AwesomeButton
            {
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("IconBlueColor"),
                AutomationId = "MapView_SearchNear",
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            searchAroundButton.SetValue(AwesomeButton.IconProperty, AwesomeChar.FaMapMarker);
            searchAroundButton.Clicked += SearchAround_OnClicked;
            searchGrid.Children.Add(searchAroundButton);

            var searchEntry = new CustomEntry
            {
                NoBorder = true,
                AutomationId = "MapView_SearchOnMap",
                IsTextPredictionEnabled = false,
                IsSpellCheckEnabled = false,
                Placeholder = "Numéro d'affaire / Adresse"
            };
            Grid.SetColumn(searchEntry, 1);
            searchEntry.SetBinding(Entry.TextProperty, "SearchString");
            searchEntry.Focused += SearchEntry_OnFocused;
            searchEntry.Unfocused += SearchEntry_OnUnfocused;
            searchEntry.TextChanged += SearchEntry_OnTextChanged;
            searchGrid.Children.Add(searchEntry);

            var filterFrame = new Frame
            {
                AutomationId = "MapView_Filter",
                BackgroundColor = (Color)FindStaticResource("IconBlueColor"),
                Padding = new Thickness(0),
                WidthRequest = 70,
                HasShadow = false
            };
            Grid.SetColumn(filterFrame, 2);
            var openFilterTap = new TapGestureRecognizer();
            openFilterTap.Tapped += OpenFilter_OnClicked;
            filterFrame.GestureRecognizers.Add(openFilterTap);

            var filterStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var filterIcon = new AwesomeLabel
            {
                TextColor = Color.White,
                FontSize = 14
            };
            filterIcon.SetValue(AwesomeLabel.IconProperty, AwesomeChar.FaSortAmountDesc);
            filterIcon.SetBinding(VisualElement.IsVisibleProperty, "FilterModel.IsFiltered");
            filterStack.Children.Add(filterIcon);
            filterStack.Children.Add(new Label
            {
                Text = "Filtres",
                TextColor = Color.White,
                FontSize = Device.RuntimePlatform == Device.iOS ? 14 : 12
            });
            filterFrame.Content = filterStack;
            searchGrid.Children.Add(filterFrame);

            searchFrame.Content = searchGrid;
            contentGrid.Children.Add(searchFrame);

            // Action buttons of the selected affaire
            var actionButtons = new Frame
            {
                BackgroundColor = Color.White,
                HasShadow = false,
                Margin = new Thickness(0, 60, 5, 0),
                Padding = new Thickness(0, 5),
                CornerRadius = Device.RuntimePlatform == Device.iOS ? 20 : 10,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(actionButtons, 1);
            actionButtons.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectedAffaire", converter: (IValueConverter)FindStaticResource("NullToCollapseConverter")));

            var actionStack = new StackLayout();

            var openDirectionButton = new Grid
            {
                Margin = new Thickness(0),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            openDirectionButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectedAffaire", converter: (IValueConverter)FindStaticResource("NullToCollapseConverter")));
            var directionShape = new ShapeView
            {
                CornerRadius = 20,
                ShapeType = ShapeType.Circle,
                Color = (Color)FindStaticResource("IconButtonColor")
            };
            openDirectionButton.Children.Add(directionShape);
            var directionButton = new IcoButton
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                FontSize = 28,
                AutomationId = "MapView_ShowDirectionButton",
                TextColor = Color.White
            };
            directionButton.SetValue(IcoButton.IconProperty, IcoEnum.Direction);
            directionButton.Clicked += OpenDirection_OnTapped;
            openDirectionButton.Children.Add(directionButton);
            actionStack.Children.Add(openDirectionButton);

            var updatePositionButtons = new Grid
            {
                Margin = new Thickness(0),
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            var updatePositionShape = new ShapeView
            {
                CornerRadius = 20,
                ShapeType = ShapeType.Circle,
                Color = (Color)FindStaticResource("IconButtonColor")
            };
            updatePositionButtons.Children.Add(updatePositionShape);
            var moveMarkerButton = new IcoButton
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                FontSize = 28,
                AutomationId = "MapView_UpdatePositionButton",
                TextColor = Color.White
            };
            moveMarkerButton.SetValue(IcoButton.IconProperty, IcoEnum.MapEdit);
            moveMarkerButton.Clicked += MoveMarker_OnTapped;
            moveMarkerButton.SetBinding(VisualElement.IsVisibleProperty, "ShowUpdatePositionButton");
            updatePositionButtons.Children.Add(moveMarkerButton);
            var saveMarkerButton = new AwesomeButton
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                FontSize = 28,
                AutomationId = "MapView_ValidatePositionButton",
                TextColor = Color.White
            };
            saveMarkerButton.SetValue(AwesomeButton.IconProperty, AwesomeChar.FaCheck);
            saveMarkerButton.Clicked += SaveMarkerPosition_OnTapped;
            saveMarkerButton.SetBinding(VisualElement.IsVisibleProperty, "IsMovingMarker");
            updatePositionButtons.Children.Add(saveMarkerButton);
            actionStack.Children.Add(updatePositionButtons);

            actionButtons.Content = actionStack;
            contentGrid.Children.Add(actionButtons);

            // Autocomplete list
            var autocompleteFrame = new Frame
            {
                Margin = new Thickness(5, 0),
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(autocompleteFrame, 1);
            autocompleteFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AutocompleteList", converter: (IValueConverter)FindStaticResource("EmptyListToCollapseConverter")));
            var autocompleteList = new BindableStackLayout();
            autocompleteList.SetBinding(BindableStackLayout.ItemsSourceProperty, "AutocompleteList");
            var autocompleteTemplate = new DataTemplate();
            var autocompleteTemplateLoader = new AutocompleteTemplateLoader
            {
                parentValues = new object[] { autocompleteTemplate, autocompleteList, autocompleteFrame, contentGrid, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)autocompleteTemplate).LoadTemplate = autocompleteTemplateLoader.LoadDataTemplate;
            autocompleteList.SetValue(BindableStackLayout.ItemTemplateProperty, autocompleteTemplate);
            autocompleteFrame.Content = autocompleteList;
            contentGrid.Children.Add(autocompleteFrame);

            // Card panel of the selected affaire or cluster
            var cardPanel = new StackLayout
            {
                CascadeInputTransparent = false,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0
            };
            Grid.SetRow(cardPanel, 1);
            cardPanel.SetBinding(VisualElement.IsVisibleProperty, "ShowCardPanel");

            var closeCardGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 25,
                Margin = new Thickness(0, 0, 10, 0)
            };
            var closeCardShape = new ShapeView
            {
                CornerRadius = 20,
                ShapeType = ShapeType.Circle,
                Color = (Color)FindStaticResource("IconButtonColor")
            };
            closeCardGrid.Children.Add(closeCardShape);
            var closeCardButton = new AwesomeButton
            {
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                TextColor = Color.White,
                AutomationId = "Map_CloseAffaireCard"
            };
            closeCardButton.SetValue(AwesomeButton.IconProperty, AwesomeChar.FaTimes);
            closeCardButton.Clicked += CloseClusterAffaires_OnTapped;
            closeCardGrid.Children.Add(closeCardButton);
            cardPanel.Children.Add(closeCardGrid);

            var reseauGrid = new Grid();
            reseauGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("TypeDossier",
                    converter: (IValueConverter)FindStaticResource("EnumToVisibleConverter"),
                    converterParameter: TypeDossierEnum.Reseau));
            var reseauCard = new AffaireReseauCardView
            {
                Margin = new Thickness(5, 0, 5, 5),
                VerticalOptions = LayoutOptions.End,
                HideMapPin = true,
                AutomationId = "MapView_SelectedAffaireReseau"
            };
            reseauCard.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(".", converter: (IValueConverter)FindStaticResource("NullToCollapseConverter")));
            reseauCard.SetBinding(BindableObject.BindingContextProperty, "SelectedAffaire");
            reseauCard.Tapped += AffaireCardView_OnTapped;
            reseauGrid.Children.Add(reseauCard);
            cardPanel.Children.Add(reseauGrid);

            var branchementGrid = new Grid();
            branchementGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("TypeDossier",
                    converter: (IValueConverter)FindStaticResource("EnumToVisibleConverter"),
                    converterParameter: TypeDossierEnum.Branchement));
            var branchementCard = new AffaireBranchementCardView
            {
                Margin = new Thickness(5, 0, 5, 5),
                VerticalOptions = LayoutOptions.End,
                HideMapPin = true,
                AutomationId = "MapView_SelectedAffaireBranchement"
            };
            branchementCard.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(".", converter: (IValueConverter)FindStaticResource("NullToCollapseConverter")));
            branchementCard.SetBinding(BindableObject.BindingContextProperty, "AffaireJalonsViewModel");
            branchementCard.Tapped += AffaireBranchementCardView_OnTapped;
            branchementGrid.Children.Add(branchementCard);
            cardPanel.Children.Add(branchementGrid);

            var clusterList = new BindableStackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.End,
                Spacing = 1
            };
            clusterList.SetBinding(BindableStackLayout.ItemsSourceProperty, "SelectedCluster.Content");
            clusterList.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectedCluster", converter: (IValueConverter)FindStaticResource("NullToCollapseConverter")));
            var clusterTemplate = new DataTemplate();
            var clusterTemplateLoader = new ClusterTemplateLoader
            {
                parentValues = new object[] { clusterTemplate, clusterList, cardPanel, contentGrid, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)clusterTemplate).LoadTemplate = clusterTemplateLoader.LoadDataTemplate;
            clusterList.SetValue(BindableStackLayout.ItemTemplateProperty, clusterTemplate);
            cardPanel.Children.Add(clusterList);

            contentGrid.Children.Add(cardPanel);

            // No GPS message
            var noGpsFrame = new Frame
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15)
            };
            Grid.SetRow(noGpsFrame, 1);
            noGpsFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowNoGPSMsg");
            noGpsFrame.Content = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Pas de coordonnées GPS pour cette affaire"
            };
            contentGrid.Children.Add(noGpsFrame);

            // Refresh indicators
            var autocompleteOverlay = new Grid
            {
                BackgroundColor = Color.Black,
                AutomationId = "MapAutocompleteOverlay",
                Opacity = 0.4
            };
            Grid.SetRow(autocompleteOverlay, 0);
            Grid.SetRowSpan(autocompleteOverlay, 2);
            autocompleteOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsAutocompleteRefreshing");
            contentGrid.Children.Add(autocompleteOverlay);

            var autocompleteIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "MapView_ActivityIsAutocompleteRefreshing"
            };
            Grid.SetRow(autocompleteIndicator, 0);
            Grid.SetRowSpan(autocompleteIndicator, 2);
            autocompleteIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsAutocompleteRefreshing");
            autocompleteIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsAutocompleteRefreshing");
            contentGrid.Children.Add(autocompleteIndicator);

            var mapIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "MapView_MapRefreshing"
            };
            Grid.SetRow(mapIndicator, 0);
            Grid.SetRowSpan(mapIndicator, 2);
            mapIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsMapRefreshing");
            mapIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsMapRefreshing");
            contentGrid.Children.Add(mapIndicator);

            rootGrid.Children.Add(contentGrid);

            var menuItemsPanel = new MenuItemPanelView { IsVisible = false };
            rootGrid.Children.Add(menuItemsPanel);

            var directionChooserView = new DirectionChooserView();
            directionChooserView.SetBinding(VisualElement.IsVisibleProperty, "ShowMapApplicationChooser");
            rootGrid.Children.Add(directionChooserView);

            ContentGrid = contentGrid;
            SearchEntry = searchEntry;
            ActionButtons = actionButtons;
            OpenDirectionButton = openDirectionButton;
            UpdatePositionButtons = updatePositionButtons;
            MenuItemsPanel = menuItemsPanel;
            DirectionChooserView = directionChooserView;

            Content = rootGrid;
        }


    }
}
