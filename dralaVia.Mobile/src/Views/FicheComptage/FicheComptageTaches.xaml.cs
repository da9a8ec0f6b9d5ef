/*
 * Code-behind for a task-menu page that shares one view model with every modal editor it opens,
 * and recomputes the terminate and save flags when it is built and each time it appears. Each tap
 * handler checks TapLock, plays the tap animation and then acts. Task buttons pick the record
 * matching the task type and gesture, or a new one, and push a modal editor. Save and complete
 * call the view model's UpdateAndSave, may pause to show a message, and then remove this page and
 * two related pages from the navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageTaches : ContentPageBase
    {
        private readonly FicheComptageViewModel _vm;
        /// <summary>
        /// Backing field for TapLock, set at the start of each tap handler and cleared at its end,
        /// so taps arriving during an await are ignored.
        /// </summary>
        private bool _tapLock;
        /// <summary>
        /// Gesture constants used both to find existing records and to create new ones with the
        /// same gesture.
        /// </summary>
        private const TypeGeste _typeGesteDepose = TypeGeste.Depose;
        private const TypeGeste _typeGestePose = TypeGeste.Pose;

        public override bool TapLock 
        { 
            get 
            {
                return _tapLock;
            }
            protected set 
            {
                // PropertyChanged is raised only when the value actually changes.
                if (_tapLock == value)
                {
                    return;
                }
                _tapLock = value;
                OnPropertyChanged();
            }
        }
        public FicheComptageTaches(FicheComptageViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            // The flags are set before InitializeComponent, so the page starts from the view
            // model's current state.
            _vm.IsLoadingTasks = false;
            _vm.CanBeTerminated = _vm.EvaluateCanBeTerminated();
            _vm.CanBeSaved = _vm.EvaluateCanBeSaved();

            InitializeComponent();

            FormPanelContainer = FormPanel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Recomputed on each appearance because the modal editors change the same view model,
            // so returning from one can change these flags.
            _vm.CanBeTerminated = _vm.EvaluateCanBeTerminated();
            _vm.CanBeSaved = _vm.EvaluateCanBeSaved();

            // UpdateAndSave hides MainGrid while a message shows, so it is made visible again
            // here.
            MainGrid.IsVisible = true;
        }

        private async void TaskButtonOnTapped(object sender, EventArgs e)
        {
            if(TapLock)
                return;

            TapLock = true;
            _vm.IsLoadingTasks = true;

            await AnimationHelper.TapButtonAnimation(sender);


            // The button's Arg carries the task type that selects the editor.
            var taskType = (TypeTachesAEffectuer)((StepButton)sender).Arg;
            switch (taskType)
            {

                case TypeTachesAEffectuer.PoseDisjoncteur:
                    // This takes the first breaker with the Pose gesture. If FicheComptage, its
                    // list or a match is missing, a new Pose Disjoncteur is passed, so the editor
                    // always receives a record.
                    var poseDisjoncteur = _vm.FicheComptage?.Disjoncteurs?.FirstOrDefault(a => a.TypeGeste == _typeGestePose) ?? new Disjoncteur(_typeGestePose);
                    await Navigation.PushModalAsync(new FicheComptagePoseDisjoncteur(_vm, poseDisjoncteur));
                    break;
                case TypeTachesAEffectuer.PoseCompteur:
                    var poseCompteur = _vm.FicheComptage?.Compteurs?.FirstOrDefault(a => a.TypeGeste == _typeGestePose) ?? new Compteur(_typeGestePose);
                    await Navigation.PushModalAsync(new FicheComptagePoseCompteur(_vm, poseCompteur));
                    break;
                case TypeTachesAEffectuer.DeposeDisjoncteur:
                    var deposDisjoncteur = _vm.FicheComptage?.Disjoncteurs?.FirstOrDefault(a => a.TypeGeste == _typeGesteDepose) ?? new Disjoncteur(_typeGesteDepose);
                    await Navigation.PushModalAsync(new FicheComptageDeposeDisjoncteur(_vm, deposDisjoncteur));
                    break;
                case TypeTachesAEffectuer.DeposeCompteur:
                    var deposCompteur = _vm.FicheComptage?.Compteurs?.FirstOrDefault(a => a.TypeGeste == _typeGesteDepose) ?? new Compteur(_typeGesteDepose);
                    await Navigation.PushModalAsync(new FicheComptageDeposeCompteur(_vm, deposCompteur));
                    break;
                case TypeTachesAEffectuer.OrganeCoupure:
                    await Navigation.PushModalAsync(new FicheComptageOrganeCoupure(_vm));
                    break;
                case TypeTachesAEffectuer.Consuel:
                    // Only the first Consuel is used, with no gesture filter.
                    var consuel = _vm.FicheComptage?.Consuels?.FirstOrDefault() ?? new Consuel();
                    await Navigation.PushModalAsync(new FicheComptageConsuel(_vm, consuel));
                    break;
                default:
                    // Task types without an editor throw NotSupportedException, with the value's
                    // name as the message.
                    throw new NotSupportedException(taskType.ToString());
            }

            // These are cleared once PushModalAsync returns, which is when the modal is shown, not
            // when it closes.
            _vm.IsLoadingTasks = false;
            TapLock = false;
        }

        private void TabView_OnTapped(object sender, EventArgs e)
        {
            _vm.CurrentStep = FormStep.Etape1;
        }


        private void BackToList_OnClicked()
        {
            // ToArray takes a snapshot so that RemovePage does not change the stack while the lazy
            // query is still being read. The ?. means a null stack gives a null array.
            var arr = Navigation.NavigationStack?.Where(page => page is FicheComptageTaches || page is FicheComptageSelectionTaches || page is FicheComptageInfosGe).ToArray();
            if(arr == null)
                return;
            foreach (var page in arr)
            {
                Navigation.RemovePage(page);
            }
        }

        /// <summary>
        /// Leaves without calling the view model; the pages are simply removed.
        /// </summary>
        private async void QuitWithoutSave(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);


            BackToList_OnClicked();
            TapLock = false;
        }

        private async void Save_OnClicked(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);


            // EvaluateFullValidity decides the kind of save: a valid form is fully saved,
            // otherwise a partial save is requested.
            await UpdateAndSave(_vm.EvaluateFullValidity());

            TapLock = false;
            
        }

        private async void ToStepTerminer_OnClicked(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            // The animation is started but not awaited yet, so the step changes while it plays. It
            // is awaited below so the lock holds until the animation ends.
            var delay = AnimationHelper.TapButtonAnimation(sender);
            // The page moves to Etape2 only when CanBeTerminated is true, and HasDoneLr is reset
            // first.
            if (_vm.CanBeTerminated)
            {
                _vm.HasDoneLr = false;
                _vm.CurrentStep = FormStep.Etape2;
            }
            await delay;
            TapLock = false;



        }



        private async void Complete_OnClicked(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);

            // Completing always requests a full save, whatever the validity result.
            await UpdateAndSave(true);
            TapLock = false;

        }


        private async Task UpdateAndSave(bool fullSave)
        {
            await _vm.UpdateAndSave(fullSave);

            // When a message is set, the grid is hidden and the method waits 2250 ms so the
            // message stays visible before the pages are removed. With an empty message the pages
            // are removed at once.
            if (string.IsNullOrEmpty(_vm.MessageBox.Message) == false)
            {
                MainGrid.IsVisible = false;
                await Task.Delay(2250);
            }
            BackToList_OnClicked();
        }
    }
}
