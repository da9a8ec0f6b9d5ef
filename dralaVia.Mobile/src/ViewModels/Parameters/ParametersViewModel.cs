/*
 * Backs a settings page where the user picks how often data syncs and on which network downloads
 * run, and can start a sync by hand. The frequency and condition getters read FormsSettings. Their
 * setters write both FormsSettings and the core settings, save, and raise change events for the
 * value and its display text. A frequency change tells every registered user-changed listener
 * about the current user, so the background schedule uses the new frequency. SyncManually runs the
 * data sync and then the document downloads on a background task, guarded by a flag, and refreshes
 * the last-sync label on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Services;
using Xamarin.Forms;
using Settings = dralaVia.Mobile.Core.Configuration.Settings;

namespace dralaVia.Mobile.ViewModels.Parameters
{
    public class ParametersViewModel : PageViewModelBase, IHaveMessageBox
    {
        #region Fields

        /// <summary>
        /// Set just before a manual sync task starts and cleared in its finally block, so
        /// SyncManually can refuse a second run while one is active.
        /// </summary>
        private bool _isBackgroundSyncing;

        #endregion
        #region Property

        public SyncFrequency SelectedSyncFrequency
        {
            get => FormsSettings.Current.SyncFrequency;
            set
            {
                if (SelectedSyncFrequency == value)
                {
                    return;
                }

                FormsSettings.Current.SyncFrequency = value;
                // The core settings receive the value mapped through SyncFrequenciesValues, not
                // the enum itself.
                Core.Configuration.Settings.Current.SyncFrequency = FormsSettings.SyncFrequenciesValues[value];
                FormsSettings.Save();
                // The background sync is scheduled on each user change: told again, it takes the new
                // frequency now.
                var scope = ((App) Application.Current).ApplicationScope;
                foreach (var listener in scope.Resolve<IEnumerable<IApiUserChangedListener>>())
                    listener.OnUserChanged(scope.Resolve<IApiUserProvider>().ApiUser);
                // Frequencytext is derived from the selected frequency, so it is notified together
                // with it.
                OnPropertyChanged(nameof(Frequencytext));
                OnPropertyChanged(nameof(SelectedSyncFrequency));
            }
        }

        public DownloadSyncModeEnum SelectedSyncCondition
        {
            get => FormsSettings.Current.DownloadCondition;
            set
            {
                if (SelectedSyncCondition == value)
                {
                    return;
                }

                FormsSettings.Current.DownloadCondition = value;
                Core.Configuration.Settings.Current.DownloadSyncMode = value;
                FormsSettings.Save();
                OnPropertyChanged(nameof(SyncConditionText));
                OnPropertyChanged(nameof(SelectedSyncCondition));
            }
        }

        public string Frequencytext => FormsSettings.SyncFrequenciesDisplayValues[SelectedSyncFrequency];

        public string SyncConditionText => FormsSettings.DonwloadConditionsValues[SelectedSyncCondition];

        private string lastSyncDate;
        public string LastSyncDate
        {
            get => lastSyncDate;
            set
            {
                if (string.Equals(lastSyncDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                lastSyncDate = value;
                OnPropertyChanged(nameof(LastSyncDate));
            }
        }
        #endregion

        public ParametersViewModel()
        {
            // A stored None is replaced by WifiOnly and saved, so the page always opens with a
            // concrete download condition.
            if (FormsSettings.Current.DownloadCondition == DownloadSyncModeEnum.None)
            {
                FormsSettings.Current.DownloadCondition = DownloadSyncModeEnum.WifiOnly;
                FormsSettings.Save();
            }

            SetLastsyncDate();
        }

        private void SetLastsyncDate()
        {
            // A null stored date means no sync has been recorded and is shown as never. Otherwise
            // the local time is formatted as dd/MM/yy and a 24-hour HH:mm.
            var dt = Settings.Current.LastSyncDate?.ToLocalTime();

            LastSyncDate = dt == null
                ? "Dernière synchronisation : Jamais"
                : $"Dernière synchronisation : {dt:dd/MM/yy à HH:mm}";
        }

        public void SyncManually()
        {
            if (_isBackgroundSyncing)
            {
                MessageBox.SetMessage(MessageType.Warning,"Une synchronisation est déjà en cours.");
                return;
            }

            // Each run gets its own child scope, so the services resolved for it are disposed in
            // the finally block. If the application scope is null, nothing starts and no message
            // is shown.
            var scope = ((App) Application.Current).ApplicationScope?.BeginLifetimeScope();
            if (scope == null) return;

            // The flag is set before the task starts, so a second tap is refused at once.
            _isBackgroundSyncing = true;
            Task.Run(async () =>
            {
                try
                {
                    var syncManager = scope.Resolve<IDataSyncManagerBase>();
                    // The steps run in order, so document downloads are scheduled only after the
                    // data sync completes. If the data sync throws, the download step is skipped.
                    await syncManager.DefaultSynchronization();

                    var syncFileManager = scope.Resolve<FileSyncManager>();
                    await syncFileManager.ScheduleAllMissingAffaireDocumentDownloads();
                }
                catch (Exception)
                {
                    // ignore
                }
                finally
                {
                    // The scope is disposed and the flag is cleared whether or not a step threw,
                    // so a failed run does not block later taps.
                    scope.Dispose();
                    _isBackgroundSyncing = false;
                }

                // The label is refreshed on the main thread because it raises a change event bound
                // to the UI. It rereads the stored date whatever the outcome.
                Device.BeginInvokeOnMainThread(SetLastsyncDate);
            });

            // Shown as soon as the task is queued, without waiting for it.
            MessageBox.SetMessage(MessageType.Info,"Synchronisation en tache de fond démarrée",true);
        }
    }
}
