using System;

namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Enumération des réponses aux questions de contrôle
    /// </summary>
    public enum TypeControleChantierReponse
    {
        /// <summary>
        /// Sentinel for "no answer", kept apart from the real answers. SansObjet and NonObserve
        /// share -1, Oui and Conforme share 1, and NonConforme and Non share 0. Because of these
        /// aliases, converting a value to its name can return either alias.
        /// </summary>
        Null = -2,
        /// <summary>Non observé</summary>
        [Obsolete("Utilisez NonObserve")]
        SansObjet = -1,

        /// <summary>Non observé</summary>
        NonObserve = -1,


        /// <summary>Oui, conforme</summary>
        [Obsolete("Utilisez directement Conforme")]
        Oui = 1,

        /// <summary>Conforme</summary>
        Conforme = 1,

        /// <summary>Non Conforme</summary>
        NonConforme = 0,


        /// <summary>Non, non conforme</summary>
        Non = 0,

        // Names the callers use for the same values, with the same attributes.
        A_Corriger = NonObserve,
        Refuse = NonConforme,
        Valide = Conforme,
    }

}
