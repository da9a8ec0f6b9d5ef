using System;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Implemented by records kept offline on the device and reconciled with the server later.
    /// </summary>
    public interface ISynchronizable
    {
        /// <summary>
        /// Tells the sync process whether the record must be sent, created, deleted or left alone.
        /// </summary>
        SyncStatus SyncStatus { get; set; }

        /// <summary>
        /// Time of the last successful exchange with the server for this record.
        /// </summary>
        DateTime LastSync { get; set; }
    }

    /// <summary>
    /// Offline state of a record; the numeric values are stored, so keep them stable when adding
    /// members.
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
        Deleted = 4
    }
}
