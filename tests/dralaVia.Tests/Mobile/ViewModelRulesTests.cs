using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Core.Models;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.ViewModels.Parameters;
using dralaVia.Mobile.Views.Controles;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.MarquagePiquetage;
using dralaVia.Mobile.Views.Parameters;
using dralaVia.Tests.Core;
using Xamarin.Forms;
using Xunit;
using Settings = dralaVia.Mobile.Core.Configuration.Settings;

namespace dralaVia.Tests.Mobile
{
    /// <summary>
    /// The rules the pages' view models apply, on the view models the pages create (their XAML's
    /// BindingContext, or the one the page's constructor makes), the server replacement answering.
    /// </summary>
    [Collection("Core")]
    public class ViewModelRulesTests
    {
        /// <summary>
        /// A "non conforme" answer without justification is refused and leaves the question
        /// as it was; once justified it is given to the question, with its justification.
        /// </summary>
        [Fact]
        public void Controle_question_refuses_a_non_conformity_without_justification()
        {
            using var host = new MobileHost();
            var question = new ControleItemViewModel(new ControleChantierQuestionReponse(new belvaRix.Contracts.Model.GammeControleQuestion { Id = 11, Libelle = "Profondeur", Bloquante = true }), "DA-2024-0101") { IsWritable = true };
            var page = new ControleQuestionView(question, null);
            var vm = (ControleItemDetailsViewModel)page.BindingContext;

            vm.TypeControleChantierReponse = TypeControleChantierReponse.NonConforme;
            vm.Justification = "  ";
            Assert.False(vm.Validate());
            Assert.NotNull(vm.JustificationError);
            Assert.Equal(TypeControleChantierReponse.Null, question.TypeControleChantierReponse);

            vm.Justification = "Profondeur 0,40 m";
            Assert.True(vm.Validate());
            Assert.Equal(TypeControleChantierReponse.NonConforme, question.TypeControleChantierReponse);
            Assert.Equal("Profondeur 0,40 m", question.Justification);
        }

        /// <summary>
        /// An MP attestation can't be submitted with a GU reference shorter than 14
        /// characters (spaces aside), nor, once the reference is right, without an attachment.
        /// </summary>
        [Fact]
        public void Mp_submission_needs_a_gu_reference_of_14_characters_then_an_attachment()
        {
            using var host = new MobileHost();
            var page = new MarquagePiquetage_ReferenceGU(101, "DA-2024-0101", null, false,
                new Dictionary<TypeMarquagePiquetage, bool> { [TypeMarquagePiquetage.Travaux] = true });
            page.SendAppearing();
            Android.OS.Looper.MainLooper.RunPending();
            var vm = (MarquagePiquetageViewModel)page.BindingContext;
            Assert.NotNull(vm.MarquagePiquetage);

            vm.GuichetUnique = " 2024061200001 ";
            Assert.False(vm.IsValidReferenceGU);
            Assert.False(vm.CanSubmitFinal());
            Assert.Contains("référence GU", vm.MessageBox.Message);

            vm.GuichetUnique = "20240612000014";
            Assert.True(vm.IsValidReferenceGU);
            Assert.False(vm.CanSubmitFinal());
            Assert.Contains("pièce jointe", vm.MessageBox.Message);
        }

        /// <summary>
        /// The affaire's contributors are filtered by the chosen tag (Solrenor / others)
        /// and by the text typed, which leaves only the matching names of the tag.
        /// </summary>
        [Fact]
        public void Contributors_are_filtered_by_tag_and_text()
        {
            using var server = new StubServer();
            using var host = new MobileHost(server.Url);
            host.LogIn("jdupont");
            var vm = new AffaireIntervenantsViewModel();
            MobileHost.Wait(vm.Initialize(101));

            string[] Names() => vm.IntervenantAffaires.SelectMany(g => g).Select(i => i.Title).OrderBy(t => t).ToArray();
            Assert.Equal(new[] { "Jean Dupont", "Luc Valideur" }, Names());

            vm.SelectedIntervenantType = IntervenantCategory.Presta;
            vm.Filter();
            Assert.Equal(new[] { "Mairie de Lille", "Marie Martin" }, Names());

            vm.SearchText = "mar";
            vm.Filter();
            Assert.Equal(new[] { "Marie Martin" }, Names());
        }

        /// <summary>
        /// A new contrôle offers only the levels of the gamme the user's rights allow: a
        /// level-1 inspector gets level 1 of a N1/N2 gamme (taken at once), and nothing of the VPS
        /// gamme, which then can't be started.
        /// </summary>
        [Fact]
        public void New_controle_offers_only_the_levels_the_rights_allow()
        {
            using var server = new StubServer();
            using var host = new MobileHost(server.Url);
            host.LogIn("mmartin");
            var page = new NewControleStep1(101);
            var vm = (NewControleViewModel)page.BindingContext;
            MobileHost.Wait(vm.Initialize(101));

            vm.SelectedContributor = vm.Contributors.Single().Key;
            vm.ContributorSelected();
            vm.ControleChantierStarterViewModel.Tranche = 1;
            vm.TrancheSelected();
            Assert.True(vm.IsStep2Valid);

            vm.ControleChantierStarterViewModel.IdGamme = 1;
            vm.GammeSelected();
            Assert.Equal(new[] { 1 }, vm.Levels.Select(l => l.Key));
            Assert.Equal(1, vm.ControleChantierStarterViewModel.Niveau);
            Assert.True(vm.CanCreateControle());

            vm.ControleChantierStarterViewModel.IdGamme = 26;
            vm.GammeSelected();
            Assert.Empty(vm.Levels);
            Assert.False(vm.CanCreateControle());
        }

        /// <summary>
        /// A removed Linky meter opened again ends at the distributor grid, the last step of
        /// its technology, as when the technology was first chosen.
        /// </summary>
        [Fact]
        public void Removed_meter_opened_again_ends_at_the_step_of_its_technology()
        {
            using var host = new MobileHost();
            var compteur = new Compteur { Technologie = TypeTechnologieCompteur.Linky };
            var vm = new CompteurDeposeViewModel(compteur, new Table_TypeCompteur[0], TypeOperation.None, TypeIntervention.BranchementNeuf);
            Assert.Equal(FormStep.Etape5, vm.LastStep);
        }

        /// <summary>
        /// Choosing "1 heure" in the frequency popup stores 60 minutes for the sync and the
        /// choice itself, which the preferences page shows again after a restart.
        /// </summary>
        [Fact]
        public void Sync_frequency_chosen_in_the_popup_is_stored()
        {
            using var host = new MobileHost();
            var page = new ParametersView();
            var popup = new SelectSyncFrequency { BindingContext = page.BindingContext };
            host.App.MainPage = page;
            MobileHost.Wait(page.Navigation.PushModalAsync(popup));

            var item = ((StackLayout)popup.PageContent).Children.OfType<RadioItemView>().Single(r => r.Text == "1 heure");
            ((TapGestureRecognizer)item.GestureRecognizers.Single()).SendTapped(item);
            Android.OS.Looper.MainLooper.RunPending();

            Assert.Equal(60, Settings.Current.SyncFrequency);
            FormsSettings.Initialize();
            Assert.Equal("1 heure", ((ParametersViewModel)new ParametersView().BindingContext).Frequencytext);
        }
    }
}
