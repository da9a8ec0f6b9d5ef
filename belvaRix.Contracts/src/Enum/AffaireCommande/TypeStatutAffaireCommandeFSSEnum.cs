using System.ComponentModel.DataAnnotations;
using belvaRix.Contracts.Attributes;
using System;

namespace belvaRix.Contracts.Enum.AffaireCommande
{
    ///<summary>
    ///Référence PO136
    ///</summary>
    public enum TypeStatutAffaireCommandeFSSEnum
    {
        /// <summary>
        /// Zero marks no status. Values 1 to 4 carry their own meaning here and differ from the RC
        /// enum.
        /// </summary>
        None = 0,

        /// <summary>
        /// Statut emptrunté de RC (devrait apparaître comme "Brouillon" en UI)
        /// </summary>
        Creee = 1,
        /// <summary>
        /// Waiting for validation.
        /// </summary>
        AttenteValidation = 2,
        /// <summary>
        /// Statut emptrunté de RC (devrait apparaître comme "Validé" en UI)
        /// </summary>
        Validee = 3,
        /// <summary>
        /// Statut emptrunté de RC (devrait apparaître comme "Supprimé" en UI)
        /// </summary>
        Supprimee = 4,
        /// <summary>
        /// Values 6 to 9 match TypeStatutAffaireCommandeRCEnum one for one, and 5 is never used.
        /// Those shared values must stay identical in both enums.
        /// </summary>
        RattacheNonSigne = 6,
        RattacheSigneSolrenor = 7,
        RattacheSigneFnr = 8,
        RattacheSigne = 9,
    }
}
