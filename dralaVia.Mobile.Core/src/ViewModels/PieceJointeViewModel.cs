/*
 * Wraps an attachment for display. It forwards the id, size, name, author and sync data to the
 * wrapped object and adds a local deleted flag with change notifications.
 */
using System;

using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.ViewModels
{
    public class PieceJointeViewModel : ViewModelBase, IPieceJointe, ISynchronizable
    {
        private readonly IPieceJointe _pj;

        public PieceJointeViewModel(IPieceJointe pj)
        {
            // Rejecting null here lets every forwarding member rely on the wrapped object.
            if (pj == null)
            {
                throw new ArgumentNullException(nameof(pj));
            }
            this._pj = pj;
        }

        public int Id => _pj.Id;

        public long Size => _pj.Size;

        public string Name => _pj?.Name;

        /// <summary>
        /// Deletion is tracked only in the view model and is never written to the wrapped
        /// attachment.
        /// </summary>
        private bool _deleted;

        public bool IsDeleted
        {
            get
            {
                return _deleted;
            }
            set
            {
                if (_deleted == value)
                {
                    return;
                }
                _deleted = value;
                FirePropertyChanged(nameof(IsDeleted));
            }
        }

        string IPieceJointe.Author => _pj.Author;

        SyncStatus ISynchronizable.SyncStatus
        {
            get
            {
                // The wrapped object must also implement ISynchronizable, otherwise this cast
                // throws InvalidCastException.
                return ((ISynchronizable)_pj).SyncStatus;
            }
            set
            {
                if (((ISynchronizable)this).SyncStatus == value)
                {
                    return;
                }
                ((ISynchronizable)_pj).SyncStatus = value;
                FirePropertyChanged(nameof(ISynchronizable.SyncStatus));
            }
        }

        DateTime ISynchronizable.LastSync
        {
            get
            {
                return ((ISynchronizable)_pj).LastSync;
            }
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs just in Kind is
                // treated as unchanged and is not written.
                if (DateTime.Equals(((ISynchronizable)this).LastSync, value))
                {
                    return;
                }
                ((ISynchronizable)_pj).LastSync = value;
                FirePropertyChanged(nameof(ISynchronizable.LastSync));
            }
        }
    }
}
