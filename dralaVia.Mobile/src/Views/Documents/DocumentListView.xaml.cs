/*
 * Shows one affaire's documents in one of three modes and moves to the next screen when an item is
 * tapped. The constructor picks a view model by mode and binds it, OnAppearing loads its data, and
 * the selection handler uses the same mode to decide where to go. Group lists open a new instance
 * of this page in step mode, so the screens nest: group, then step, then section or orders list.
 */
using Autofac;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.Documents;
using dralaVia.Mobile.ViewModels.Documents.DocumentList;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentListView : ContentPage
    {
        private DocumentListViewModel _documentListViewModel;
        private int _affaireId;
        /// <summary>
        /// Readonly and set only by the step constructor; it stays 0 when the first constructor is
        /// used.
        /// </summary>
        private readonly int _etapeKey;
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private DocumentListTypeEnum _documentListTypeEnum;

        public DocumentListView(int idAffaire, DocumentListTypeEnum type)
        {
            SetBindingContext(idAffaire, type);
            this.InitializeComponent();
        }

        public DocumentListView(int idAffaire, int etapeKey)
        {
            // Must be assigned before SetBindingContext, because the step view model is built from
            // this field.
            _etapeKey = etapeKey;
            SetBindingContext(idAffaire, DocumentListTypeEnum.Etape);
            this.InitializeComponent();
        }

        /// <summary>
        /// Only the three listed modes create a view model; any other value leaves the binding
        /// context null.
        /// </summary>
        private void SetBindingContext(int idAffaire, DocumentListTypeEnum type)
        {
            _affaireId = idAffaire;
            _documentListTypeEnum = type;
            switch (type)
            {
                case DocumentListTypeEnum.PieceJointe:
                    _documentListViewModel = new PieceJointeListViewModel(idAffaire);
                    break;
                case DocumentListTypeEnum.Groupe:
                    _documentListViewModel = new GroupesListViewModel(idAffaire);
                    break;
                case DocumentListTypeEnum.Etape:
                    _documentListViewModel = new EtapeListViewModel(idAffaire, _etapeKey);
                    break;
            }
            BindingContext = _documentListViewModel;
        }

        /// <summary>
        /// Awaits the view model's data load before the base handler runs.
        /// </summary>
        protected override async void OnAppearing()
        {
            await _documentListViewModel.Initialize();
            base.OnAppearing();
        }


        private async void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (DocumentList.SelectedItem == null)
                return;
            var document = (DocumentItemViewModel)DocumentList.SelectedItem;

            // Navigation depends on the mode this page was built with, not on the item itself.
            switch (_documentListTypeEnum)
            {
                case DocumentListTypeEnum.Groupe:
                    await Navigation.PushAsync(new DocumentListView(_affaireId, document.EtapeKey));
                    break;
                case DocumentListTypeEnum.Etape:
                    if (_scope.Resolve<IInfoApp>().EnableErc)
                    {
                        // Only the two configured order steps open the orders list, and only when
                        // the flag is on; every other case opens the section list.
                        if (document.EtapeKey == AppConfig.WorkflowEtapeCommandesDematerialiseesEtude || document.EtapeKey == AppConfig.WorkflowEtapeCommandesDematerialiseesTravaux)
                        {
                            await Navigation.PushAsync(new Commandes.CommandesListView(_affaireId, document.EtapeKey, document.Libelle));
                        }
                        else
                        {
                            // Passes this page's step key, not the tapped item's key.
                            await Navigation.PushAsync(new DocumentListBySectionView(_affaireId, _etapeKey, document.Libelle));
                        }
                    }
                    else
                    {
                        await Navigation.PushAsync(new DocumentListBySectionView(_affaireId, _etapeKey, document.Libelle));
                    }
                    break;
                case DocumentListTypeEnum.PieceJointe:
                    await Navigation.PushAsync(new DocumentListBySectionView(_affaireId, document.Libelle));
                    break;
                default:
                    throw new NotImplementedException(_documentListTypeEnum.ToString());
            }

            // Clearing the selection lets the same row be tapped again; the change event this
            // raises stops at the null check above.
            DocumentList.SelectedItem = null;
        }
    }
}
