/*
 * Wraps either an affaire intervenant or an interlocuteur into one display item with category,
 * title, upper-cased title for search, subtitle and phone. Equality and hashing use only Title and
 * PhoneNumber, which lets Distinct drop repeated contacts. GroupedIntervenant bundles these items
 * under a group name.
 */
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Models;
using System;
using System.Collections.Generic;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    public class IntervenantViewModel
    {
        /// <summary>
        /// Set only by the interlocuteur constructor, and null for items built from an intervenant.
        /// </summary>
        public InterlocuteurAffaire Interlocuteur { get; }

        public IntervenantViewModel(IIntervenantAffaire intervenant)
        {
            GroupId = intervenant.GroupId;
            Title = intervenant.NomPrenom;
            TitleUpper = Title.ToUpper();
            PhoneNumber = intervenant.Telephone;

            // Members of the internal group take their subtitle from their role.
            if ((IntervenantAffaireGroups)intervenant.GroupId == IntervenantAffaireGroups.Interne)
            {
                Category = IntervenantCategory.Interne;
                SubTitle = ((IntervenantAffaireRoles)intervenant.RoleId).AsString("Générique");
                return;
            }

            // A GroupId of 0 leaves Category and SubTitle at their defaults.
            if (intervenant.GroupId != 0)
            {
                Category = IntervenantCategory.Presta;
                SubTitle = intervenant.Entreprise;
            }
        }

        public IntervenantViewModel(InterlocuteurAffaire interlocuteur)
        {
            Interlocuteur = interlocuteur;
            // Any category outside the three handled ones throws before Title or PhoneNumber is
            // set.
            switch (interlocuteur.Category)
            {
                case CategoryInterlocuteurBranchement.Solrenor:
                    Category = IntervenantCategory.Interne;
                    SubTitle = interlocuteur.RoleName;
                    break;
                case CategoryInterlocuteurBranchement.Prestataire:
                    Category = IntervenantCategory.Presta;
                    break;
                case CategoryInterlocuteurBranchement.Client:
                    Category = IntervenantCategory.Client;
                    SubTitle = interlocuteur.Type.DescriptionPortable();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Title = interlocuteur.NomPrenom;
            // Title may be null here, hence the null-conditional; GroupId stays 0 for these items.
            TitleUpper = Title?.ToUpper();
            PhoneNumber = interlocuteur.Tel;
        }

        public IntervenantCategory Category { get; }
        public string Title { get; }
        public string TitleUpper { get; }
        public string SubTitle { get; }
        public string PhoneNumber { get; }
        public int GroupId { get; }

        public override bool Equals(object obj)
        {
            var other = obj as IntervenantViewModel;
            if (other == null)
                return false;
            // Two contacts with the same name and phone are equal, whatever their category or
            // group.
            return this.Title == other.Title && this.PhoneNumber == other.PhoneNumber;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;
                // A null Title hashes as 0, since the contact constructor allows a null
                // title.
                hash = hash * 31 + (Title?.GetHashCode() ?? 0);
                hash = hash * 31 + (PhoneNumber?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }

    /// <summary>
    /// Plain list of items whose group name is set by GroupIntervenant; a group left empty keeps a
    /// null name.
    /// </summary>
    public class GroupedIntervenant : List<IntervenantViewModel>
    {
        public string GroupName { get; set; }
    }
}
