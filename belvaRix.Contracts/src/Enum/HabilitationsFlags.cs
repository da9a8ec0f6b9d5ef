/*
 * Bit flags for user rights, each a distinct power of two from bit 0 to bit 23, so a value
 * combines any rights with | and is tested with HasFlag.
 */
using System;

namespace belvaRix.Contracts.Enum
{
    [Flags]
    public enum HabilitationsFlags
    {
        /// <summary>
        /// There is no zero member, so a value holding no rights is default(HabilitationsFlags) and
        /// has no name.
        /// </summary>
        CanUseBelvarixMobile = 1 << 0,
        CanDisplayOngletReseau = 1 << 1,
        CanDisplayOngletBranchement = 1 << 2,
        CanDisplayMapTabbedPage = 1 << 3,
        CanDisplayATraiterTabbedPage = 1 << 4,
        CanDisplayRechercheAvanceeTabbedPage = 1 << 5,
        /// <summary>
        /// Marked Obsolete but still holds bit 6, so a new flag needs a fresh bit rather than this
        /// one.
        /// </summary>
        [Obsolete("XY 10/10/2019 : tout le monde peut maintenant voir le filtre, à supprimer le 6 mars 2020")]
        CanDisplayFiltresMap = 1 << 6,
        CanValidateMp = 1 << 7,
        CanDisplayCommandes = 1 << 8,
        CanUseMoreFiltresRechercheAvancee = 1 << 9,
        /// <summary>
        /// Still holds bit 10 while obsolete; its replacements use bits 22 and 23.
        /// </summary>
        [Obsolete("Ce flags est maintenant remplacé par CanDisplayATraiterPA et CanDisplayATraiterContact (date : 20 07 2020)")]
        CanDisplayToDoPAContactLegacy = 1 << 10,
        AnyRolesControles = 1 << 11,
        CanValidateAat = 1 << 12,
        CanAccessRc = 1 << 13,
        /// <summary>
        /// Still holds bit 14 while obsolete; its replacement uses bit 20.
        /// </summary>
        [Obsolete("A supprimer le 13/12/2019. Est remplacé par CanAddOrRemovePhotosBranchementMobile")]
        CanAccessPhotosFinDeChantier = 1 << 14,
        CanAccessDonneesPiecesJointes = 1 << 15,
        CanDoControleNiveau1 = 1 << 16,
        CanDoControleNiveau2 = 1 << 17,
        CanDoControleNiveauVPS = 1 << 18,
        CanCreateOrEditFicheComptage = 1 << 19,
        CanAddOrRemovePhotosBranchementMobile = 1 << 20,
        CanCreateOrReadRc = 1 << 21,
        CanDisplayATraiterPA = 1 << 22,
        CanDisplayATraiterContact = 1 << 23,
    }
}
