using System;
using System.ComponentModel.DataAnnotations;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Control statuses use even steps. EnAttenteReponseVALNODEX and EnAttenteReponseSolrenor are
    /// both 8, so either name can come back when the value is converted to a name.
    /// </summary>
    public enum TypeStatusControle
    {
        Brouillon = 0,

        EnAttenteValidation = 2,

        EnAttenteReprise = 4,

        EnAttenteReponsePrestataire = 6,

        [Obsolete("Utilisez EnAttenteReponseSolrenor")]
        EnAttenteReponseVALNODEX = 8,

        EnAttenteReponseSolrenor = 8,

        Termine = 10,

        /// <summary>
        /// Sits well outside the 0 to 10 range of the other statuses.
        /// </summary>
        ControleARealiser = 50,

        // Names the callers use for the same values, with the same attributes.
        ARealiser = ControleARealiser,
        Valide = Termine,
        Pending = Brouillon,
        OpenPending = Brouillon,
        OpenSynced = EnAttenteReprise,
    }
}
