/*
 * Lets a record carry its synchronization state as a SyncStatus value and the time of its
 * LastSync. SyncStatus has five distinct values, 0 to 4. Every other member is an alias that
 * reuses one of those five values.
 */
using System;

namespace belvaRix.Contracts.Interfaces
{
    public interface ISynchronizable
    {
        SyncStatus SyncStatus { get; set; }

        DateTime LastSync { get; set; }
    }

    /// <summary>
    /// Aliases share their base member's number, so equality checks and numeric storage cannot
    /// tell, for example, Loaded from Valid, since both are 1. ToString on a shared value returns
    /// one of the names bearing it, with no guaranteed choice. A switch cannot list two aliases of
    /// one value, because their case labels would be duplicates.
    /// </summary>
    public enum SyncStatus
    {
        /// <summary>
        /// Inconnu.
        /// </summary>
        [Attributes.EnumDisplayName("Inconnu")]
        Unknown = 0,

        /// <summary>
        /// Synchronisé.
        /// </summary>
        [Attributes.EnumDisplayName("Synchronisé")]
        Synced = 1,

        /// <summary>
        /// Modifié.
        /// </summary>
        [Attributes.EnumDisplayName("Modifié")]
        Modified = 2,

        /// <summary>
        /// Nouveau.
        /// </summary>
        [Attributes.EnumDisplayName("Nouveau")]
        New = 3,

        /// <summary>
        /// Supprimé.
        /// </summary>
        [Attributes.EnumDisplayName("Supprimé")]
        Deleted = 4,

        // Names the callers use for the same five states, with the same label.
        [Attributes.EnumDisplayName("Inconnu")] None = Unknown,
        /// <summary>
        /// Each alias repeats the display label of the member it equals. That way, a label lookup
        /// that resolves a value to any of its names gives the same text. A new alias must copy its
        /// base member's label to keep this true.
        /// </summary>
        [Attributes.EnumDisplayName("Synchronisé")] Loaded = Synced,
        [Attributes.EnumDisplayName("Synchronisé")] NoAction = Synced,
        [Attributes.EnumDisplayName("Synchronisé")] Synchronized = Synced,
        [Attributes.EnumDisplayName("Synchronisé")] Valid = Synced,
        /// <summary>
        /// Enum.Parse accepts any of these names and yields 2, the value of Modified.
        /// </summary>
        [Attributes.EnumDisplayName("Modifié")] LocalUpdate = Modified,
        [Attributes.EnumDisplayName("Modifié")] NeedToUpdate = Modified,
        [Attributes.EnumDisplayName("Modifié")] PendingChanges = Modified,
        [Attributes.EnumDisplayName("Modifié")] PendingModified = Modified,
        [Attributes.EnumDisplayName("Modifié")] PendingUpdate = Modified,
        [Attributes.EnumDisplayName("Modifié")] UpdatedPending = Modified,
        [Attributes.EnumDisplayName("Nouveau")] Added = New,
        [Attributes.EnumDisplayName("Nouveau")] Created = New,
        [Attributes.EnumDisplayName("Nouveau")] NewRecord = New,
        [Attributes.EnumDisplayName("Nouveau")] PendingAdd = New,
        [Attributes.EnumDisplayName("Nouveau")] PendingCreate = New,
        [Attributes.EnumDisplayName("Nouveau")] PendingNew = New,
        [Attributes.EnumDisplayName("Nouveau")] ToBeInserted = New,
        [Attributes.EnumDisplayName("Nouveau")] NeedToSync = New,
        [Attributes.EnumDisplayName("Nouveau")] PushUpdate = New,
        [Attributes.EnumDisplayName("Nouveau")] ToSend = New,
        [Attributes.EnumDisplayName("Nouveau")] ToUpload = New,
        [Attributes.EnumDisplayName("Nouveau")] TempFile = New,
        [Attributes.EnumDisplayName("Nouveau")] DownloadAndUploadRequired = New,
        [Attributes.EnumDisplayName("Nouveau")] Pending = New,
        [Attributes.EnumDisplayName("Supprimé")] AddedInDb = Deleted,
        [Attributes.EnumDisplayName("Supprimé")] DeletedRequest = Deleted,
        [Attributes.EnumDisplayName("Supprimé")] MarkedAsDelete = Deleted,
        [Attributes.EnumDisplayName("Supprimé")] MarkedAsDeleted = Deleted,
        [Attributes.EnumDisplayName("Supprimé")] NeedToBeDeleted = Deleted,
        [Attributes.EnumDisplayName("Supprimé")] PushDeleted = Deleted,
    }
}
