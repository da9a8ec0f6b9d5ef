/*
 * Groups small static rules used around fiches de comptage and OGED documents. They decide which
 * connection techniques allow a J7 update and map enum members, through their attributes, to OGED
 * document names and model types. They also decide which attachment types may be deleted or
 * modified, and hash and verify attachment tokens with BCrypt. The attachment rules call the OGED
 * helpers, so changing an attribute on a document type code changes what users may modify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Helpers
{
    public static class FicheComptageHelper
    {
        /// <summary>
        /// True for AERI, AESO and SOUT through the shared check below, plus LPAS and LPS; every
        /// other technique is refused.
        /// </summary>
        public static bool CanUpdateJ7Lr(TypeTechniqueBranchementEnum techBranchement)
        {
            return CanUpdateJ7DiAndJ7Lr(techBranchement) ||
                    techBranchement == TypeTechniqueBranchementEnum.LPAS ||
                    techBranchement == TypeTechniqueBranchementEnum.LPS;
        }

        /// <summary>
        /// The three techniques for which both J7 values may be updated; CanUpdateJ7Lr widens this
        /// set.
        /// </summary>
        private static bool CanUpdateJ7DiAndJ7Lr(TypeTechniqueBranchementEnum techBranchement)
        {
            return
                techBranchement == TypeTechniqueBranchementEnum.AERI ||
                techBranchement == TypeTechniqueBranchementEnum.AESO ||
                techBranchement == TypeTechniqueBranchementEnum.SOUT;
        }

        /// <summary>
        /// Required length of the IdComptDisj value in its standard form; the next constant gives
        /// the length when a key is included.
        /// </summary>
        public const int IdComptDisjStandardRequiredLength = 12;
        public const int IdComptDisjRequiredLengthWithKey = 14;

        /// <summary>
        /// Message text for refusing a save because of the fiche's status.
        /// </summary>
        public const string FcStatusSaveNotAllowedMsg = "Le statut de la fiche comptage ne permet pas son enregistrement.";
    }


    /// <summary>
    /// Resolves enum members to OGED metadata by reading attributes from the member's field through
    /// reflection, and lists the model types that users may modify.
    /// </summary>
    public static class OgedEnumHelper
    {
        /// <summary>
        /// This method is used to get the name of doctype that we want to create in OGED database
        /// </summary>
        /// <param name="value">The code of type corresponding to the document</param>
        /// <returns>The code of type corresponding to the document or the name given by its OgedDocName attribute</returns>
        public static string GetOgedDocName<TEnum>(this TEnum value)
        {
            // Get the OgedDocName attribute value for the enum value
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            // GetField finds nothing when ToString does not yield a single member name, such as an
            // undefined number or a combination of flags; that text is then returned instead.
            if (fi == null)
                return value.ToString();

            object[] attributes = fi.GetCustomAttributes(typeof(Attributes.OgedDocNameAttribute), false);

            // Without an OgedDocNameAttribute, the member's own name is used; when several are
            // present, only the first one returned is read.
            if (!attributes.Any())
                return value.ToString();

            return ((Attributes.OgedDocNameAttribute)(attributes[0])).Name;
        }

        /// <summary>
        /// Returns undefined for null, for NonIdentifié, for a number with no member, or for a
        /// member without OgedTypeModelAttribute; otherwise it returns the attribute's TypeModele.
        /// </summary>
        public static belvaRix.Contracts.Enum.TypeModeleDocumentOgedEnum GetOgedDocTypeModele(belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum? typeCode)
        {
            if (!typeCode.HasValue || typeCode == belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum.NonIdentifié)
                return belvaRix.Contracts.Enum.TypeModeleDocumentOgedEnum.undefined;

            // Get the OgedTypeModel attribute value for the enum value
            System.Reflection.FieldInfo fi = typeCode.GetType().GetField(typeCode.ToString());

            // Boxing the nullable in GetType yields the enum type itself, so the lookup searches
            // the enum's members; a number with no member leaves fi null.
            if (fi == null)
                return belvaRix.Contracts.Enum.TypeModeleDocumentOgedEnum.undefined;

            object[] attributes = fi.GetCustomAttributes(typeof(Attributes.OgedTypeModelAttribute), false);

            if (!attributes.Any())
                return belvaRix.Contracts.Enum.TypeModeleDocumentOgedEnum.undefined;

            return ((Attributes.OgedTypeModelAttribute)(attributes[0])).TypeModele;
        }

        /// <summary>
        /// The eight model types whose documents a user may modify. undefined is not among them, so
        /// a known code without a model attribute is not modifiable.
        /// </summary>
        public static IReadOnlyCollection<TypeModeleDocumentOgedEnum> TypeModeleModifiables { get; } = new List<TypeModeleDocumentOgedEnum>
        {
            TypeModeleDocumentOgedEnum.plan_doc,
            TypeModeleDocumentOgedEnum.photo_doc,
            TypeModeleDocumentOgedEnum.admin_rac_net_doc,
            TypeModeleDocumentOgedEnum.certificat_rac_net_doc,
            TypeModeleDocumentOgedEnum.contrat_rac_net_doc,
            TypeModeleDocumentOgedEnum.correspondance_doc,
            TypeModeleDocumentOgedEnum.dmr_doc,
            TypeModeleDocumentOgedEnum.doss_tech_rac_net_doc,
        };
    }

    /// <summary>
    /// Decides, per document type code, whether an attachment may be deleted or modified by a user.
    /// </summary>
    public static class PiecesJointesTypesHelper
    {
        /// <summary>
        /// Type codes whose branchement attachments cannot be deleted.
        /// </summary>
        private static readonly IReadOnlyCollection<belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum> UnDeletableBranchementPjTypes = new belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum[]
        {
            belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum.doss_tech_rac_net_docFicheComptage,
            belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum.etu_chiffr_rac_net_docEtudeDevis,
            belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum.etu_chiffr_rac_net_docEtudeTechnique,
            belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum.retour_commande_docRetourCmdTravaux,
        };

        /// <summary>
        /// Null, and numbers that are not members of the enum, are refused; any defined code
        /// outside the set above is deletable.
        /// </summary>
        public static bool IsDeletablePjType(belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum? typeCodeDoc)
        {
            if (typeCodeDoc == null)
                return false;

            if (!System.Enum.IsDefined(typeof(belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum), typeCodeDoc))
                return false;

            return !UnDeletableBranchementPjTypes.Contains(typeCodeDoc.Value);
        }

        public static bool IsTypeDocumentModifiableForUser(belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum? typeCode)
        {
            // Dans le cas où le type n'est pas connu, l'utilisateur doit pouvoir le modifier.
            if (typeCode == null || typeCode == belvaRix.Contracts.Enum.TypeCodeDocumentOgedEnum.NonIdentifié)
                return true;

            // Known codes follow their OgedTypeModelAttribute: a code mapped to photo_doc is
            // modifiable, while one with no attribute maps to undefined and is not.
            var typeModele = OgedEnumHelper.GetOgedDocTypeModele(typeCode);

            return OgedEnumHelper.TypeModeleModifiables.Contains(typeModele);
        }
    }

    /// <summary>
    /// Builds a per-attachment token string from a fixed prefix, the attachment id and the caller's
    /// JSON web token, and hands out only its BCrypt hash. A presented hash is checked by
    /// rebuilding the same string.
    /// </summary>
    public static class TokenValidationHelper
    {
        /// <summary>
        /// Constant prefix that starts every attachment token string.
        /// </summary>
        private const string TokenPiecejointe = @"TOKEN_PIECE_JOINTE_SECRET_PLACEHOLDER";

        public static string CreateToken(string jsonWebToken, TokenValidationEnum tokenEnum, int id)
        {
            // HashPassword draws a random salt on each call, so two tokens for the same input
            // differ. Compare them only through IsTokenValid, never with string equality.
            return BCrypt.Net.BCrypt.HashPassword(GetToken(jsonWebToken, tokenEnum, id));
        }

        public static bool IsTokenValid(string jsonWebToken, TokenValidationEnum tokenEnum, int id, string tokenToValid)
        {
            // Verify hashes the rebuilt string with the salt stored in tokenToValid, so a
            // different id or JSON web token gives false.
            return BCrypt.Net.BCrypt.Verify(GetToken(jsonWebToken, tokenEnum, id), tokenToValid);
        }

        private static string GetToken(string jsonWebToken, TokenValidationEnum tokenEnum, int id)
        {
            // Only PieceJointe is supported; any other kind throws NotImplementedException from
            // both public methods.
            if(tokenEnum == TokenValidationEnum.PieceJointe)
                return TokenPiecejointe + id.ToString() + jsonWebToken;

            throw new NotImplementedException();
        }
    }
}
