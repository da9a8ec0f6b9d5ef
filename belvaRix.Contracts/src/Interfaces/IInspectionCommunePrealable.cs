using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Inspection commune préalable (ICP) of an affaire.
    /// </summary>
    public interface IInspectionCommunePrealable : ISynchronizable
    {
        int Id { get; }
        DateTime Modified { get; }
        string AutresContraintes { get; }
        string Author { get; }
        DateTime? DateICP { get; }
        string ConsistanceTravaux { get; }
        string SolrenorCEDA { get; }
        string SolrenorMOAR { get; }
        bool IsBrouillon { get; }
        bool CdaEtudeChecked { get; }
        bool CdaTravauxChecked { get; }
        bool DossierArticleR32325Checked { get; }
        bool DceChecked { get; }
        bool AutreChecked { get; }
        string AutreSaisie { get; }
        string InstructionsSpecifiquesDesEE { get; }
        string Convocateur { get; }
        string NumAffaire { get; }
        string NumeroTranche { get; }
        int PlaqueSolrenor { get; }
        IReadOnlyList<IIntervenantICP> Intervenants { get; }
        IReadOnlyList<IRisqueICP> Risques { get; }
        IReadOnlyList<IPieceJointe> PiecesJointesConsistances { get; }
        IReadOnlyList<IPieceJointe> PiecesJointesAutresContraintes { get; }
    }

    /// <summary>
    /// Person taking part in an ICP, with the planning phases of its company. TypePresence holds a
    /// TypePresenceICPEnum value.
    /// </summary>
    public interface IIntervenantICP
    {
        int Id { get; set; }
        string RemarquesAvis { get; }
        string Activite { get; }
        string NomPrenomLibelle { get; }
        int TypePresence { get; }
        string Telephone { get; }
        string Mail { get; }
        string Qualification { get; }
        int? NbSalariesAffectes { get; }
        bool IsTemporaire { get; }
        string FkIdIntervenant { get; }
        int FkIdInspectionCommunePrealable { get; }
        bool IsPresent { get; }
        bool IsChargeDeLaSecurite { get; }
        IReadOnlyList<IPhasePlanningICP> PhasesPlanning { get; }
    }

    /// <summary>
    /// Planning phase of a company of an ICP.
    /// </summary>
    public interface IPhasePlanningICP
    {
        int Id { get; set; }
        string Libelle { get; }
        DateTime DateDebutPhase { get; }
        DateTime DateFinPhase { get; }
        int FkIdIntervenantHasIcp { get; }
        int NbSalariesAffectes { get; }
    }
}
