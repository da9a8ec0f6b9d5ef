/*
 * Builds a tabbed to-do screen whose tabs depend on user settings. Each enabled category gets a
 * list view bound to its own view model, a tab button and an equal-width grid column. A button
 * click and a carousel swipe both end in SelectTab, so the highlighted button follows the visible
 * page. Every view model created is kept so that all of them reload when the page appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.ToDo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToDoTabbedPage : TabbedPageBase
    {
        /// <summary>
        /// Holds one view model per enabled tab, in tab order, so that OnAppearing can initialize
        /// them all.
        /// </summary>
        private readonly List<ToDoListViewModel> _toDoListViewModels = new List<ToDoListViewModel>();

        public ToDoTabbedPage(ToDoType toDo)
        {
            InitializeComponent();

            // Next free grid column. With only Contact and marking enabled, Contact gets column 0
            // and marking gets column 1, so hidden tabs leave no gaps.
            int indexColumn = 0;
            if (Settings.Current.CanDisplayToDoPA)
            {
                BtnPointArret.IsVisible = true;
                AddSubView(ToDoType.PointDArret, BtnPointArret);

                TabButtons.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });

                Grid.SetColumn(BtnPointArret, indexColumn++);
            }

            if (Settings.Current.CanDisplayToDoContact)
            {
                BtnContact.IsVisible = true;
                AddSubView(ToDoType.Contact, BtnContact);

                TabButtons.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                Grid.SetColumn(BtnContact, indexColumn++);
            }

            if (Settings.Current.CanValidateMp)
            {
                BtnMarquagePiquetage.IsVisible = true;
                AddSubView(ToDoType.MarquagePiquetage, BtnMarquagePiquetage);

                TabButtons.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });

                Grid.SetColumn(BtnMarquagePiquetage, indexColumn);
            }

            // Must run after every AddSubView call, because the carousel pages come from the tab
            // items registered there.
            Carousel.ItemsSource = TabItems.Select(x => x.View).ToList();


            // The three non-conformity kinds share the marking/staking tab. If the target tab is
            // disabled by settings, SetPage does nothing because no tab item holds that button.
            switch (toDo)
            {
                case ToDoType.PointDArret:
                    SetPage(BtnPointArret);
                    break;
                case ToDoType.Contact:
                    SetPage(BtnContact);
                    break;
                case ToDoType.MarquagePiquetage:
                case ToDoType.NonConformiteBloquante:
                case ToDoType.NonConformiteNonBloquante:
                    SetPage(BtnMarquagePiquetage);
                    break;
            }
        }

        /// <summary>
        /// Creates the list view model for one category, keeps it for later initialization, and
        /// registers its bound view with the given tab button.
        /// </summary>
        private void AddSubView(ToDoType type, Button button)
        {
            var toDoListViewModel = new ToDoListViewModel(type);
            _toDoListViewModels.Add(toDoListViewModel);

            var toDoListContentView = new ToDoListContentView()
            {
                BindingContext = toDoListViewModel,
            };
            AddView(toDoListContentView, button);
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            // Runs on every appearance, so each tab's list is reloaded when the user comes back to
            // this page.
            _toDoListViewModels.ForEach(async _ => await _.Initialize());
        }

        private void Button_OnClicked(object sender, EventArgs e)
        {
            // Clicks from anything that is not a button carrying a CommandParameter are ignored.
            if (!(sender is Button button) || button.CommandParameter == null) return;
            SetPage(button);
        }

        private void CarouselOnPositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // Keeps the tab highlight in step when the user swipes the carousel.
            SelectTab(e.NewValue);
        }

        private void SetPage(Button button)
        {
            // A button whose tab was not created under the current settings has no item, so
            // nothing changes.
            if (!TabItems.Any(x => x.Button == button)) return;
            var item = TabItems.First(x => x.Button == button);
            Carousel.Position = item.Position;
            SelectTab(item.Position);
        }
    }
}
