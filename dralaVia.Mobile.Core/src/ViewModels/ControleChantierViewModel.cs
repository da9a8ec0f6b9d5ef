using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Models;
using Newtonsoft.Json;

namespace dralaVia.Mobile.Core.ViewModels
{
    /// <summary>
    /// A site inspection as shown and filled in: the record's fields, its gamme's questions with
    /// their answers, and the indicators worked out from them. It is saved as it is (it is the
    /// contract), so the answers given through GetFullItems go out in Items.
    /// </summary>
    public class ControleChantierViewModel : ViewModelBase, IControleChantierControle
    {
        /// <summary>
        /// The active questions of the gamme, in order, each with its answer (null until given).
        /// </summary>
        private readonly List<ControleChantierQuestionReponse> _fullItems = new List<ControleChantierQuestionReponse>();

        /// <summary>
        /// The answers the record came with; those to questions no longer in the gamme are sent
        /// back as they were.
        /// </summary>
        private readonly List<ControleChantierReponse> _answers = new List<ControleChantierReponse>();

        public ControleChantierViewModel()
        {
        }

        /// <summary>
        /// A new inspection of the gamme at the level chosen, every question unanswered.
        /// </summary>
        public ControleChantierViewModel(IGammeControle gamme, int niveau)
        {
            Gamme = gamme;
            FkIdGammeControle = gamme.Id;
            Niveau = niveau;
            Status = TypeStatusControle.Brouillon;
            BuildItems();
            UpdateIndicators();
        }

        /// <summary>
        /// A saved inspection with its gamme: the indicators are worked out again from the answers.
        /// </summary>
        public ControleChantierViewModel(IGammeControle gamme, IControleChantierControle ctl) : this(ctl)
        {
            Gamme = gamme;
            BuildItems();
            UpdateIndicators();
        }

        /// <summary>
        /// A saved inspection without its gamme: the rates are the ones stored with it.
        /// </summary>
        public ControleChantierViewModel(IControleChantierControle ctl)
        {
            Id = ctl.Id;
            FkIdAffaire = ctl.FkIdAffaire;
            FkIdGammeControle = ctl.FkIdGammeControle;
            Tranche = ctl.Tranche;
            Niveau = ctl.Niveau;
            TypePrestation = ctl.TypePrestation;
            Status = (TypeStatusControle) ctl.Status;
            Entreprise = ctl.Entreprise;
            Commentaire = ctl.Commentaire;
            CommentaireAll = ctl.CommentaireAll;
            Libelle = ctl.Libelle;
            FkIdValideurVoulu = ctl.FkIdValideurVoulu;
            FkIdControleur = ctl.FkIdControleur;
            Author = ctl.Author;
            AuthorId = ctl.AuthorId;
            Date = ctl.Date;
            SyncStatus = ctl.SyncStatus;
            LastSync = ctl.LastSync;
            if (ctl.Items != null)
                _answers.AddRange(ctl.Items.Where(a => a != null).Select(ControleChantierReponse.FromContract));

            Completude = ctl.Completude;
            Conformite = ctl.Conformite;
            CountBloquant = ctl.CountBloquant;
            TauxCompletudeGlobal = ctl.Completude / 100m;
            TauxConformite = ctl.Conformite / 100m;
            TotalAnswered = _answers.Count(a => a.Value != (int) TypeControleChantierReponse.Null);
            TotalNonConformites = _answers.Count(a => a.Value == (int) TypeControleChantierReponse.NonConforme);
        }

        private void BuildItems()
        {
            _fullItems.Clear();
            if (Gamme?.Questions == null)
                return;
            foreach (var question in Gamme.Questions.Where(q => q != null && q.Active).OrderBy(q => q.Ordre))
            {
                _fullItems.Add(new ControleChantierQuestionReponse(question)
                {
                    Value = _answers.FirstOrDefault(a => a.FkIdQuestion == question.Id)
                });
            }
        }

        /// <summary>
        /// Every active question of the gamme with its answer; answering sets the item's Value.
        /// </summary>
        public List<ControleChantierQuestionReponse> GetFullItems() => _fullItems;

        /// <summary>
        /// Works the counts and rates out from the answers, as the server does on save: completude
        /// over the questions, conformity over the questions observed (not "non observé"), blocking
        /// non-conformities on the questions marked Bloquante.
        /// </summary>
        public void UpdateIndicators()
        {
            var answered = _fullItems
                .Where(q => q.Value != null && q.Value.Value != (int) TypeControleChantierReponse.Null)
                .ToList();
            var observed = answered
                .Where(q => q.Value.Value != (int) TypeControleChantierReponse.NonObserve)
                .ToList();
            var ouvrage = observed
                .Where(q => q.Qualification == (int) TypeQuestionControleQualification.ConformiteOuvrage)
                .ToList();

            TotalAnswered = answered.Count;
            TotalNonConformites = observed.Count(q => q.Value.Value == (int) TypeControleChantierReponse.NonConforme);
            CountBloquant = observed.Count(q => q.Bloquante && q.Value.Value == (int) TypeControleChantierReponse.NonConforme);
            TauxCompletudeGlobal = Rate(answered.Count, _fullItems.Count);
            TauxConformite = Rate(observed.Count(q => q.Value.Value == (int) TypeControleChantierReponse.Conforme), observed.Count);
            TauxControleConformiteOuvrage = Rate(ouvrage.Count(q => q.Value.Value == (int) TypeControleChantierReponse.Conforme), ouvrage.Count);
            Completude = (int) (TauxCompletudeGlobal * 100);
            Conformite = (int) (TauxConformite * 100);
        }

        private static decimal Rate(int count, int total) => total == 0 ? 0 : Math.Min(1m, (decimal) count / total);

        #region Record

        private int _id;
        public int Id { get => _id; set => Set(ref _id, value, nameof(Id)); }

        private int _fkIdAffaire;
        public int FkIdAffaire { get => _fkIdAffaire; set => Set(ref _fkIdAffaire, value, nameof(FkIdAffaire)); }

        private int _fkIdGammeControle;
        public int FkIdGammeControle { get => _fkIdGammeControle; set => Set(ref _fkIdGammeControle, value, nameof(FkIdGammeControle)); }

        private int _tranche;
        public int Tranche { get => _tranche; set => Set(ref _tranche, value, nameof(Tranche)); }

        private int _niveau;
        public int Niveau
        {
            get => _niveau;
            set
            {
                if (Set(ref _niveau, value, nameof(Niveau)))
                    OnPropertyChanged(nameof(NiveauForDisplay));
            }
        }

        /// <summary>
        /// Level 3 is the VPS; the others read "Niveau n".
        /// </summary>
        public string NiveauForDisplay => Niveau == 3 ? "VPS" : $"Niveau {Niveau}";

        private int _typePrestation;
        public int TypePrestation { get => _typePrestation; set => Set(ref _typePrestation, value, nameof(TypePrestation)); }

        private TypeStatusControle _status;
        /// <summary>
        /// Sent as its number, which is what the contract's Status holds.
        /// </summary>
        public TypeStatusControle Status { get => _status; set => Set(ref _status, value, nameof(Status)); }

        int IControleChantierControle.Status => (int) Status;

        private string _entreprise;
        public string Entreprise { get => _entreprise; set => Set(ref _entreprise, value, nameof(Entreprise)); }

        private string _commentaire;
        public string Commentaire { get => _commentaire; set => Set(ref _commentaire, value, nameof(Commentaire)); }

        private string _commentaireAll;
        public string CommentaireAll { get => _commentaireAll; set => Set(ref _commentaireAll, value, nameof(CommentaireAll)); }

        private string _libelle;
        public string Libelle { get => _libelle; set => Set(ref _libelle, value, nameof(Libelle)); }

        private Guid? _fkIdValideurVoulu;
        public Guid? FkIdValideurVoulu { get => _fkIdValideurVoulu; set => Set(ref _fkIdValideurVoulu, value, nameof(FkIdValideurVoulu)); }

        private string _fkIdControleur;
        public string FkIdControleur { get => _fkIdControleur; set => Set(ref _fkIdControleur, value, nameof(FkIdControleur)); }

        private string _author;
        public string Author { get => _author; set => Set(ref _author, value, nameof(Author)); }

        private string _authorId;
        public string AuthorId { get => _authorId; set => Set(ref _authorId, value, nameof(AuthorId)); }

        private DateTime? _date;
        public DateTime? Date { get => _date; set => Set(ref _date, value, nameof(Date)); }

        private int _completude;
        public int Completude { get => _completude; set => Set(ref _completude, value, nameof(Completude)); }

        private int _conformite;
        public int Conformite { get => _conformite; set => Set(ref _conformite, value, nameof(Conformite)); }

        private int _countBloquant;
        public int CountBloquant { get => _countBloquant; set => Set(ref _countBloquant, value, nameof(CountBloquant)); }

        /// <summary>
        /// The answers to send: those given on the gamme's questions, then the ones the record
        /// had on questions the gamme no longer shows.
        /// </summary>
        public IReadOnlyList<ControleChantierReponse> Items => _fullItems
            .Where(q => q.Value != null)
            .Select(q => q.Value)
            .Concat(_answers.Where(a => _fullItems.All(q => q.Id != a.FkIdQuestion)))
            .ToList();

        IReadOnlyList<IControleChantierReponse> IControleChantierControle.Items => Items;

        private SyncStatus _syncStatus;
        public SyncStatus SyncStatus { get => _syncStatus; set => Set(ref _syncStatus, value, nameof(SyncStatus)); }

        public DateTime LastSync { get; set; }

        #endregion

        #region Display

        private IGammeControle _gamme;
        /// <summary>
        /// Not sent with the record; the server knows the gamme by FkIdGammeControle.
        /// </summary>
        [JsonIgnore]
        public IGammeControle Gamme { get => _gamme; set => Set(ref _gamme, value, nameof(Gamme)); }

        private string _affaireNumero;
        public string AffaireNumero { get => _affaireNumero; set => Set(ref _affaireNumero, value, nameof(AffaireNumero)); }

        private bool _isReseau;
        /// <summary>
        /// The affaire is a network one, where the conformity of the work (ouvrage) is shown.
        /// </summary>
        public bool IsReseau { get => _isReseau; set => Set(ref _isReseau, value, nameof(IsReseau)); }

        private int _totalAnswered;
        public int TotalAnswered { get => _totalAnswered; set => Set(ref _totalAnswered, value, nameof(TotalAnswered)); }

        private int _totalNonConformites;
        public int TotalNonConformites { get => _totalNonConformites; set => Set(ref _totalNonConformites, value, nameof(TotalNonConformites)); }

        private decimal _tauxCompletudeGlobal;
        /// <summary>
        /// Answered questions over all questions, from 0 to 1.
        /// </summary>
        public decimal TauxCompletudeGlobal { get => _tauxCompletudeGlobal; set => Set(ref _tauxCompletudeGlobal, value, nameof(TauxCompletudeGlobal)); }

        private decimal _tauxConformite;
        /// <summary>
        /// Compliant answers over the questions observed, from 0 to 1.
        /// </summary>
        public decimal TauxConformite { get => _tauxConformite; set => Set(ref _tauxConformite, value, nameof(TauxConformite)); }

        private decimal _tauxControleConformiteOuvrage;
        /// <summary>
        /// Like TauxConformite, over the questions on the conformity of the work only.
        /// </summary>
        public decimal TauxControleConformiteOuvrage { get => _tauxControleConformiteOuvrage; set => Set(ref _tauxControleConformiteOuvrage, value, nameof(TauxControleConformiteOuvrage)); }

        #endregion

        private bool Set<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
