/*
 * Loads one affaire and builds the grouped list of its contacts, filtered by category and search
 * text. Initialize fetches the affaire through the resolved service and keeps two unfiltered
 * lists, one of intervenants and one of interlocuteurs. It then calls Filter, which can run again
 * whenever SelectedIntervenantType or SearchText changes. Filter picks the source list by dossier
 * type, GroupIntervenant appends one GroupedIntervenant per key, and Filter sorts the groups by
 * name. Filter reads _affaire and both lists, so Initialize must have run first.
 */
using belvaRix.Models;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    public class AffaireIntervenantsViewModel : PageViewModelBase
    {
        private const short TypeDossierPposr = (short)TypeDossierEnum.BranchementPposr;

        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private IAffaire _affaire;
        private IList<IntervenantViewModel> _allIntervenantAffaires;
        private IList<IntervenantViewModel> _allInterlocuteurs;

        /// <summary>
        /// Resolved from the application scope on every access rather than stored.
        /// </summary>
        private IAffaireService AffairesService => _scope?.Resolve<IAffaireService>();
        private IList<GroupedIntervenant> _intervenantAffaires;

        public IList<GroupedIntervenant> IntervenantAffaires
        {
            get => _intervenantAffaires;
            set
            {
                if (Equals(_intervenantAffaires, value))
                { return; }

                _intervenantAffaires = value;
                RaisePropertyChanged(() => IntervenantAffaires);
            }
        }

        private IntervenantCategory _selectedIntervenantType;

        public IntervenantCategory SelectedIntervenantType
        {
            get => _selectedIntervenantType;
            set
            {
                if (_selectedIntervenantType == value)
                { return; }

                _selectedIntervenantType = value;
                RaisePropertyChanged(() => SelectedIntervenantType);
            }
        }

        private string _searchText;

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                { return; }

                _searchText = value;
                RaisePropertyChanged(() => SearchText);
            }
        }

        public async Task Initialize(int affaireId)
        {
            IsBusy = true;
            try
            {
                _affaire = await AffairesService.OneAsync(affaireId);
                // Distinct relies on IntervenantViewModel equality, so entries with the same name
                // and phone collapse into one.
                _allIntervenantAffaires = _affaire?.IntervenantsAffaire?.Select(x => new IntervenantViewModel(x)).Distinct().ToList();
                _allInterlocuteurs = BuildInterlocuteursList();

                // Runs before the null check; when the affaire is missing, _allIntervenantAffaires
                // is null and Filter returns without touching the list.
                Filter();

                if (_affaire == null)
                { return; }

                AffairesService.Touch(_affaire);
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        private IList<IntervenantViewModel> BuildInterlocuteursList()
        {
            var list = _affaire?.InterlocuteursAffaire;
            // Returns an empty list rather than null, so Filter can still query it for PPOSR
            // dossiers.
            if (!(list is null) && list.Any())
            {
                return list
                    .Select(x => new IntervenantViewModel(x))
                    .ToList();
            }

            return new List<IntervenantViewModel>();
        }

        public void Filter()
        {
            if (_allIntervenantAffaires == null)
            { return; }

            // Replaced with a fresh list that GroupIntervenant appends to, then replaced again by
            // the sorted copy below.
            IntervenantAffaires = new List<GroupedIntervenant>();

            // PPOSR dossiers read the interlocuteurs and all others read the intervenants; both
            // are narrowed to the selected category.
            var filteredIntervenants = _affaire.TypeDossier == TypeDossierPposr
                ? _allInterlocuteurs.Where(x => x.Category == SelectedIntervenantType)
                : _allIntervenantAffaires.Where(x => x.Category == SelectedIntervenantType);

            GroupIntervenant(filteredIntervenants);

            IntervenantAffaires = IntervenantAffaires.OrderBy(x => x.GroupName).ToList();
        }

        private void GroupIntervenant(IEnumerable<IntervenantViewModel> filteredIntervenants)
        {
            // PPOSR contacts other than clients are grouped by prestation, and everything else by
            // GroupId. Items built from an interlocuteur keep GroupId 0, so PPOSR clients all fall
            // into one group with an empty name.
            var canUseInterlocuteurs = _affaire.TypeDossier == TypeDossierPposr && SelectedIntervenantType != IntervenantCategory.Client;
            foreach (var grouped in canUseInterlocuteurs
                ? filteredIntervenants.GroupBy(x => x.Interlocuteur.PrestationId)
                : filteredIntervenants.GroupBy(x => x.GroupId))
            {
                // Stays empty unless a branch below names the group; among GroupId groups, only
                // the internal category gets a name from the group enum.
                var groupName = "";
                if (canUseInterlocuteurs)
                {
                    var interlocuteur = grouped.First().Interlocuteur;
                    groupName = $"{interlocuteur.PrestationName} - {interlocuteur.EntrepriseName}";
                }
                else if (grouped.FirstOrDefault()?.Category == IntervenantCategory.Interne)
                {
                    groupName = ((IntervenantAffaireGroups)grouped.Key).AsString();
                }

                var groupedIntervenant = new GroupedIntervenant();

                var linqGroup = grouped.Select(a => a);

                if (!string.IsNullOrWhiteSpace(SearchText))
                {
                    // Matching ignores case because both sides are upper-cased, so "dup" matches a
                    // TitleUpper of "DUPONT JEAN". An entry with a null TitleUpper never matches,
                    // and a group is re-sorted by Title only when a search is active.
                    linqGroup = linqGroup.Where(a => a.TitleUpper?.Contains(SearchText.ToUpper()) == true).OrderBy(a => a.Title);
                }

                var filteredGroup = linqGroup.ToList();

                if (filteredGroup.Any())
                {
                    groupedIntervenant.GroupName = groupName;
                    groupedIntervenant.AddRange(filteredGroup);
                }

                // Added even when the search removes every member, in which case the group is
                // empty and has no GroupName.
                IntervenantAffaires.Add(groupedIntervenant);
            }
        }
    }
}
