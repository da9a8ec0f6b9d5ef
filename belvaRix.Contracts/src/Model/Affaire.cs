using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Affaire as listed by searches.
    /// </summary>
    [DataContract]
    public class AffairePartial : IAffairePartial
    {
        public AffairePartial() { }

        public AffairePartial(IAffairePartial other)
        {
            if (other == null)
                return;
            Id = other.Id;
            NumAffaire = other.NumAffaire;
            Libelle = other.Libelle;
            TypeDossier = other.TypeDossier;
            Lat = other.Lat;
            Lng = other.Lng;
            Adresse = other.Adresse;
            CodeInsee = other.CodeInsee;
            Commune = other.Commune;
            CodePostal = other.CodePostal;
            IsMine = other.IsMine;
            StatutTravaux = other.StatutTravaux;
            NomCP = other.NomCP;
            DateDebutTravauxPrevue = other.DateDebutTravauxPrevue;
            DateFinTravauxPrevue = other.DateFinTravauxPrevue;
            DateDebutTravauxRealise = other.DateDebutTravauxRealise;
            DateFinTravauxRealise = other.DateFinTravauxRealise;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string NumAffaire { get; set; }
        [DataMember(Order = 3)] public string Libelle { get; set; }
        [DataMember(Order = 4)] public int TypeDossier { get; set; }
        [DataMember(Order = 5)] public double? Lat { get; set; }
        [DataMember(Order = 6)] public double? Lng { get; set; }
        [DataMember(Order = 7)] public string Adresse { get; set; }
        [DataMember(Order = 8)] public string CodeInsee { get; set; }
        [DataMember(Order = 9)] public string Commune { get; set; }
        [DataMember(Order = 10)] public string CodePostal { get; set; }
        [DataMember(Order = 11)] public bool IsMine { get; set; }
        [DataMember(Order = 12)] public int StatutTravaux { get; set; }
        [DataMember(Order = 13)] public string NomCP { get; set; }
        [DataMember(Order = 14)] public DateTime? DateDebutTravauxPrevue { get; set; }
        [DataMember(Order = 15)] public DateTime? DateFinTravauxPrevue { get; set; }
        [DataMember(Order = 16)] public DateTime? DateDebutTravauxRealise { get; set; }
        [DataMember(Order = 17)] public DateTime? DateFinTravauxRealise { get; set; }
    }

    /// <summary>
    /// Full affaire, with its intervenants, photos and interlocutors. SyncStatus and LastSync stay
    /// on the device.
    /// </summary>
    [DataContract]
    public class Affaire : AffairePartial, IAffaire
    {
        public Affaire() { }

        /// <summary>
        /// Copies the scalar fields; the lists are new, filled from the source's lists when it has
        /// some.
        /// </summary>
        public Affaire(IAffaire other) : base(other)
        {
            if (other == null)
                return;
            NniCp = other.NniCp;
            NniIr = other.NniIr;
            NniMoar = other.NniMoar;
            NniCc = other.NniCc;
            NniRip = other.NniRip;
            FkIdPlaqueSolrenor = other.FkIdPlaqueSolrenor;
            HasCoordinationSecurite = other.HasCoordinationSecurite;
            CanDoControleChantier = other.CanDoControleChantier;
            CanReadMarquagePiquetageTravaux = other.CanReadMarquagePiquetageTravaux;
            CanWriteMarquagePiquetageTravaux = other.CanWriteMarquagePiquetageTravaux;
            CanReadMarquagePiquetageEtude = other.CanReadMarquagePiquetageEtude;
            CanWriteMarquagePiquetageEtude = other.CanWriteMarquagePiquetageEtude;
            CanAccessFicheComptageConso = other.CanAccessFicheComptageConso;
            CanAccessFicheComptageProd = other.CanAccessFicheComptageProd;
            CanReadAAT = other.CanReadAAT;
            CanWriteAAT = other.CanWriteAAT;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.IntervenantsAffaire != null)
                IntervenantsAffaire.AddRange(other.IntervenantsAffaire.Select(i => new IntervenantAffaire(i)));
            if (other.PiecesJointesPhotos != null)
                PiecesJointesPhotos.AddRange(other.PiecesJointesPhotos.Select(p => new PieceJointe(p)));
            if (other.InterlocuteursAffaire != null)
                InterlocuteursAffaire.AddRange(other.InterlocuteursAffaire);
        }

        [DataMember(Order = 20)] public string NniCp { get; set; }
        [DataMember(Order = 21)] public string NniIr { get; set; }
        [DataMember(Order = 22)] public string NniMoar { get; set; }
        [DataMember(Order = 23)] public string NniCc { get; set; }
        [DataMember(Order = 24)] public string NniRip { get; set; }
        [DataMember(Order = 25)] public int FkIdPlaqueSolrenor { get; set; }
        [DataMember(Order = 26)] public bool HasCoordinationSecurite { get; set; }
        [DataMember(Order = 27)] public bool CanDoControleChantier { get; set; }
        [DataMember(Order = 28)] public bool CanReadMarquagePiquetageTravaux { get; set; }
        [DataMember(Order = 29)] public bool CanWriteMarquagePiquetageTravaux { get; set; }
        [DataMember(Order = 30)] public bool CanReadMarquagePiquetageEtude { get; set; }
        [DataMember(Order = 31)] public bool CanWriteMarquagePiquetageEtude { get; set; }
        [DataMember(Order = 32)] public bool CanAccessFicheComptageConso { get; set; }
        [DataMember(Order = 33)] public bool CanAccessFicheComptageProd { get; set; }
        [DataMember(Order = 34)] public bool CanReadAAT { get; set; }
        [DataMember(Order = 35)] public bool CanWriteAAT { get; set; }
        [DataMember(Order = 36)] public List<IntervenantAffaire> IntervenantsAffaire { get; set; } = new List<IntervenantAffaire>();
        [DataMember(Order = 37)] public List<PieceJointe> PiecesJointesPhotos { get; set; } = new List<PieceJointe>();
        [DataMember(Order = 38)] public List<InterlocuteurAffaire> InterlocuteursAffaire { get; set; } = new List<InterlocuteurAffaire>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IIntervenantAffaire> IAffaire.IntervenantsAffaire => IntervenantsAffaire;
        IReadOnlyList<IPieceJointe> IAffaire.PiecesJointesPhotos => PiecesJointesPhotos;
    }

    /// <summary>
    /// Person taking part in an affaire.
    /// </summary>
    [DataContract]
    public class IntervenantAffaire : IIntervenantAffaire
    {
        public IntervenantAffaire() { }

        public IntervenantAffaire(IIntervenantAffaire other)
        {
            if (other == null)
                return;
            Id = other.Id;
            Entreprise = other.Entreprise;
            NomPrenom = other.NomPrenom;
            Telephone = other.Telephone;
            Email = other.Email;
            GroupId = other.GroupId;
            RoleId = other.RoleId;
            MaskDroit = other.MaskDroit;
            TypeLiaison = other.TypeLiaison;
            MailContrat = other.MailContrat;
            if (other.Interlocuteur != null)
                Interlocuteur = new IntervenantAffaire(other.Interlocuteur);
        }

        [DataMember(Order = 1)] public string Id { get; set; }
        [DataMember(Order = 2)] public string Entreprise { get; set; }
        [DataMember(Order = 3)] public string NomPrenom { get; set; }
        [DataMember(Order = 4)] public string Telephone { get; set; }
        [DataMember(Order = 5)] public string Email { get; set; }
        [DataMember(Order = 6)] public int GroupId { get; set; }
        [DataMember(Order = 7)] public int RoleId { get; set; }
        [DataMember(Order = 8)] public int MaskDroit { get; set; }
        [DataMember(Order = 9)] public int TypeLiaison { get; set; }
        [DataMember(Order = 10)] public string MailContrat { get; set; }
        [DataMember(Order = 11)] public IntervenantAffaire Interlocuteur { get; set; }

        IIntervenantAffaire IIntervenantAffaire.Interlocuteur => Interlocuteur;
    }
}
