using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Site control of an affaire with its answers. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class ControleChantierControle : IControleChantierControle
    {
        public ControleChantierControle() { }

        /// <summary>
        /// Copy; the answers are copied into a new list.
        /// </summary>
        public ControleChantierControle(IControleChantierControle other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdAffaire = other.FkIdAffaire;
            FkIdGammeControle = other.FkIdGammeControle;
            Tranche = other.Tranche;
            Niveau = other.Niveau;
            TypePrestation = other.TypePrestation;
            Status = other.Status;
            Entreprise = other.Entreprise;
            Commentaire = other.Commentaire;
            CommentaireAll = other.CommentaireAll;
            Libelle = other.Libelle;
            FkIdValideurVoulu = other.FkIdValideurVoulu;
            FkIdControleur = other.FkIdControleur;
            Author = other.Author;
            AuthorId = other.AuthorId;
            Date = other.Date;
            Completude = other.Completude;
            Conformite = other.Conformite;
            CountBloquant = other.CountBloquant;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.Items != null)
                Items.AddRange(other.Items.Select(ControleChantierReponse.FromContract));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdAffaire { get; set; }
        [DataMember(Order = 3)] public int FkIdGammeControle { get; set; }
        [DataMember(Order = 4)] public int Tranche { get; set; }
        [DataMember(Order = 5)] public int Niveau { get; set; }
        [DataMember(Order = 6)] public int TypePrestation { get; set; }
        [DataMember(Order = 7)] public int Status { get; set; }
        [DataMember(Order = 8)] public string Entreprise { get; set; }
        [DataMember(Order = 9)] public string Commentaire { get; set; }
        [DataMember(Order = 10)] public string CommentaireAll { get; set; }
        [DataMember(Order = 11)] public string Libelle { get; set; }
        [DataMember(Order = 12)] public Guid? FkIdValideurVoulu { get; set; }
        [DataMember(Order = 13)] public string FkIdControleur { get; set; }
        [DataMember(Order = 14)] public string Author { get; set; }
        [DataMember(Order = 15)] public string AuthorId { get; set; }
        [DataMember(Order = 16)] public DateTime? Date { get; set; }
        [DataMember(Order = 17)] public int Completude { get; set; }
        [DataMember(Order = 18)] public int Conformite { get; set; }
        [DataMember(Order = 19)] public int CountBloquant { get; set; }
        [DataMember(Order = 20)] public List<ControleChantierReponse> Items { get; set; } = new List<ControleChantierReponse>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IControleChantierReponse> IControleChantierControle.Items => Items;
    }

    /// <summary>
    /// Answer to one question of a control, with its attachments.
    /// </summary>
    [DataContract]
    public class ControleChantierReponse : IControleChantierReponse
    {
        public ControleChantierReponse() { }

        public ControleChantierReponse(IControleChantierReponse other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdQuestion = other.FkIdQuestion;
            Value = other.Value;
            Justification = other.Justification;
            Author = other.Author;
            AuthorId = other.AuthorId;
            if (other.PiecesJointes != null)
                PiecesJointes.AddRange(other.PiecesJointes.Select(PieceJointe.FromContract));
        }

        public static ControleChantierReponse FromContract(IControleChantierReponse other)
            => other == null ? null : new ControleChantierReponse(other);

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdQuestion { get; set; }
        [DataMember(Order = 3)] public int Value { get; set; }
        [DataMember(Order = 4)] public string Justification { get; set; }
        [DataMember(Order = 5)] public string Author { get; set; }
        [DataMember(Order = 6)] public string AuthorId { get; set; }
        [DataMember(Order = 7)] public List<PieceJointe> PiecesJointes { get; set; } = new List<PieceJointe>();

        IReadOnlyList<IPieceJointe> IControleChantierReponse.PiecesJointes => PiecesJointes;
    }

    /// <summary>
    /// Company that may be controlled on an affaire, its tranches and the control ranges it may use.
    /// </summary>
    [DataContract]
    public class ControleChantierConfiguration : IntervenantAffaire, IControleChantierConfiguration
    {
        public ControleChantierConfiguration() { }

        public ControleChantierConfiguration(IControleChantierConfiguration other) : base(other)
        {
            if (other == null)
                return;
            if (other.Tranches != null)
                Tranches = new Dictionary<int, string>(other.Tranches);
            AvailableGammes = other.GetAvailableGammes()?.ToList() ?? new List<int>();
        }

        [DataMember(Order = 20)] public Dictionary<int, string> Tranches { get; set; } = new Dictionary<int, string>();
        [DataMember(Order = 21)] public List<int> AvailableGammes { get; set; } = new List<int>();

        IDictionary<int, string> IControleChantierConfiguration.Tranches => Tranches;

        public IReadOnlyList<int> GetAvailableGammes() => AvailableGammes;
    }

    /// <summary>
    /// Companies that may be controlled on an affaire.
    /// </summary>
    [DataContract]
    public class ControleChantierConfigurationResult : IControleChantierConfigurationResult
    {
        [DataMember(Order = 1)] public List<ControleChantierConfiguration> Items { get; set; } = new List<ControleChantierConfiguration>();

        IReadOnlyList<IControleChantierConfiguration> IControleChantierConfigurationResult.Items => Items;
    }

    /// <summary>
    /// Control range and its questions. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class GammeControle : IGammeControle
    {
        public GammeControle() { }

        public GammeControle(IGammeControle other)
        {
            if (other == null)
                return;
            Id = other.Id;
            Nom = other.Nom;
            MaskTypeDossier = other.MaskTypeDossier;
            IsActive = other.IsActive;
            AvailableLevels = other.AvailableLevels?.ToList() ?? new List<int>();
            TypeActivite = other.TypeActivite?.ToList() ?? new List<int>();
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.Questions != null)
                Questions.AddRange(other.Questions.Select(q => new GammeControleQuestion(q)));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Nom { get; set; }
        [DataMember(Order = 3)] public int MaskTypeDossier { get; set; }
        [DataMember(Order = 4)] public bool IsActive { get; set; }
        [DataMember(Order = 5)] public List<int> AvailableLevels { get; set; } = new List<int>();
        [DataMember(Order = 6)] public List<int> TypeActivite { get; set; } = new List<int>();
        [DataMember(Order = 7)] public List<GammeControleQuestion> Questions { get; set; } = new List<GammeControleQuestion>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<int> IGammeControle.AvailableLevels => AvailableLevels;
        IReadOnlyList<int> IGammeControle.TypeActivite => TypeActivite;
        IReadOnlyList<IGammeControleQuestion> IGammeControle.Questions => Questions;
    }

    [DataContract]
    public class GammeControleQuestion : IGammeControleQuestion
    {
        public GammeControleQuestion() { }

        public GammeControleQuestion(IGammeControleQuestion other)
        {
            if (other == null)
                return;
            Id = other.Id;
            Libelle = other.Libelle;
            Categorie = other.Categorie?.ToList() ?? new List<string>();
            Ordre = other.Ordre;
            Weight = other.Weight;
            Active = other.Active;
            Qualification = other.Qualification;
            Bloquante = other.Bloquante;
            Aide = other.Aide;
            AideDetaillee = other.AideDetaillee;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public List<string> Categorie { get; set; } = new List<string>();
        [DataMember(Order = 4)] public int Ordre { get; set; }
        [DataMember(Order = 5)] public int Weight { get; set; }
        [DataMember(Order = 6)] public bool Active { get; set; }
        [DataMember(Order = 7)] public int Qualification { get; set; }
        [DataMember(Order = 8)] public bool Bloquante { get; set; }
        [DataMember(Order = 9)] public string Aide { get; set; }
        [DataMember(Order = 10)] public string AideDetaillee { get; set; }

        IReadOnlyList<string> IGammeControleQuestion.Categorie => Categorie;
    }
}
