using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Marquage-piquetage of an affaire: the elements taken into account, natures of work and
    /// techniques (flag values of TypeElementPrisEnCompteEnum, TypeNatureTravauxEnum and
    /// TypeTechniqueEnum), and the network operators with their attestations. A negative Id marks a
    /// record created on the device.
    /// </summary>
    public interface IMarquagePiquetage : ISynchronizable
    {
        int Id { get; set; }
        int FkIdAffaire { get; set; }
        int FkIdAffaireEtape { get; set; }
        string Author { get; set; }
        string Creator { get; set; }
        DateTime Created { get; set; }
        DateTime Modified { get; set; }
        int Status { get; set; }
        int TypeMarquagePiquetage { get; set; }
        string Lieu { get; set; }
        string GuichetUnique { get; set; }
        int TypeDt { get; set; }
        string FkIdValideur { get; set; }
        string NameValideur { get; set; }
        int TypeElementPrisEnCompteEnum { get; set; }
        int TypeNatureTravauxEnum { get; set; }
        int TypeTechniqueEnum { get; set; }
        string AutreTechniqueForageHorizontal { get; set; }
        string AutreTechniqueForageVertical { get; set; }
        string AutreTechniquePose { get; set; }
        string AutreTechniqueTFE { get; set; }
        string AutreTechniqueAutre { get; set; }
        string Commentaire { get; set; }
        IReadOnlyList<IExploitantReseau> Exploitants { get; }
        IReadOnlyList<int> PieceJointeToDelete { get; set; }
    }

    /// <summary>
    /// Network operator met during a marquage-piquetage. FkIdTypeReseauEnum holds a TypeReseauEnum
    /// value; Precisions completes the label when NeedPrecisions.
    /// </summary>
    public interface IExploitantReseau
    {
        int Id { get; set; }
        int FkIdMarquagePiquetage { get; set; }
        int FkIdTypeReseauEnum { get; set; }
        string Libelle { get; set; }
        bool NeedPrecisions { get; set; }
        string Precisions { get; set; }
        int? FkIdAttestation { get; set; }
        IAttestationMarquagePiquetage Attestation { get; }
    }

    /// <summary>
    /// Attestation of the marking of one network operator: whether it was done and by whom, the
    /// person met, and the description of the work marked (TypeNatureOuvrageEnum,
    /// TypeClassePrecisionEnum values; TypeElementsMarquesEnum, TypeMaterialisationEnum flags).
    /// </summary>
    public interface IAttestationMarquagePiquetage
    {
        int Id { get; set; }
        bool? IsMarquageDone { get; set; }
        bool? IsMarquageByExploitant { get; set; }
        bool? IsCompteRenduRemis { get; set; }
        string PersonName { get; set; }
        string Telephone { get; set; }
        string Commentaire { get; set; }
        int TypeNatureOuvrageEnum { get; set; }
        int TypeClassePrecisionEnum { get; set; }
        int TypeElementsMarquesEnum { get; set; }
        int TypeMaterialisationEnum { get; set; }
        double? LongueurMetreLineaire { get; set; }
        int? ProfondeurEstimeeOuvrage { get; set; }
        int? ProfondeurReglementaireOuvrage { get; set; }
    }
}
