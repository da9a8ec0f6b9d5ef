using System;
using System.Collections.Generic;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace dralaVia.Mobile.Services
{
    /// <summary>
    /// The pages' own preferences (sync frequency, download condition, last user name), kept as one
    /// JSON value in the device's secure storage beside the core Settings. Initialize loads them at
    /// start, Save writes them back.
    /// </summary>
    public class FormsSettings
    {
        private const string StorageKey = nameof(FormsSettings);

        public static FormsSettings Current { get; private set; } = new FormsSettings();

        /// <summary>
        /// Minutes between two synchronisations, as stored in Settings.SyncFrequency (whose default,
        /// 180, is the default choice here: 3 hours); 0 never synchronises.
        /// </summary>
        public static IReadOnlyDictionary<SyncFrequency, int> SyncFrequenciesValues { get; } = new Dictionary<SyncFrequency, int>
        {
            { SyncFrequency.never, 0 },
            { SyncFrequency.minutes15, 15 },
            { SyncFrequency.minutes30, 30 },
            { SyncFrequency.hour1, 60 },
            { SyncFrequency.hours3, 180 },
            { SyncFrequency.hours6, 360 }
        };

        public static IReadOnlyDictionary<SyncFrequency, string> SyncFrequenciesDisplayValues { get; } = new Dictionary<SyncFrequency, string>
        {
            { SyncFrequency.never, "Jamais" },
            { SyncFrequency.minutes15, "15 minutes" },
            { SyncFrequency.minutes30, "30 minutes" },
            { SyncFrequency.hour1, "1 heure" },
            { SyncFrequency.hours3, "3 heures" },
            { SyncFrequency.hours6, "6 heures" }
        };

        /// <summary>
        /// Display text of the two conditions the preferences page offers.
        /// </summary>
        public static IReadOnlyDictionary<DownloadSyncModeEnum, string> DonwloadConditionsValues { get; } = new Dictionary<DownloadSyncModeEnum, string>
        {
            { DownloadSyncModeEnum.AnyNetwork, "Sans condition de réseau" },
            { DownloadSyncModeEnum.WifiOnly, "En wifi uniquement" }
        };

        /// <summary>
        /// Last user name typed or signed in with, offered again on the login page.
        /// </summary>
        public string Username { get; set; }

        public SyncFrequency SyncFrequency { get; set; } = SyncFrequency.hours3;

        public DownloadSyncModeEnum DownloadCondition { get; set; }

        /// <summary>
        /// Loads the stored preferences; missing or unreadable ones leave the defaults.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                var json = SecureStorage.GetAsync(StorageKey).Result;
                Current = string.IsNullOrEmpty(json)
                    ? new FormsSettings()
                    : JsonConvert.DeserializeObject<FormsSettings>(json) ?? new FormsSettings();
            }
            catch (Exception)
            {
                Current = new FormsSettings();
            }
        }

        public static void Save()
        {
            SecureStorage.SetAsync(StorageKey, JsonConvert.SerializeObject(Current)).Wait();
        }
    }
}
