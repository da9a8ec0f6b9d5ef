using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Marquage-piquetage of an affaire with its network operators. SyncStatus and LastSync stay on
    /// the device.
    /// </summary>
    [DataContract]
    public class MarquagePiquetage : IMarquagePiquetage
    {
        public MarquagePiquetage() { }

        /// <summary>
        /// Copy; the operators (and their attestations) and the ids to delete are copied into new
        /// lists.
        /// </summary>
        public MarquagePiquetage(IMarquagePiquetage other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdAffaire = other.FkIdAffaire;
            FkIdAffaireEtape = other.FkIdAffaireEtape;
            Author = other.Author;
            Creator = other.Creator;
            Created = other.Created;
            Modified = other.Modified;
            Status = other.Status;
            TypeMarquagePiquetage = other.TypeMarquagePiquetage;
            Lieu = other.Lieu;
            GuichetUnique = other.GuichetUnique;
            TypeDt = other.TypeDt;
            FkIdValideur = other.FkIdValideur;
            NameValideur = other.NameValideur;
            TypeElementPrisEnCompteEnum = other.TypeElementPrisEnCompteEnum;
            TypeNatureTravauxEnum = other.TypeNatureTravauxEnum;
            TypeTechniqueEnum = other.TypeTechniqueEnum;
            AutreTechniqueForageHorizontal = other.AutreTechniqueForageHorizontal;
            AutreTechniqueForageVertical = other.AutreTechniqueForageVertical;
            AutreTechniquePose = other.AutreTechniquePose;
            AutreTechniqueTFE = other.AutreTechniqueTFE;
            AutreTechniqueAutre = other.AutreTechniqueAutre;
            Commentaire = other.Commentaire;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.Exploitants != null)
                Exploitants.AddRange(other.Exploitants.Select(e => new ExploitantReseau(e)));
            if (other.PieceJointeToDelete != null)
                PieceJointeToDelete.AddRange(other.PieceJointeToDelete);
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdAffaire { get; set; }
        [DataMember(Order = 3)] public int FkIdAffaireEtape { get; set; }
        [DataMember(Order = 4)] public string Author { get; set; }
        [DataMember(Order = 5)] public string Creator { get; set; }
        [DataMember(Order = 6)] public DateTime Created { get; set; }
        [DataMember(Order = 7)] public DateTime Modified { get; set; }
        [DataMember(Order = 8)] public int Status { get; set; }
        [DataMember(Order = 9)] public int TypeMarquagePiquetage { get; set; }
        [DataMember(Order = 10)] public string Lieu { get; set; }
        [DataMember(Order = 11)] public string GuichetUnique { get; set; }
        [DataMember(Order = 12)] public int TypeDt { get; set; }
        [DataMember(Order = 13)] public string FkIdValideur { get; set; }
        [DataMember(Order = 14)] public string NameValideur { get; set; }
        [DataMember(Order = 15)] public int TypeElementPrisEnCompteEnum { get; set; }
        [DataMember(Order = 16)] public int TypeNatureTravauxEnum { get; set; }
        [DataMember(Order = 17)] public int TypeTechniqueEnum { get; set; }
        [DataMember(Order = 18)] public string AutreTechniqueForageHorizontal { get; set; }
        [DataMember(Order = 19)] public string AutreTechniqueForageVertical { get; set; }
        [DataMember(Order = 20)] public string AutreTechniquePose { get; set; }
        [DataMember(Order = 21)] public string AutreTechniqueTFE { get; set; }
        [DataMember(Order = 22)] public string AutreTechniqueAutre { get; set; }
        [DataMember(Order = 23)] public string Commentaire { get; set; }
        [DataMember(Order = 24)] public List<ExploitantReseau> Exploitants { get; set; } = new List<ExploitantReseau>();
        [DataMember(Order = 25)] public List<int> PieceJointeToDelete { get; set; } = new List<int>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IExploitantReseau> IMarquagePiquetage.Exploitants => Exploitants;
        IReadOnlyList<int> IMarquagePiquetage.PieceJointeToDelete
        {
            get => PieceJointeToDelete;
            set => PieceJointeToDelete = value?.ToList() ?? new List<int>();
        }
    }

    /// <summary>
    /// Network operator met during a marquage-piquetage, with its attestation.
    /// </summary>
    [DataContract]
    public class ExploitantReseau : IExploitantReseau
    {
        public ExploitantReseau() { }

        public ExploitantReseau(IExploitantReseau other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdMarquagePiquetage = other.FkIdMarquagePiquetage;
            FkIdTypeReseauEnum = other.FkIdTypeReseauEnum;
            Libelle = other.Libelle;
            NeedPrecisions = other.NeedPrecisions;
            Precisions = other.Precisions;
            FkIdAttestation = other.FkIdAttestation;
            if (other.Attestation != null)
                Attestation = new AttestationMarquagePiquetage(other.Attestation);
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdMarquagePiquetage { get; set; }
        [DataMember(Order = 3)] public int FkIdTypeReseauEnum { get; set; }
        [DataMember(Order = 4)] public string Libelle { get; set; }
        [DataMember(Order = 5)] public bool NeedPrecisions { get; set; }
        [DataMember(Order = 6)] public string Precisions { get; set; }
        [DataMember(Order = 7)] public int? FkIdAttestation { get; set; }
        [DataMember(Order = 8)] public AttestationMarquagePiquetage Attestation { get; set; }

        IAttestationMarquagePiquetage IExploitantReseau.Attestation => Attestation;
    }

    /// <summary>
    /// Attestation of the marking of one network operator.
    /// </summary>
    [DataContract]
    public class AttestationMarquagePiquetage : IAttestationMarquagePiquetage
    {
        public AttestationMarquagePiquetage() { }

        public AttestationMarquagePiquetage(IAttestationMarquagePiquetage other)
        {
            if (other == null)
                return;
            Id = other.Id;
            IsMarquageDone = other.IsMarquageDone;
            IsMarquageByExploitant = other.IsMarquageByExploitant;
            IsCompteRenduRemis = other.IsCompteRenduRemis;
            PersonName = other.PersonName;
            Telephone = other.Telephone;
            Commentaire = other.Commentaire;
            TypeNatureOuvrageEnum = other.TypeNatureOuvrageEnum;
            TypeClassePrecisionEnum = other.TypeClassePrecisionEnum;
            TypeElementsMarquesEnum = other.TypeElementsMarquesEnum;
            TypeMaterialisationEnum = other.TypeMaterialisationEnum;
            LongueurMetreLineaire = other.LongueurMetreLineaire;
            ProfondeurEstimeeOuvrage = other.ProfondeurEstimeeOuvrage;
            ProfondeurReglementaireOuvrage = other.ProfondeurReglementaireOuvrage;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public bool? IsMarquageDone { get; set; }
        [DataMember(Order = 3)] public bool? IsMarquageByExploitant { get; set; }
        [DataMember(Order = 4)] public bool? IsCompteRenduRemis { get; set; }
        [DataMember(Order = 5)] public string PersonName { get; set; }
        [DataMember(Order = 6)] public string Telephone { get; set; }
        [DataMember(Order = 7)] public string Commentaire { get; set; }
        [DataMember(Order = 8)] public int TypeNatureOuvrageEnum { get; set; }
        [DataMember(Order = 9)] public int TypeClassePrecisionEnum { get; set; }
        [DataMember(Order = 10)] public int TypeElementsMarquesEnum { get; set; }
        [DataMember(Order = 11)] public int TypeMaterialisationEnum { get; set; }
        [DataMember(Order = 12)] public double? LongueurMetreLineaire { get; set; }
        [DataMember(Order = 13)] public int? ProfondeurEstimeeOuvrage { get; set; }
        [DataMember(Order = 14)] public int? ProfondeurReglementaireOuvrage { get; set; }
    }

    /// <summary>
    /// File of a marquage-piquetage.
    /// </summary>
    [DataContract]
    public class MarquagePiquetageFile : AffaireFile, IMarquagePiquetageFile
    {
        public MarquagePiquetageFile() { }

        public MarquagePiquetageFile(IMarquagePiquetageFile other) : base(other)
        {
            FkIdMarquagePiquetage = other.FkIdMarquagePiquetage;
        }

        [DataMember(Order = 7)] public int FkIdMarquagePiquetage { get; set; }
    }
}
