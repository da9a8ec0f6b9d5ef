using System;
using belvaRix.Contracts.Enum;

namespace dralaVia.Mobile.Core.Configuration
{
    /// <summary>
    /// The user's rights as stored in <see cref="Settings.Habilitations"/>: the same bits as the
    /// server's <see cref="HabilitationsFlags"/>.
    /// </summary>
    [Flags]
    public enum ERoleType
    {
        OSR_USER_RESEAU = HabilitationsFlags.CanDisplayOngletReseau,
        OSR_USER_BRANCHEMENT = HabilitationsFlags.CanDisplayOngletBranchement,
        OSR_USER_MAPS_USER = HabilitationsFlags.CanDisplayMapTabbedPage,
        OSR_USER_VOL_USER = HabilitationsFlags.CanDisplayATraiterTabbedPage,
        OSR_USER_RAC_USER = HabilitationsFlags.CanDisplayRechercheAvanceeTabbedPage,
        OSR_USER_VALIDATION_MP = HabilitationsFlags.CanValidateMp,
        OSR_USER_COMMANDES = HabilitationsFlags.CanDisplayCommandes,
        OSR_USER_FILTRES_AVANCES_RAC = HabilitationsFlags.CanUseMoreFiltresRechercheAvancee,
        OSR_RC_USER = HabilitationsFlags.AnyRolesControles,
        OSR_USER_VALIDATION_AAT = HabilitationsFlags.CanValidateAat,
        OSR_USER_CONTROLE = HabilitationsFlags.CanAccessRc,
        OSR_USER_PIECES_JOINTES = HabilitationsFlags.CanAccessDonneesPiecesJointes,
        OSR_USER_CONTROLE_NIVEAU_1 = HabilitationsFlags.CanDoControleNiveau1,
        OSR_USER_CONTROLE_NIVEAU_2 = HabilitationsFlags.CanDoControleNiveau2,
        OSR_USER_VPS_CDS = HabilitationsFlags.CanDoControleNiveauVPS,
        OSR_USER_FICHE_COMPTAGE = HabilitationsFlags.CanCreateOrEditFicheComptage,
        OSR_USER_UPLOAD_PHOTOS_BRANCHEMENT_MOBILE = HabilitationsFlags.CanAddOrRemovePhotosBranchementMobile,
        OSR_USER_RC_CREATE_OR_READ = HabilitationsFlags.CanCreateOrReadRc,
        OSR_USER_TODO_PA = HabilitationsFlags.CanDisplayATraiterPA,
        OSR_USER_TODO_CONTACT = HabilitationsFlags.CanDisplayATraiterContact,
    }
}
