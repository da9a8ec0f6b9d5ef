using System;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Document of the OGED archive attached to a connection service (prestation) of an affaire.
    /// Id is the OGED identifier.
    /// </summary>
    public interface IOgedPieceJointePpOsrApi
    {
        string Id { get; }
        string Title { get; }
        string Name { get; }
        string TypeDoc { get; }
        string TypeDocLabel { get; }
        int TypeCodeDocId { get; }
        int TypeCodeDoc { get; }
        string Keywords { get; }
        string Modele { get; }
        string NumAffaire { get; }
        int AffaireId { get; }
        string AppSource { get; }
        string NNI { get; }
        string Email { get; }
        DateTime Date { get; }
        DateTime DateC { get; }
        string DateT { get; }
        [Obsolete("EPL-5797 : ce n'est pas l'Id de la prestation mais son numéro, voir NumeroPrestation")]
        string IdPresta { get; }
        string NumeroPrestation { get; }
        int IdPrestation { get; }
        string Siret { get; }
        string NumRC { get; }
        string NumCmd { get; }
        string NumFss { get; }
    }
}
