/*
 * Maps each state code to a French label through System.ComponentModel.Description. The enum is
 * stored as a 16-bit short. EV, AV, V and TV (9 to 12) also carry two DescriptionConditional
 * texts, keyed "Met" and "Sei", and their plain Description repeats the "Met" wording.
 */
using System;
using System.ComponentModel;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Branchement
{
    /// <summary>
    /// Values run from 1 to 12 with no member at 0, so default(EtatPrestationPposrEnum) matches no
    /// name.
    /// </summary>
    public enum EtatPrestationPposrEnum : short
    {
        /// <summary>
        /// Members 1 to 8 each have only one fixed Description and no conditional text.
        /// </summary>
        [Description("En création")]
        C = 1,

        [Description("A accepter")]
        AA = 2,

        [Description("Acceptée")]
        A = 3,

        [Description("Refusée")]
        R = 4,

        [Description("En cours")]
        EC = 5,

        [Description("En attente")]
        EA = 6,

        [Description("Réalisée")]
        RE = 7,

        /// <summary>
        /// AB (8) is the last member with a single text. Every member from EV (9) onward adds the
        /// keyed conditional texts.
        /// </summary>
        [Description("Abandonnée")]
        AB = 8,

        /// <summary>
        /// Adapté via la propriété ConcessionairePrestationPPoSRName
        /// </summary>
        [DescriptionConditional("En attente validation Solrenor", "Met")]
        [DescriptionConditional("En attente validation ELRIVIO", "Sei")]
        [Description(description: "En attente validation Solrenor")]
        EV = 9, 

        /// <summary>
        /// Adapté via la propriété ConcessionairePrestationPPoSRName
        /// </summary>
        [DescriptionConditional("Attachement validé Solrenor", "Met")]
        [DescriptionConditional("Attachement validé ELRIVIO", "Sei")]
        [Description(description: "Attachement validé Solrenor")]
        AV = 10,    

        /// <summary>
        /// Adapté via la propriété ConcessionairePrestationPPoSRName
        /// </summary>
        [DescriptionConditional("Prestation validée Solrenor", "Met")]
        [DescriptionConditional("Prestation validée ELRIVIO", "Sei")]
        [Description("Prestation validée Solrenor")]
        V = 11,

        /// <summary>
        /// Adapté via la propriété ConcessionairePrestationPPoSRName
        /// </summary>
        [DescriptionConditional("Terminée et validée Solrenor", "Met")]
        [DescriptionConditional("Terminée et validée ELRIVIO", "Sei")]
        [Description(description: "Terminée et validée Solrenor")]
        TV = 12,
    }
}
