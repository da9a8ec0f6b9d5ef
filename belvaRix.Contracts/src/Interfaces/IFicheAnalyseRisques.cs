using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Fiche d'analyse de risques (FAR) of a prevention plan.
    /// </summary>
    public interface IFicheAnalyseRisques : ISynchronizable
    {
        int Id { get; }
        DateTime DateFAR { get; }
        DateTime Modified { get; }
        string ConsistanceTravaux { get; }
        string Author { get; }
        bool IsBrouillon { get; }
        string TypeSegmentTravaux { get; }
        string Synthese { get; }
        bool LuEtApprouve { get; }
        string LuEtApprouvePar { get; }
        DateTime? LuEtApprouveQuand { get; }
        int FkIdPlanPrevention { get; }
        string NumAffaire { get; }
        int PlaqueEnedis { get; }
        IReadOnlyList<IIntervenantFAR> Intervenants { get; }
        IReadOnlyList<IRisqueFAR> Risques { get; }
        IReadOnlyList<IPieceJointe> PiecesJointes { get; }
    }

    /// <summary>
    /// Person taking part in a FAR. TypePresence holds a TypePresenceFAREnum value.
    /// </summary>
    public interface IIntervenantFAR
    {
        int Id { get; }
        string Activite { get; }
        string NomPrenomLibelle { get; }
        int TypePresence { get; }
        string Mail { get; }
        string FkIdIntervenant { get; }
        int FkIdFicheAnalyseRisques { get; }
    }
}
