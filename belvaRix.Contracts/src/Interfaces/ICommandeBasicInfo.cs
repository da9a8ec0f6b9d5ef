using System;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.AffaireCommande;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Basic information of an order of an affaire.
    /// </summary>
    public interface ICommandeBasicInfo
    {
        int Id { get; }
        string Designation { get; }
        string Entreprise { get; }
        string NumeroCommande { get; }
        string NumeroMarche { get; }
        string SignStatus { get; }
        string TypeCommande { get; }
        string ValideurNNI { get; }
        string ValideurName { get; }
        int NumeroAvenant { get; }
        DateTime? DateDebut { get; }
        DateTime? DateFin { get; }
        TypeStatutAffaireCommandeEnum TypeStatutAffaireCommande { get; }
        TypeSourceCommandeEnum SourceCommande { get; }
        bool WithRcDemat { get; }
        decimal? MontantCommande { get; }
        decimal? CommandReceipt { get; }
    }
}
