/*
 * An ApiUser built from any IApplicationUser, adding a flag for whether its mobile number still
 * needs validation.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Models;

namespace dralaVia.Mobile.Core.Models
{
    public class UpdatedApplicationUser : ApiUser, IUpdatedApplicationUser
    {
        public UpdatedApplicationUser() { }

        public UpdatedApplicationUser(IApplicationUser u)
        {
            // A null source leaves every property at its default instead of throwing.
            if (u == null) return;
            // Only these fields are copied; HabilitationsFlags, CanSubmitFicheComptageByPlaque and
            // the token claims keep their defaults.
            Id = u.Id;
            Nom = u.Nom;
            Prenom = u.Prenom;
            Mail = u.Mail;
            Mobile = u.Mobile;
            Nni = u.Nni;
            IsInterne = u.IsInterne;
            ParentId = u.ParentId;
            Plaques = u.Plaques;
            Roles = u.Roles;
            AuthorizedFeatures = u.AuthorizedFeatures;
            TypeInterVALNODEX = u.TypeInterVALNODEX;
            TypeInterER = u.TypeInterER;
            TypeInterBrcht = u.TypeInterBrcht;
        }

        public bool NeedsMobileValidation { get; set; }
    }
}
