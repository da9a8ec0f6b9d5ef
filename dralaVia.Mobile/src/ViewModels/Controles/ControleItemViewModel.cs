using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Models;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;

namespace dralaVia.Mobile.ViewModels.Controles
{
    /// <summary>
    /// One question of a site inspection with its answer, its justification and its photos (those
    /// already sent, then those taken since, sent with the next save).
    /// </summary>
    public class ControleItemViewModel : ViewModelBase
    {
        private readonly ControleChantierQuestionReponse _item;

        public ControleItemViewModel(ControleChantierQuestionReponse item, string numAffaire)
        {
            _item = item;
            Photos = new ObservableCollection<RemoteFileViewModel>(
                (item.Value?.PiecesJointes ?? new List<PieceJointe>()).Select(a => (RemoteFileViewModel) new PieceJointeFileViewModel(a, numAffaire)));
        }

        public int QuestionId => _item.Id;

        /// <summary>
        /// The answer may be changed (the inspection is the user's and still open).
        /// </summary>
        public bool IsWritable { get; set; }

        public IReadOnlyList<string> Categories => _item.Categorie ?? new List<string>();

        public string Title => Categories.LastOrDefault() ?? "Question";

        public string SubTitle => _item.Libelle;

        /// <summary>
        /// A non-conformity on this question blocks the work.
        /// </summary>
        public bool ShowWarning => _item.Bloquante;

        public string Help => _item.Aide;

        public string DetailedHelp => _item.AideDetaillee;

        public TypeControleChantierReponse TypeControleChantierReponse
        {
            get => _item.Value == null ? TypeControleChantierReponse.Null : (TypeControleChantierReponse) _item.Value.Value;
            set
            {
                if (TypeControleChantierReponse == value) return;
                Reponse.Value = (int) value;
                OnPropertyChanged();
            }
        }

        public string Justification
        {
            get => _item.Value?.Justification;
            set
            {
                if (string.Equals(Justification, value)) return;
                Reponse.Justification = value;
                OnPropertyChanged();
            }
        }

        private ControleChantierReponse Reponse => _item.Value ?? (_item.Value = new ControleChantierReponse { FkIdQuestion = _item.Id, Value = (int) TypeControleChantierReponse.Null });

        public ObservableCollection<RemoteFileViewModel> Photos { get; }

        /// <summary>
        /// Photos taken since the last save, to be sent with it.
        /// </summary>
        public List<IUploadPieceJointe> NewPhotos { get; } = new List<IUploadPieceJointe>();

        public void AddPhoto(IUploadPieceJointe photo)
        {
            NewPhotos.Add(photo);
            Photos.Add(new PieceJointeFileViewModel(photo));
            OnPropertyChanged(nameof(Photos));
        }
    }
}
