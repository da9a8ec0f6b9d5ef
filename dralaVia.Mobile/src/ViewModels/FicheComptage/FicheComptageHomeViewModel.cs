/*
 * A view model for a page that lists the counting sheets of one affaire and submits them.
 * Initialize stores the affaire fields and then calls FetchFichesComptage. FetchFichesComptage
 * runs on a background task: it synchronizes the store and referentials, refreshes the template,
 * sets the create permission, and loads the sheets as card view models. The loading flags feed the
 * derived visibility properties, and each setter raises change notifications for the properties
 * that depend on it. SubmitFc checks rights, status and connectivity, updates the
 * ready-for-submission mark, refetches the list and then reports any error in the message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Localization;
using dralaVia.Mobile.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using dralaVia.Mobile.Extensions;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    public class FicheComptageHomeViewModel : PageViewModelBase, IHaveMessageBox
    {
        /// <summary>
        /// The scope is read from the running application at construction, so Application.Current
        /// must be an App instance when this view model is created.
        /// </summary>
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        /// <summary>
        /// One token source is passed to every synchronization, query and submit call made by this
        /// view model.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private bool _canCreateOrEditFicheComptage;
        private IEnumerable<FicheComptageCardViewModel> _fichesComptage;
        private int _idAffaire;
        private string _numeroAffaire;
        private int _fkIdPlaqueSolrenor;
        private string _title;
        private string _titleAffaire;
        /// <summary>
        /// Starts true so that the first render shows the loading state instead of the empty-list
        /// message.
        /// </summary>
        private bool _isFirstLoading = true;
        private bool _isRefresh;
        private Dictionary<int, string> _numPdlFcList;
        private TypeUtilisationEnum _typeUtilisation;

        /// <summary>
        /// The service is resolved from the scope on every access, and is null if the scope is
        /// null.
        /// </summary>
        private FicheComptageService FicheComptageService => _scope?.Resolve<FicheComptageService>();

        public string EmptyFicheComptage => AppResources.FcNoIsCreated;

        /// <summary>
        /// Example: after a load that returns no sheets, this is true; during a refresh, it is
        /// false even when the list is empty.
        /// </summary>
        public bool DisplayEmptyFicheComptage => (FichesComptage == null || !FichesComptage.Any()) && !DisplayIsLoading;

        public bool DisplayIsLoading => IsFirstLoading || IsRefresh;

        public bool CanCreateOrEditFicheComptage
        {
            get => _canCreateOrEditFicheComptage;
            set
            {
                if (_canCreateOrEditFicheComptage == value) return;
                _canCreateOrEditFicheComptage = value;
                // CreateButtonIsVisible is computed from this value, so it must be notified as
                // well.
                Notify(nameof(CreateButtonIsVisible));
                Notify(nameof(CanCreateOrEditFicheComptage));
            }
        }

        public IEnumerable<FicheComptageCardViewModel> FichesComptage
        {
            get => _fichesComptage;
            set
            {
                // Equals compares the new sequence with the stored one, and each fetch builds a
                // new query object, so every fetch stores the result and notifies.
                if (Equals(_fichesComptage, value)) return;
                _fichesComptage = value;
                // DisplayEmptyFicheComptage and FcListIsVisible are computed from the list, so
                // both are notified before the list itself.
                Notify(nameof(DisplayEmptyFicheComptage));
                Notify(nameof(FcListIsVisible));
                Notify(nameof(FichesComptage));
            }
        }

        public int IdAffaire
        {
            get => _idAffaire;
            set
            {
                if (_idAffaire == value) return;
                _idAffaire = value;
                Notify(nameof(IdAffaire));
            }
        }

        private string NumeroAffaire
        {
            get => _numeroAffaire;
            set
            {
                if (string.Equals(_numeroAffaire, value, StringComparison.Ordinal)) return;
                _numeroAffaire = value;
                Notify(nameof(NumeroAffaire));
            }
        }

        public int FkIdPlaqueSolrenor
        {
            get => _fkIdPlaqueSolrenor;
            set
            {
                if(_fkIdPlaqueSolrenor == value) return;
                _fkIdPlaqueSolrenor = value;
                Notify(nameof(FkIdPlaqueSolrenor));
            }
        }

        public string TitleFc
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                Notify(nameof(TitleFc));
            }
        }

        public string TitleAffaire
        {
            get => _titleAffaire;
            set
            {
                if (string.Equals(_titleAffaire, value, StringComparison.Ordinal)) return;
                _titleAffaire = value;
                Notify(nameof(TitleAffaire));
            }
        }

        public Dictionary<int,string> NumPdlFcList
        {
            get => _numPdlFcList;
            set
            {
                if (Equals(_numPdlFcList, value)) return;
                _numPdlFcList = value;
                Notify(nameof(NumPdlFcList));
            }
        }

        public TypeUtilisationEnum TypeUtilisation
        {
            get => _typeUtilisation;
            set
            {
                if (_typeUtilisation == value) return;
                _typeUtilisation = value;
                Notify(nameof(TypeUtilisation));
            }
        }

        public bool IsFirstLoading
        {
            get => _isFirstLoading;
            set
            {
                if (_isFirstLoading == value) return;
                _isFirstLoading = value;
                // Each loading flag feeds DisplayIsLoading, so every visibility property that
                // depends on it is notified here.
                Notify(nameof(DisplayIsLoading));
                Notify(nameof(DisplayEmptyFicheComptage));
                Notify(nameof(FcListIsVisible));
                Notify(nameof(CreateButtonIsVisible));
                Notify(nameof(IsFirstLoading));
            }
        }

        public bool IsRefresh
        {
            get => _isRefresh;
            set
            {
                if (_isRefresh == value) return;
                _isRefresh = value;
                Notify(nameof(DisplayIsLoading));
                Notify(nameof(DisplayEmptyFicheComptage));
                Notify(nameof(FcListIsVisible));
                Notify(nameof(CreateButtonIsVisible));
                Notify(nameof(IsRefresh));
            }
        }

        public bool FcListIsVisible => !DisplayIsLoading && FichesComptage != null && FichesComptage.Any();

        public bool CreateButtonIsVisible => !DisplayIsLoading && CanCreateOrEditFicheComptage;

        /// <summary>
        /// A new Command is created each time the binding reads this property.
        /// </summary>
        public ICommand Refresh => new Command(async () => await FetchFichesComptage());

        /// <summary>
        /// The job fields must be set before fetching, because the sync and queries read IdAffaire,
        /// TypeUtilisation and FkIdPlaqueSolrenor.
        /// </summary>
        public async Task Initialize(int idAffaire, string numeroAffaire, int fkIdPlaque, TypeUtilisationEnum typeUtilisation)
        {
            // These fields are set before the fetch because the fetch reads IdAffaire,
            // TypeUtilisation and FkIdPlaqueSolrenor.
            NumeroAffaire = numeroAffaire;
            IdAffaire = idAffaire;
            FkIdPlaqueSolrenor = fkIdPlaque;
            TypeUtilisation = typeUtilisation;
            TitleFc = $"Comptage {TypeUtilisation.Description()}";
            TitleAffaire = $"Affaire n° {NumeroAffaire}";
            await FetchFichesComptage();
        }

        private async Task FetchFichesComptage()
        {
            // While IsRefresh is true, DisplayIsLoading is true, which hides the list, the empty
            // message and the create button.
            IsRefresh = true;
            var synchroReferentialFailed = false;
            try
            {
                // Synchronization and queries run on the thread pool, and the bound properties and
                // the message box are also updated from that thread.
                await Task.Run(async () =>
                {
                    var ok = await FicheComptageService.SynchronizeFcStoreAndReferentials(true, IdAffaire, TypeUtilisation, _cancellationTokenSource.Token);
                    
                    if (!ok)
                    {
                        // When synchronization fails, the warning stays shown and the template
                        // update is skipped, but the sheets are still loaded below.
                        MessageBox.SetMessage(MessageType.Warning, AppResources.SynchroReferentialFailed, false);
                        MessageBox.Visible = true;
                        synchroReferentialFailed = true;
                    }
                    else
                        // A new sheet is built from this affaire's template, kept in the local store.
                        await FicheComptageService.UpdateFicheComptageTemplate(IdAffaire, TypeUtilisation, _cancellationTokenSource.Token);

                    // Creating or editing is allowed only if synchronization succeeded and the
                    // user setting also permits it.
                    CanCreateOrEditFicheComptage = !(synchroReferentialFailed) && Settings.Current.CanCreateOrEditFicheComptage;

                    var fichesComptage = await FicheComptageService.FichesComptageByAffaire(IdAffaire, TypeUtilisation, _cancellationTokenSource.Token);
                    // The cards are ordered newest-modified first. Select is deferred, so
                    // RetrieveReadyForSubmissionState runs again each time the sequence is
                    // enumerated. A null result becomes an empty list.
                    FichesComptage = fichesComptage
                        ?.OrderByDescending(a => a.Modified)
                        .Select(a => new FicheComptageCardViewModel(a, FicheComptageService.RetrieveReadyForSubmissionState(a.Id), FkIdPlaqueSolrenor))
                        ?? new List<FicheComptageCardViewModel>();
                    NumPdlFcList = FicheComptageService.FicheComptageListIdAndNumPdl(IdAffaire);
                    // On success, this hides any warning left over from an earlier failed
                    // synchronization.
                    if (!synchroReferentialFailed)
                        MessageBox.Visible = false;
                });
            }
            finally
            {
                // The finally block clears both flags even if the task throws. The exception still
                // propagates to the caller after the short delay.
                await Task.Delay(100);
                IsFirstLoading = false;
                IsRefresh = false;
            }
        }

        public async Task<bool> SubmitFc(int idFc, TypeStatutFicheComptage statutFc, SyncStatus syncStatutFc, int fkIdPlaque)
        {
            string errorMessage = null;
            ResponseValidity response = null;
            var success = false;
            
            // The rights check comes first, and when it fails the method returns false without
            // refetching.
            if (!FicheComptageHelper.UserHasRightsToSubmit(fkIdPlaque))
            {
                MessageBox.SetMessage(MessageType.Danger, AppResources.FcRightUserErrorSubmitting, true);
                return false;
            }

            // The helper decides from the status and sync state whether the sheet can be
            // submitted, and returns the reason in fcIssue.
            var canSubmit = FicheComptageHelper.CanSubmitFromStatutFcAndSynchro(statutFc, syncStatutFc, out var fcIssue);
            if (canSubmit && IsConnected)
            {
                try
                {
                    IsBusy = true;
                    // If the call throws, the error is tracked, response stays null and success
                    // ends up false.
                    response = await FicheComptageService.SubmitFc(idFc, _cancellationTokenSource.Token);    
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        {"idFc: ", $"{idFc}"},
                        {"UserId", Settings.Current.UserId ?? ""},
                        {"statutFc: ", $"{statutFc}"},
                        {"syncStatutFc", $"{syncStatutFc}"},
                        {"fkIdPlaque: ", $"{fkIdPlaque}"},
                    });
                }
                finally
                {
                    IsBusy = false;
                }
                
                // Success needs a non-null response with IsSuccess. The first server message, if
                // any, becomes the error text.
                success = response != null && response.IsSuccess;
                errorMessage = response?.Content?.Messages?.FirstOrDefault();
                // After a successful submit, the sheet is no longer marked ready for submission.
                if(success)
                    FicheComptageService.MarkReadyForSubmission(idFc, false);
            }
            else
            {
                // This branch runs when submission is not allowed or when the device is offline.
                // It uses the helper's reason, or a generic error if there is none.
                errorMessage = fcIssue ?? AppResources.PreparingSubmissionError;
                if (!IsConnected)
                {
                    // Offline, a sheet in Created status is marked ready for submission, and the
                    // connection error replaces any other message.
                    if (statutFc == TypeStatutFicheComptage.Created)
                        FicheComptageService.MarkReadyForSubmission(idFc, true);
                    errorMessage = AppResources.ConnexionError;
                }
            }
            // The list is refetched on every path past the rights check so that the cards show the
            // new state. The error is set afterwards, so the refetch's message box updates do not
            // replace it.
            await FetchFichesComptage();
            
            if (!success)
                MessageBox.SetMessage(MessageType.Danger, errorMessage ?? AppResources.SubmitFCError, true);

            return success;
        }
    }
}
