using System;
using System.Collections.Generic;
using belvaRix.Contracts.Model;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Smallest view of an affaire: identity and position.
    /// </summary>
    public interface IAffaireMinimum
    {
        int Id { get; }
        string NumAffaire { get; }
        string Libelle { get; }
        int TypeDossier { get; }
        double? Lat { get; }
        double? Lng { get; }
    }

    /// <summary>
    /// Affaire as listed by searches: address, manager and work dates.
    /// </summary>
    public interface IAffairePartial : IAffaireMinimum
    {
        string Adresse { get; }
        string CodeInsee { get; }
        string Commune { get; }
        string CodePostal { get; }
        bool IsMine { get; }
        int StatutTravaux { get; }
        string NomCP { get; }
        DateTime? DateDebutTravauxPrevue { get; }
        DateTime? DateFinTravauxPrevue { get; }
        DateTime? DateDebutTravauxRealise { get; }
        DateTime? DateFinTravauxRealise { get; }
    }

    /// <summary>
    /// Full affaire: its people (NNI of the roles, intervenants) and what the user may do on it.
    /// </summary>
    public interface IAffaire : IAffairePartial, ISynchronizable
    {
        string NniCp { get; }
        string NniIr { get; }
        string NniMoar { get; }
        string NniCc { get; }
        string NniRip { get; }
        int FkIdPlaqueSolrenor { get; }
        bool HasCoordinationSecurite { get; }
        bool CanDoControleChantier { get; }
        bool CanReadMarquagePiquetageTravaux { get; }
        bool CanWriteMarquagePiquetageTravaux { get; }
        bool CanReadMarquagePiquetageEtude { get; }
        bool CanWriteMarquagePiquetageEtude { get; }
        bool CanAccessFicheComptageConso { get; }
        bool CanAccessFicheComptageProd { get; }
        bool CanReadAAT { get; }
        bool CanWriteAAT { get; }
        IReadOnlyList<IIntervenantAffaire> IntervenantsAffaire { get; }
        IReadOnlyList<IPieceJointe> PiecesJointesPhotos { get; }
        List<InterlocuteurAffaire> InterlocuteursAffaire { get; }
    }
}
