/*
 * Drives a counting-sheet page. It loads a sheet model from the local store by id, or builds one
 * from a template when the id is zero. It wraps the sheet's meters, breakers, general information,
 * consuels and cut-off organ in child view models, and tracks the active task blocks through the
 * TypeTachesFlag bit set and the TaskList built from it. The public constructor runs first, then
 * Initialize, which fills the child view models before deriving flags and tasks from them.
 * UpdateAndSave copies view model state back into the model, picks save flags, calls the service
 * and adopts the sheet it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Interfaces.FicheComptage.ViewModels;
using dralaVia.Mobile.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Validation and save failures are reported through MessageBox rather than by throwing. The
    /// public methods below assume Initialize has completed, so that FicheComptage,
    /// InformationsGenerales and TaskList are set.
    /// </summary>
    public class FicheComptageViewModel : FcPageViewModelBase, IFicheComptageViewModel, IHaveMessageBox
    {
        #region properties propagated to xaml

        #region data from FicheComptageComponentViewModel

        private bool _isLoadingTasks;

        public bool IsDebug { get; }

        public bool IsLoadingTasks
        {
            get => _isLoadingTasks;
            set
            {
                // Each setter in this class returns early on an equal value, so a notification is
                // raised only on a real change. Reference-typed properties use Equals, so
                // assigning a new list with the same content still notifies.
                if (_isLoadingTasks == value) return;
                _isLoadingTasks = value;
                // ShowTasks is computed from this flag and has no setter of its own, so its change
                // notice must be raised here or bound views would keep a stale value.
                this.OnPropertyChanged(FcpStateChanged.ShowTasks);
                this.OnPropertyChanged(FcpStateChanged.IsLoadingTasks);
            }
        }

        /// <summary>
        /// False while tasks are loading, and for a null or empty TaskList. For example, a list of
        /// six tasks with IsLoadingTasks true stays hidden until loading ends.
        /// </summary>
        public bool ShowTasks => TaskList != null && TaskList.Any() && !IsLoadingTasks;

        #endregion

        private string _titleFc;
        /// <summary>
        /// Titre de la page d'accueil d'une fiche
        /// </summary>
        public string TitleFc
        {
            get => _titleFc;
            set
            {
                // Ordinal comparison, so strings that differ only in case count as different and
                // raise a notification.
                if (string.Equals(_titleFc, value, StringComparison.Ordinal)) return;
                _titleFc = value;
                this.OnPropertyChanged(FcpStateChanged.TitleFc);
            }
        }

        private string _titleAffaire;
        /// <summary>
        /// Titre de la page de recherche d'une fiche
        /// </summary>
        public string TitleAffaire
        {
            get => _titleAffaire;
            set
            {
                if (string.Equals(_titleAffaire, value, StringComparison.Ordinal)) return;
                _titleAffaire = value;
                this.OnPropertyChanged(FcpStateChanged.TitleAffaire);
            }
        }

        /// <summary>
        /// Service permettant d'accéder aux fiches comptages
        /// </summary>
        public FicheComptageService FicheComptageService => _scope?.Resolve<FicheComptageService>();

        /// <summary>
        /// Service permettant d'accéder à la validation des fiches comptages
        /// </summary>
        public FicheComptageValidationService FicheComptageValidationService => _scope?.Resolve<FicheComptageValidationService>();

        /// <summary>
        /// Wrapped model of the current sheet, replaced as a whole by Initialize and by Save after
        /// the service returns a sheet. The setter is private, so outside code can only edit the
        /// object's members.
        /// </summary>
        private belvaRix.Contracts.Model.FicheComptage.FicheComptage _ficheComptage;
        /// <summary>
        /// Model de la Fiche Comptage courante
        /// </summary>
        public belvaRix.Contracts.Model.FicheComptage.FicheComptage FicheComptage
        {
            get => _ficheComptage;
            private set
            {
                if (Equals(_ficheComptage, value)) return;
                _ficheComptage = value;
                this.OnPropertyChanged(FcpStateChanged.FicheComptage);
            }
        }


        /* Task on change */

        private List<TacheViewModelBase> _taskList;
        /// <summary>
        /// Liste des taches avec l'état sélectionné ou non
        /// </summary>
        public List<TacheViewModelBase> TaskList
        {
            get => _taskList;
            set
            {
                // Rebuilt by SetVisibleBlocksFromTaskList. ShowTasks also notifies here because it
                // depends on whether this list has items.
                if (Equals(_taskList, value)) return;
                _taskList = value;
                this.OnPropertyChanged(FcpStateChanged.ShowTasks);
                this.OnPropertyChanged(FcpStateChanged.TaskList);
            }
        }


        /// <summary>
        /// Set from TaskList.Count in SetVisibleBlocksFromTaskList; changing the list in place does
        /// not update it.
        /// </summary>
        private int _taskListCount;
        /// <summary>
        /// Nombre de tâches
        /// </summary>
        public int TaskListCount
        {
            get => _taskListCount;
            set
            {
                if (_taskListCount == value) return;
                _taskListCount = value;
                this.OnPropertyChanged(FcpStateChanged.TaskListCount);
            }
        }


        #region Button booleans

        /// <summary>
        /// Stored flags for binding. The Evaluate methods near the end compute matching values, and
        /// EvaluateCanBeSaved reads CanBeTerminated, so that property needs a current value first.
        /// </summary>
        private bool _canBeSaved;
        /// <summary>
        /// Vrai si possibilité d'enregistrer la fiche comptage
        /// </summary>
        public bool CanBeSaved
        {
            get => _canBeSaved;
            set
            {
                if (_canBeSaved == value) return;
                _canBeSaved = value;
                this.OnPropertyChanged(FcpStateChanged.CanBeSaved);
            }
        }

        private bool _canBeTerminated;
        /// <summary>
        /// Vrai si possibilité de terminer la fiche comptage
        /// </summary>
        public bool CanBeTerminated
        {
            get => _canBeTerminated;
            set
            {
                if (_canBeTerminated == value) return;
                _canBeTerminated = value;
                this.OnPropertyChanged(FcpStateChanged.CanBeTerminated);
            }
        }

        /// <summary>
        /// Null means no answer yet: Initialize resets it to null and UpdateJ7AndSaveType treats
        /// null like false. True adds the UpdateJ7 save flag and lets SetJ7Dates fill J7Lr.
        /// </summary>
        private bool? _hasDoneLr;
        /// <summary>
        /// Renseigné par commerciaux
        /// </summary>
        public bool? HasDoneLr
        {
            get => _hasDoneLr;
            set
            {
                if (_hasDoneLr == value) return;
                _hasDoneLr = value;
                this.OnPropertyChanged(FcpStateChanged.HasDoneLr);
            }
        }

        /// <summary>
        /// Computed once in Initialize from the model's J7Lr, the status and the connection
        /// technique. Later changes to those values do not recompute it here.
        /// </summary>
        private bool _canUpdateJ7Lr;
        /// <summary>
        /// Vrai si la fiche comptage peut modifier le J7Lr
        /// </summary>
        public bool CanUpdateJ7Lr
        {
            get => _canUpdateJ7Lr;
            set
            {
                if (_canUpdateJ7Lr == value) return;
                _canUpdateJ7Lr = value;
                this.OnPropertyChanged(FcpStateChanged.CanUpdateJ7Lr);
            }
        }

        #endregion

        /// <summary>
        /// Bit set of the selected task blocks. SetTasksFlagsFromViewModel only adds bits to the
        /// current value. SetVisibleBlocksFromTaskList tests each bit to decide a block's
        /// visibility, and the gesture wrappers receive the whole value when gestures are added or
        /// updated.
        /// </summary>
        private TypeTachesAEffectuer _typeTachesFlag;
        /// <summary>
        /// Type de tâche courant pour la fiche comptage du compteur
        /// </summary>
        public TypeTachesAEffectuer TypeTachesFlag
        {
            get => _typeTachesFlag;
            set
            {
                if (_typeTachesFlag == value) return;
                _typeTachesFlag = value;
                this.OnPropertyChanged(FcpStateChanged.TypeTachesFlag);
            }
        }

        #endregion

        #region FicheComptageComponent Properties

        /// <summary>
        /// Zero stands for a sheet not yet stored. InitFicheComptage then builds from the template,
        /// and models built with this id carry zero until Save adopts the id returned by the
        /// service.
        /// </summary>
        private int _idComptage;

        /// <summary>
        /// Id de la fiche comptage en cours
        /// </summary>
        public int IdComptage
        {
            get => _idComptage;
            set
            {
                if (_idComptage == value) return;
                _idComptage = value;
                this.OnPropertyChanged(FcpStateChanged.IdComptage);
            }
        }

        private int _idAffaire;
        /// <summary>
        /// Id de l'affaire de la fiche comptage en cours
        /// </summary>
        public int IdAffaire
        {
            get => _idAffaire;
            set
            {
                if (_idAffaire == value) return;
                _idAffaire = value;
                this.OnPropertyChanged(FcpStateChanged.IdAffaire);
            }
        }

        private string _numeroAffaire;
        /// <summary>
        /// Numéro de l'affaire parente
        /// </summary>
        public string NumeroAffaire
        {
            get => _numeroAffaire;
            set
            {
                if (string.Equals(_numeroAffaire, value, StringComparison.Ordinal)) return;
                _numeroAffaire = value;
                this.OnPropertyChanged(FcpStateChanged.NumeroAffaire);
            }
        }

        private int _fkIdPlaqueEnedis;
        /// <summary>
        /// Id de la plaque ENEDIS dans la base locale
        /// </summary>
        public int FkIdPlaqueEnedis
        {
            get => _fkIdPlaqueEnedis;
            set
            {
                if (_fkIdPlaqueEnedis == value) return;
                _fkIdPlaqueEnedis = value;
                this.OnPropertyChanged(FcpStateChanged.FkIdPlaqueEnedis);
            }
        }

        private Guid _idEntreprise;

        /// <summary>
        /// Id de l'entreprise de la plaque courante
        /// </summary>
        public Guid IdEntreprise
        {
            get => _idEntreprise;
            set
            {
                if (_idEntreprise == value) return;
                _idEntreprise = value;
                this.OnPropertyChanged(FcpStateChanged.IdEntreprise);
            }
        }

        /// <summary>
        /// True only while Save awaits the service; the finally block in Save resets it even when
        /// the call throws.
        /// </summary>
        private bool _isSending;
        /// <summary>
        /// Vrai si envoi de FC est en cours
        /// </summary>
        public bool IsSending
        {
            get => _isSending;
            set
            {
                if (_isSending == value) return;
                _isSending = value;
                this.OnPropertyChanged(FcpStateChanged.IsSending);
            }
        }


        #region First Page

        /// <summary>
        /// Mirror of FicheComptage.TypeStatutEnum: read from the model in Initialize and written
        /// back in UpdateModelFromViewModel. UpdateAndSave may reset it to Created before it is
        /// copied back.
        /// </summary>
        private TypeStatutFicheComptage _statut;
        
        /// <summary>
        /// Etat de la fiche comptage
        /// </summary>
        public TypeStatutFicheComptage Statut
        {
            get => _statut;
            set
            {
                if (_statut == value) return;
                _statut = value;
                this.OnPropertyChanged(FcpStateChanged.Statut);
            }
        }

        private DateTime _modified;
        /// <summary>
        /// Date de la dernière modif d'une fiche comptage
        /// </summary>
        public DateTime Modified
        {
            get => _modified;
            set
            {
                if (DateTime.Equals(_modified, value)) return;
                _modified = value;
                this.OnPropertyChanged(FcpStateChanged.Modified);
            }
        }

        private DateTime _created;
        /// <summary>
        /// Date de création de la fiche comptage
        /// </summary>
        public DateTime Created
        {
            get => _created;
            set
            {
                if (DateTime.Equals(_created, value)) return;
                _created = value;
                this.OnPropertyChanged(FcpStateChanged.Created);
            }
        }

        private string _author;
        /// <summary>
        /// Author de la fiche comptage
        /// </summary>
        public string Author
        {
            get => _author;
            set
            {
                if (string.Equals(_author, value, StringComparison.Ordinal)) return;
                _author = value;
                this.OnPropertyChanged(FcpStateChanged.Author);
            }
        }

        private TypeUtilisationEnum _typeUtilisation;
        /// <summary>
        /// Type utilisation de la fiche comptage
        /// </summary>
        public TypeUtilisationEnum TypeUtilisation
        {
            get => _typeUtilisation;
            set
            {
                if (_typeUtilisation == value) return;
                _typeUtilisation = value;
                this.OnPropertyChanged(FcpStateChanged.TypeUtilisation);
            }
        }

        /// <summary>
        /// Stored as given to Initialize; assigning the reference makes no copy, so the caller's
        /// dictionary is shared.
        /// </summary>
        private IReadOnlyDictionary<int, string> _numPdlFcList;
        /// <summary>
        /// Clé-Valeur du Point de livraison (Id en base locale, numéro du PDL)
        /// </summary>
        public IReadOnlyDictionary<int, string> NumPdlFcList
        {
            get => _numPdlFcList;
            set
            {
                if (Equals(_numPdlFcList, value)) return;
                _numPdlFcList = value;
                this.OnPropertyChanged(FcpStateChanged.NumPdlFcList);
            }
        }

        /// <summary>
        /// Copied from the model in InitFicheComptageViewModelElements, and written back first in
        /// UpdateModelFromViewModel.
        /// </summary>
        private TypeBpNatureBranchementEnum _bpNatureBranchement;
        /// <summary>
        /// Nature du branchement
        /// </summary>
        public TypeBpNatureBranchementEnum BpNatureBranchement
        {
            get => _bpNatureBranchement;
            set
            {
                if (_bpNatureBranchement == value) return;
                _bpNatureBranchement = value;
                this.OnPropertyChanged(FcpStateChanged.BpNatureBranchement);
            }
        }

        #endregion


        #region View Models

        /// <summary>
        /// Must be set before the meter and cut-off organ view models are built, because their
        /// factories read TypeOperation and TypeIntervention from it. CanUpdateJ7Lr and SetJ7Dates
        /// also read its TechniqueBranchement.
        /// </summary>
        private IInformationGeneraleViewModel _informationsGenerales;
        /// <summary>
        /// View Model du bloc : Informations Générales
        /// </summary>
        public IInformationGeneraleViewModel InformationsGenerales
        {
            get => _informationsGenerales;
            set
            {
                if (Equals(_informationsGenerales, value)) return;
                _informationsGenerales = value;
                this.OnPropertyChanged(FcpStateChanged.InformationsGenerales);
            }
        }


        /* Disjoncteurs */

        IEnumerable<IDisjoncteurPoseViewModel> IFicheComptageViewModel.DisjoncteurPoses
        {
            // Reads through to the wrapper's Collection. The setter accepts only a value equal to
            // the current collection and throws NotSupportedException for anything else, so
            // breaker installations change only through DisjoncteurPosesViewModel.
            get => DisjoncteurPosesViewModel.Collection;
            set
            {
                if (Equals(((IFicheComptageViewModel) this).DisjoncteurPoses, value))
                    return;
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wrapper for breaker installation items. Its setter also raises DisjoncteurPoses, because
        /// the interface property reads this wrapper's Collection.
        /// </summary>
        private GesteElectro<IFicheComptageDisjoncteurPoseVm, DisjoncteurPoseViewModel> _disjoncteurPosesViewModel;
        /// <summary>
        /// ViewModelWrapper contenant la liste des poses des disjoncteurs
        /// </summary>
        public GesteElectro<IFicheComptageDisjoncteurPoseVm, DisjoncteurPoseViewModel> DisjoncteurPosesViewModel
        {
            get => _disjoncteurPosesViewModel;
            set
            {
                if (Equals(_disjoncteurPosesViewModel, value)) return;
                _disjoncteurPosesViewModel = value;
                this.OnPropertyChanged(FcpStateChanged.DisjoncteurPoses);
                this.OnPropertyChanged(FcpStateChanged.DisjoncteurPosesViewModel);
            }
        }


        IEnumerable<ICompteurPoseViewModel> IFicheComptageViewModel.CompteurPoses
        {
            // Same read-through and set-rejection rule as DisjoncteurPoses, here for meter
            // installations held by CompteurPosesViewModel.
            get => CompteurPosesViewModel.Collection;
            set
            {
                if (Equals(((IFicheComptageViewModel) this).CompteurPoses, value))
                    return;
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wrapper for meter installation items; the interface property CompteurPoses depends on
        /// it, hence the double notification.
        /// </summary>
        private GesteElectro<IFicheComptageCompteurPoseVm, CompteurPoseViewModel> _compteurPosesViewModel;
        /// <summary>
        /// ViewModelWrapper contenant la liste des poses des compteurs
        /// </summary>
        public GesteElectro<IFicheComptageCompteurPoseVm, CompteurPoseViewModel> CompteurPosesViewModel
        {
            get => _compteurPosesViewModel;
            set
            {
                if (Equals(_compteurPosesViewModel, value)) return;
                _compteurPosesViewModel = value;
                this.OnPropertyChanged(FcpStateChanged.CompteurPoses);
                this.OnPropertyChanged(FcpStateChanged.CompteurPosesViewModel);
            }
        }


        IEnumerable<IDisjoncteurDeposeViewModel> IFicheComptageViewModel.DisjoncteurDeposes
        {
            // Same read-through and set-rejection rule, for breaker removals held by
            // DisjoncteurDeposesViewModel.
            get => DisjoncteurDeposesViewModel.Collection;
            set
            {
                if (Equals(((IFicheComptageViewModel) this).DisjoncteurDeposes, value))
                    return;
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wrapper for breaker removal items; DisjoncteurDeposes reads its Collection, so both
        /// names are notified.
        /// </summary>
        private GesteElectro<IFicheComptageDisjoncteurDeposeVm, DisjoncteurDeposeViewModel> _disjoncteurDeposesViewModel;
        /// <summary>
        /// ViewModelWrapper contenant la liste des déposes des disjoncteurs 
        /// </summary>
        public GesteElectro<IFicheComptageDisjoncteurDeposeVm, DisjoncteurDeposeViewModel> DisjoncteurDeposesViewModel
        {
            get => _disjoncteurDeposesViewModel;
            set
            {
                if (Equals(_disjoncteurDeposesViewModel, value)) return;
                _disjoncteurDeposesViewModel = value;
                this.OnPropertyChanged(FcpStateChanged.DisjoncteurDeposes);
                this.OnPropertyChanged(FcpStateChanged.DisjoncteurDeposesViewModel);
            }
        }


        IEnumerable<ICompteurDeposeViewModel> IFicheComptageViewModel.CompteurDeposes
        {
            // Same read-through and set-rejection rule, for meter removals held by
            // CompteurDeposesViewModel.
            get => CompteurDeposesViewModel.Collection;
            set
            {
                if (Equals(((IFicheComptageViewModel) this).CompteurDeposes, value))
                    return;
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wrapper for meter removal items; CompteurDeposes reads its Collection, so both names are
        /// notified.
        /// </summary>
        private GesteElectro<IFicheComptageCompteurDeposeVm, CompteurDeposeViewModel> _compteurDeposesViewModel;
        /// <summary>
        /// ViewModelWrapper contenant la liste des déposes des compteurs 
        /// </summary>
        public GesteElectro<IFicheComptageCompteurDeposeVm, CompteurDeposeViewModel> CompteurDeposesViewModel
        {
            get => _compteurDeposesViewModel;
            set
            {
                if (Equals(_compteurDeposesViewModel, value)) return;
                _compteurDeposesViewModel = value;
                this.OnPropertyChanged(FcpStateChanged.CompteurDeposes);
                this.OnPropertyChanged(FcpStateChanged.CompteurDeposesViewModel);
            }
        }

        /// <summary>
        /// Liste des constructeurs des disjoncteurs
        /// </summary>
        public List<PickerItem<string>> ConstructeurDisjoncteurList { get; }

        /// <summary>
        /// Liste de tous les types de compteurs
        /// </summary>
        public IEnumerable<Table_TypeCompteur> TypeCompteurAllList { get; } 

        /// <summary>
        /// Holds an OrganeCoupureViewModel after initialization; UpdateOrganeCoupureFromVm casts to
        /// that class and would throw for another implementation.
        /// </summary>
        private IOrganeCoupureViewModel _organeCoupure;
        /// <summary>
        /// View Model du bloc : Organe de coupure
        /// </summary>
        public IOrganeCoupureViewModel OrganeCoupure
        {
            get => _organeCoupure;
            set
            {
                if (Equals(_organeCoupure, value)) return;
                _organeCoupure = value;
                this.OnPropertyChanged(FcpStateChanged.OrganeCoupure);
            }
        }

        /// <summary>
        /// Not null after InitConsuels, and every item is a ConsuelViewModel; UpdateConsuelsFromVm
        /// relies on that when casting.
        /// </summary>
        private IEnumerable<IConsuelViewModel> _consuels;
        /// <summary>
        /// View Model du bloc des consuels
        /// </summary>
        public IEnumerable<IConsuelViewModel> Consuels
        {
            get => _consuels;
            set
            {
                if (Equals(_consuels, value)) return;
                _consuels = value;
                this.OnPropertyChanged(FcpStateChanged.Consuels);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Field initializers run before any constructor body, so the scope is ready when the
        /// public constructor queries FicheComptageService. The cast requires the running
        /// application to be App. Both service properties call Resolve on every access, and whether
        /// the same instance comes back depends on how the scope registers the type.
        /// </summary>
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;

        /// <summary>
        /// Its token is passed to the service's load and save calls.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Sets the last form step. The public constructor chains here, so every instance gets this
        /// value.
        /// </summary>
        protected FicheComptageViewModel()
        {
            LastStep = FormStep.Etape2;
        }

        /// <summary>
        /// Constructeur de l'interface de la fiche comptage
        /// </summary>
        public FicheComptageViewModel(int? idFicheComptage) : this()
        {
            // A null id becomes zero, which InitFicheComptage later treats as a request to build a
            // new sheet from the template.
            IdComptage = idFicheComptage ?? 0;

            // Each wrapper gets its task flag and gesture kind here. The same model lists of
            // meters or breakers are later handed to both wrappers of a kind in
            // InitFicheComptageViewModelElements.
            CompteurDeposesViewModel = new GesteElectro<IFicheComptageCompteurDeposeVm, CompteurDeposeViewModel>(
                TypeTachesAEffectuer.DeposeCompteur,
                TypeGeste.Depose);

            CompteurPosesViewModel = new GesteElectro<IFicheComptageCompteurPoseVm, CompteurPoseViewModel>(
                TypeTachesAEffectuer.PoseCompteur,
                TypeGeste.Pose);

            DisjoncteurDeposesViewModel = new GesteElectro<IFicheComptageDisjoncteurDeposeVm, DisjoncteurDeposeViewModel>(
                TypeTachesAEffectuer.DeposeDisjoncteur,
                TypeGeste.Depose);
            
            DisjoncteurPosesViewModel = new GesteElectro<IFicheComptageDisjoncteurPoseVm, DisjoncteurPoseViewModel>(
                TypeTachesAEffectuer.PoseDisjoncteur,
                TypeGeste.Pose);

            // Breaker-maker picker entries, built once from the service list and shared by every
            // breaker view model created during initialization.
            ConstructeurDisjoncteurList = FicheComptageHelper.GetListConstructeurDisjoncteur(FicheComptageService.GetConstructeursDisjoncteurs(), true).ToList();
            // Meter types are loaded once per instance and not refreshed afterwards.
            TypeCompteurAllList = FicheComptageService.GetTypesCompteurs();
        }

        #region Init

        /// <summary>
        /// Initialise la fiche comptage en ouvrant en ouvrant les fiches depuis la base locale rattachée à l'id 
        /// ou créer une nouvelle fiche comptage depuis un template
        /// </summary>
        /// <param name="idAffaire"></param>
        /// <param name="numeroAffaire"></param>
        /// <param name="fkIdPlaqueEnedis">Id de la plaque ENEDIS</param>
        /// <param name="typeUtilisation">Type d'utilisation</param>
        /// <param name="titleFc">Titre pour l'écran accueil fiche</param>
        /// <param name="titleAffaire">Titre pour l'écran accueil fiche</param>
        /// <param name="numPdlFcList">Liste clé-valeur du PDL (Id en base locale, numéro du PDL)</param>
        public async Task Initialize(int idAffaire,
                                     string numeroAffaire,
                                     int fkIdPlaqueEnedis,
                                     TypeUtilisationEnum typeUtilisation,
                                     string titleFc,
                                     string titleAffaire,
                                     IReadOnlyDictionary<int, string> numPdlFcList)
        {
            #region FicheComptageComponentViewModel

            // The identity values are set before loading, because InitFicheComptage and the
            // template builds read IdAffaire, TypeUtilisation and IdComptage.
            IdAffaire = idAffaire;
            NumeroAffaire = numeroAffaire;
            FkIdPlaqueEnedis = fkIdPlaqueEnedis;
            TypeUtilisation = typeUtilisation;
            // A "Fiche " prefix is added; for example, titleFc "A12" gives the title "Fiche A12".
            TitleFc = $"Fiche {titleFc}";
            TitleAffaire = titleAffaire;
            NumPdlFcList = numPdlFcList;

            #endregion

            // Cleared on every initialization, so an earlier answer does not carry into the J7
            // handling of the next save.
            HasDoneLr = null;
            FicheComptage = await InitFicheComptage();
            // The model's integer status is cast to the enum, so the two must share their
            // numbering.
            Statut = (TypeStatutFicheComptage) FicheComptage.TypeStatutEnum;
            // Must come before the CanUpdateJ7Lr computation and SetTasksFlagsFromViewModel, which
            // read InformationsGenerales and the filled wrapper collections.
            InitFicheComptageViewModelElements();

            // Editable only when no J7Lr date exists, the status is numerically below InProgress,
            // and the helper accepts the connection technique. For example, a Created sheet with a
            // null J7Lr passes the first two tests and then depends on the technique.
            CanUpdateJ7Lr = !FicheComptage.J7Lr.HasValue
                            && Statut < TypeStatutFicheComptage.InProgress
                            && belvaRix.Contracts.Helpers.FicheComptageHelper.CanUpdateJ7Lr(InformationsGenerales.TechniqueBranchement);

            // Flags come from the filled collections first; ManageTaskLists then builds the task
            // list from them and adds missing gestures.
            SetTasksFlagsFromViewModel();
            ManageTaskLists();
        }

        /// <summary>
        /// mise à jour de la TaskList en fonction des différentes listes
        /// </summary>
        public void ManageTaskLists()
        {
            // The task list is rebuilt before gestures are added, so both steps read the same
            // TypeTachesFlag.
            SetVisibleBlocksFromTaskList();
            InitCompteursDisjoncteursIfNeeded();
        }

        #region Setting page visibility 

        /// <summary>
        /// Calcul les tâches séléctionnées et met les valeurs 'IsVisible' aux blocs
        /// </summary>
        private void SetVisibleBlocksFromTaskList()
        {
            var newTacheList = new List<TacheViewModelBase>();
            int nextUp = 0, nextDown = 0;

            // Each flag that Each() yields from DeposeCompteur gets one task entry, visible when
            // its bit is set in TypeTachesFlag. Visible entries get a position pair: nextDown
            // alternates between 0 and 1, and nextUp rises after every second visible entry. With
            // visible entries A, B and C, A gets (0,0), B gets (0,1) and C gets (1,0). Hidden
            // entries take the current pair without advancing it.
            foreach (var taskFlag in TypeTachesAEffectuer.DeposeCompteur.Each())
            {
                var showBlock = (taskFlag & TypeTachesFlag) != 0;
                newTacheList.Add(new TacheViewModelBase(taskFlag, showBlock, nextUp, nextDown, this));
                if (!showBlock) continue;

                if (nextDown == 1)
                {
                    nextDown--;
                    nextUp++;
                    continue;
                }

                nextDown++;
            }

            // A new list instance, so the reference-based equality check in the setter always sees
            // a change and notifies.
            TaskList = new List<TacheViewModelBase>(newTacheList);
            TaskListCount = TaskList.Count;
        }

        /// <summary>
        /// Check les flags des tâches par rapport aux listes des ViewModel passées en paramètre
        /// </summary>
        private void SetTasksFlagsFromViewModel()
        {
            // Starts from the current flags, so bits set earlier, such as by the checkboxes, stay
            // set; nothing below removes a bit.
            var typeTacheFlagInt = (int)TypeTachesFlag;

            // A bit is added for each gesture wrapper holding at least one item; a null or empty
            // collection leaves its bit as it was.
            AddFlagIfAnyItem(ref typeTacheFlagInt, DisjoncteurPosesViewModel.Collection, TypeTachesAEffectuer.PoseDisjoncteur);
            AddFlagIfAnyItem(ref typeTacheFlagInt, DisjoncteurDeposesViewModel.Collection, TypeTachesAEffectuer.DeposeDisjoncteur);
            AddFlagIfAnyItem(ref typeTacheFlagInt, CompteurPosesViewModel.Collection, TypeTachesAEffectuer.PoseCompteur);
            AddFlagIfAnyItem(ref typeTacheFlagInt, CompteurDeposesViewModel.Collection, TypeTachesAEffectuer.DeposeCompteur);

            // The consuel and cut-off organ bits are added without any item check, unlike the four
            // gesture bits above.
            AddFlag(ref typeTacheFlagInt, TypeTachesAEffectuer.Consuel);
            AddFlag(ref typeTacheFlagInt, TypeTachesAEffectuer.OrganeCoupure);
        }

        /// <summary>
        /// Définit les blocs visibles en fonction des cases à cocher
        /// </summary>
        public void SetSelectedTasks()
        {
            // When HowManyColumns reports zero for the flag value, a danger message is shown and
            // the task list is left as it was. Otherwise the list is rebuilt and missing gestures
            // are added.
            if (((int) TypeTachesFlag).HowManyColumns() == 0)
            {
                MessageBox.SetMessage(MessageType.Danger, "Veuillez choisir au moins un élément", false);
                MessageBox.Visible = true;
            }
            else
            {
                ManageTaskLists();
            }
        }

        #endregion

        #region Adding needed compteur and disjoncteur

        /// <summary>
        /// Initialisation des compteurs et disjoncteurs dans le cas où, ficheComptage venant de l'API, 
        /// on trouve un compteur ou un disjoncteur dont le geste est visible sur l'accueil de FC
        /// </summary>
        private void InitCompteursDisjoncteursIfNeeded()
        {
            // A fresh template is built on each call, used only to supply default values for
            // gestures the model does not have yet.
            var templateFicheComptage = FicheComptageService.BuildFicheComptageFromTemplate(IdAffaire, TypeUtilisation);
            var compteursTemplated = templateFicheComptage.Compteurs;
            var disjoncteurTemplated = templateFicheComptage.Disjoncteurs;
            var typeIntervention = InformationsGenerales.TypeIntervention;

            // All returns true for an empty list, so a sheet with no meters enters this branch
            // too. The template's first meter removal is copied, or a blank one is made for
            // IdComptage when the template has none. AddGesteIfHasTache receives the model list,
            // the candidate and TypeTachesFlag.
            if (FicheComptage.Compteurs.All(a => a.TypeGeste != TypeGeste.Depose))
            {
                var cmp = new Compteur(compteursTemplated.FirstOrDefault(a => a.TypeGeste == TypeGeste.Depose)
                                        ?? new Compteur(IdComptage, TypeGeste.Depose),
                                        typeIntervention, 
                                        IdComptage);
                CompteurDeposesViewModel.AddGesteIfHasTache(FicheComptage.Compteurs, cmp, TypeTachesFlag);
            }

            // Same rule for meter installation: only reached when the model holds no Pose meter.
            if (FicheComptage.Compteurs.All(a => a.TypeGeste != TypeGeste.Pose))
            {
                var cmp = new Compteur(compteursTemplated.FirstOrDefault(a => a.TypeGeste == TypeGeste.Pose)
                                       ?? new Compteur(IdComptage, TypeGeste.Pose),
                                       typeIntervention, 
                                       IdComptage);
                CompteurPosesViewModel.AddGesteIfHasTache(FicheComptage.Compteurs, cmp, TypeTachesFlag);
            }

            // Breakers follow the same pattern, but without the intervention type that meters
            // receive.
            if (FicheComptage.Disjoncteurs.All(a => a.TypeGeste != TypeGeste.Depose))
            {
                var disjoncteur = new Disjoncteur(disjoncteurTemplated.FirstOrDefault(a => a.TypeGeste == TypeGeste.Depose)
                                                  ?? new Disjoncteur(IdComptage, TypeGeste.Depose),
                                                  IdComptage);

                DisjoncteurDeposesViewModel.AddGesteIfHasTache(FicheComptage.Disjoncteurs, disjoncteur, TypeTachesFlag);
            }

            // Same rule for breaker installation: only reached when the model holds no Pose
            // breaker.
            if (FicheComptage.Disjoncteurs.All(a => a.TypeGeste != TypeGeste.Pose))
            {
                var disjoncteur = new Disjoncteur(disjoncteurTemplated.FirstOrDefault(a => a.TypeGeste == TypeGeste.Pose)
                                                  ?? new Disjoncteur(IdComptage, TypeGeste.Pose),
                                                  IdComptage);
                DisjoncteurPosesViewModel.AddGesteIfHasTache(FicheComptage.Disjoncteurs, disjoncteur, TypeTachesFlag);
            }
        }

        #endregion

        #region Task Flags utils

        private void AddFlagIfAnyItem<T>(
            ref int typeTacheFlagInt,
            ICollection<T> list,
            TypeTachesAEffectuer typeTachesAEffectuer)
        {
            // A null collection counts as empty, so its flag is not added.
            if (list != null && list.Any())
                AddFlag(ref typeTacheFlagInt, typeTachesAEffectuer);
        }

        private void AddFlag(ref int typeTacheFlagInt, TypeTachesAEffectuer typeTachesAEffectuer)
        {
            // The running integer is passed by reference to AddColumn and the result is stored in
            // TypeTachesFlag on every call, so one notification can be raised per bit added.
            TypeTachesFlag = (TypeTachesAEffectuer) FlagExtensions.AddColumn(ref typeTacheFlagInt, (int) typeTachesAEffectuer);
        }

        #endregion

        #region Init Fiche Comptage 

        /// <summary>
        ///  Initialisation du model FicheComptage depuis la base locale rattachée à l'id ou depuis un template
        /// </summary>
        /// <returns>Fiche comptage de l'id donné</returns>
        private async Task<belvaRix.Contracts.Model.FicheComptage.FicheComptage> InitFicheComptage()
        {
            // fromTemplate tells the wrapped model that it was not loaded from storage; Save later
            // rewraps service responses with false.
            var fromTemplate = IdComptage == 0;
            // The cast gives both branches the common IFicheComptage type. The stored sheet is
            // loaded asynchronously with the shared token, while the template is built
            // synchronously.
            var ficheComptage = IdComptage != 0
                ? (IFicheComptage) await FicheComptageService.OneAsync(IdComptage, _cancellationTokenSource.Token)
                : FicheComptageService.BuildFicheComptageFromTemplate(IdAffaire, TypeUtilisation);

            return new belvaRix.Contracts.Model.FicheComptage.FicheComptage(ficheComptage, fromTemplate);
        }

        /// <summary>
        /// Initialise tous les éléments dépendants du model FicheComptage
        /// </summary>
        private void InitFicheComptageViewModelElements()
        {
            // prevent nullref with mocked services
            if ((object) FicheComptage == null)
            {
                // The (object) cast makes the check a plain reference comparison that no
                // overloaded == operator on the model can change.
                return;
            }

            // Copied before the general information, whose view model also receives the model's
            // BpNatureBranchement.
            BpNatureBranchement = FicheComptage.BpNatureBranchement;

            // Infos générales
            InformationsGenerales = FicheComptage.InformationsGenerales != null
                                     ? new InformationsGeneralesViewModel(FicheComptage.InformationsGenerales,
                                                                          FicheComptage.BpNatureBranchement)
                                     : new InformationsGeneralesViewModel(IdComptage);

            // Compteurs
            CompteurPosesViewModel.Init(FicheComptage.Compteurs,
                                        compteur => new CompteurPoseViewModel(compteur,
                                                                              InformationsGenerales.TypeOperation,
                                                                              InformationsGenerales.TypeIntervention));
            // Both meter wrappers get the full model list. The factories read
            // InformationsGenerales when they run, which is why it is assigned above.
            CompteurDeposesViewModel.Init(FicheComptage.Compteurs,
                                          compteur => new CompteurDeposeViewModel(compteur,
                                                                                  InformationsGenerales.TypeOperation,
                                                                                  InformationsGenerales
                                                                                      .TypeIntervention));

            //Disjoncteurs
            DisjoncteurPosesViewModel.Init(FicheComptage.Disjoncteurs,
                                           disjoncteur =>
                                               new DisjoncteurPoseViewModel(disjoncteur,
                                                                            ConstructeurDisjoncteurList));
            // Breaker view models share the ConstructeurDisjoncteurList built in the constructor.
            DisjoncteurDeposesViewModel.Init(FicheComptage.Disjoncteurs,
                                             disjoncteur =>
                                                 new DisjoncteurDeposeViewModel(disjoncteur,
                                                                                ConstructeurDisjoncteurList));

            // Consuels
            InitConsuels();

            // Organe de coupure
            OrganeCoupure = FicheComptage.OrganeCoupure != null
                             ? new OrganeCoupureViewModel(FicheComptage.OrganeCoupure,
                                                          InformationsGenerales.TypeIntervention,
                                                          InformationsGenerales.TypeOperation)
                             : new OrganeCoupureViewModel(IdComptage);
        }

        /// <summary>
        /// Initialise les ViewModel des éléments du FC venant de l'API
        /// </summary>
        public void InitConsuels()
        {
            // A null or empty model list gives an empty view model list, so Consuels is not null
            // afterwards and ValidateConsuel finds no item. A new list is built on each call, so
            // the setter always notifies.
            var consuels = FicheComptage.Consuels;
            var consuelList = new List<IConsuelViewModel>();

            if (consuels != null && consuels.Any())
            {
                foreach (var consuel in consuels)
                {
                    consuelList.Add(new ConsuelViewModel(consuel));
                }
            }

            Consuels = consuelList;
        }

        #endregion

        #region Save model

        /// <summary>
        /// Sauvegarde la fiche comptage
        /// </summary>
        /// <param name="saveType">Type de sauvegarde</param>
        /// <returns>La fiche comptage avec les modifications de l'API</returns>
        public async Task<FicheComptageResponse> Save(TypeSaveFichesComptages saveType)
        {
            // Returns null both when no model is loaded and when the service call throws, so
            // callers cannot tell the two apart from the result.
            if (FicheComptage == null)
                return null;

            try
            {
                // Set before the await so the page can show the pending send; the finally block
                // clears it on every path that follows.
                IsSending = true;
                var ficheComptageResponse = await FicheComptageService.SaveAsync(FicheComptage, saveType, _cancellationTokenSource.Token);

                var messages = ficheComptageResponse.Messages;

                // When the service returns a sheet, it replaces the current model, wrapped as not
                // from template, and its Id becomes IdComptage, so a new sheet keeps its stored id
                // for later saves. Without a returned sheet, the old model is kept and returned
                // with the messages.
                if (ficheComptageResponse.FicheComptage != null)
                {
                    FicheComptage = new belvaRix.Contracts.Model.FicheComptage.FicheComptage(ficheComptageResponse.FicheComptage, false);
                    IdComptage = ficheComptageResponse.FicheComptage.Id;
                }

                return new FicheComptageResponse(FicheComptage, messages);
            }
            catch (Exception e)
            {
                // Any failure, including a null response or a cancelled token, is logged with a
                // dictionary built from the current model and turned into a null result.
                Crashes.TrackError(e, FicheComptageService.GenerateLogDictionaryFromFc(FicheComptage));
                return null;
            }
            finally
            {
                IsSending = false;
            }
        }

        public void UpdateInfosGeFromVm()
        {
            if (FicheComptage == null)
                return;

            // Replaces the model's general information with a new object built from the view model
            // and the current IdComptage.
            FicheComptage.InformationsGenerales = new InformationsGenerales(InformationsGenerales, IdComptage);
        }

        public void UpdateConsuelsFromVm()
        {
            if (FicheComptage == null)
                return;

            // The model keeps its list instance when it has one. Clearing and refilling rebuilds
            // the content from the view models, each cast to ConsuelViewModel, which throws
            // InvalidCastException for any other implementation.
            var ficheComptageConsuels = FicheComptage.Consuels ?? new List<Consuel>();
            FicheComptage.Consuels = ficheComptageConsuels;
            ficheComptageConsuels.Clear();
            ficheComptageConsuels.AddRange(Consuels.Select(consuel => new Consuel(((ConsuelViewModel) consuel).Consuel, IdComptage)));
        }

        public void UpdateOrganeCoupureFromVm()
        {
            if (FicheComptage == null)
                return;

            // The cast needs the concrete OrganeCoupureViewModel created during initialization;
            // the model's previous object is replaced, not edited.
            FicheComptage.OrganeCoupure = new OrganeCoupure(((OrganeCoupureViewModel) OrganeCoupure).OrganeCoupure, IdComptage);
        }

        public void UpdateCompteursDisjoncteursFromVm()
        {
            UpdateCompteursFromVm();
            UpdateDisjoncteursFromVm();
        }

        public void UpdateCompteursFromVm()
        {
            // There is no null check on FicheComptage here, so Initialize must have completed
            // first.
            var typeIntervention = InformationsGenerales.TypeIntervention;

            // Each view model item becomes a new Compteur with the current intervention type and
            // id. It is handed, with TaskList and TypeTachesFlag, to AddGesteIfSelectedOrReset,
            // which uses them to decide how the model's meter list is updated.
            foreach (var pose in CompteurPosesViewModel.Collection)
            {
                CompteurPosesViewModel.AddGesteIfSelectedOrReset(TaskList,
                        FicheComptage.Compteurs,
                        new Compteur(pose.CompteurPose, typeIntervention, IdComptage),
                        TypeTachesFlag);
            }

            foreach (var depose in CompteurDeposesViewModel.Collection)
            {
                CompteurDeposesViewModel.AddGesteIfSelectedOrReset(TaskList,
                        FicheComptage.Compteurs,
                        new Compteur(depose.CompteurDepose, typeIntervention, IdComptage),
                        TypeTachesFlag);
            }
        }

        public void UpdateDisjoncteursFromVm()
        {
            // Same pattern for breakers, which take no intervention type.
            foreach (var pose in DisjoncteurPosesViewModel.Collection)
            {
                DisjoncteurPosesViewModel.AddGesteIfSelectedOrReset(TaskList,
                        FicheComptage.Disjoncteurs,
                        new Disjoncteur(pose.DisjoncteurPose, IdComptage),
                        TypeTachesFlag);
            }

            foreach (var depose in DisjoncteurDeposesViewModel.Collection)
            {
                DisjoncteurDeposesViewModel.AddGesteIfSelectedOrReset(TaskList,
                    FicheComptage.Disjoncteurs,
                    new Disjoncteur(depose.DisjoncteurDepose, IdComptage),
                    TypeTachesFlag);
            }
        }

        public async Task<bool> UpdateAndSave(bool fullSave)
        {
            // prevent changes of fc with invalid status (terminated)
            if (Statut != TypeStatutFicheComptage.Created && Statut != TypeStatutFicheComptage.InProgress)
            {
                // Only Created and InProgress sheets may be saved. Any other status shows a danger
                // message and returns false without touching the model.
                MessageBox.SetMessage(MessageType.Danger, 
                    "Le statut de cette fiche comptage ne permet pas de l'enregistrer.", false);
                return false;
            }

            // The local database flag is always set, and a full save adds the API flag; for
            // example, fullSave true gives SaveDatabase | SaveApi.
            var saveType = TypeSaveFichesComptages.SaveDatabase;
            if (fullSave)
                saveType |= TypeSaveFichesComptages.SaveApi;

            // A sheet never stored (Id zero), or one saved as a draft, is put back to Created. An
            // InProgress sheet saved as a draft therefore returns to Created before the status is
            // copied into the model.
            if (FicheComptage.Id == 0 || !fullSave)
                Statut = TypeStatutFicheComptage.Created;

            // Must run before UpdateJ7AndSaveType, which reads the model status just written here.
            UpdateModelFromViewModel();
            saveType = UpdateJ7AndSaveType(fullSave, saveType);

            var response = await Save(saveType);

            // A null response, or one without a sheet, shows the danger message. Otherwise a Valid
            // sync status on the refreshed model returns true. Any other status keeps the local
            // save but shows a warning with the first service message appended.
            if (response?.FicheComptage != null)
            {
                var isLocalSave = ((int) saveType & (int) TypeSaveFichesComptages.SaveDatabase) == 0;
                if (isLocalSave || FicheComptage.SyncStatus == SyncStatus.Valid)
                    return true;

                MessageBox.SetMessage(MessageType.Warning,
                    SetReturnMsg(response,
                    $"Sauvegarde {(fullSave ? "complète" : "brouillon")} impossible en ligne, sauvegarde locale effectuée. "),
                    false);
            }
            else
            {
                MessageBox.SetMessage(MessageType.Danger, "Impossible de sauvegarder la fiche comptage, contactez votre administrateur.", false);
            }

            return false;
        }

        private TypeSaveFichesComptages UpdateJ7AndSaveType(bool fullSave, TypeSaveFichesComptages saveType)
        {
            // && binds tighter than ||, so UpdateJ7 is added when HasDoneLr is true, or on a full
            // save when the model already has a J7Lr date. For example, a draft save with
            // HasDoneLr null and J7Lr set adds nothing.
            if ((HasDoneLr ?? false)
                || fullSave && FicheComptage.J7Lr != null)
                saveType |= TypeSaveFichesComptages.UpdateJ7;

            // ReSharper disable once InvertIf
            if (fullSave && FicheComptage.TypeStatutEnum == (int) TypeStatutFicheComptage.Created)
                SetJ7Dates(HasDoneLr == true);

            // J7 dates are filled only on a full save of a model still in Created status, after
            // the flag test above. A J7Lr written there does not itself add UpdateJ7, but when
            // HasDoneLr is true the flag is already set.
            return saveType;
        }

        public void UpdateModelFromViewModel()
        {
            // Scalar state is written first, then each block from its view models. The general
            // information and cut-off organ are replaced, and consuels are refilled in place.
            FicheComptage.BpNatureBranchement = BpNatureBranchement;
            FicheComptage.TypeStatutEnum = (int) Statut;

            UpdateCompteursDisjoncteursFromVm();
            UpdateInfosGeFromVm();
            UpdateConsuelsFromVm();
            UpdateOrganeCoupureFromVm();
        }

        #endregion

        #endregion

        #region validation methods

        /// <summary>
        /// Permet de mettre à jour l'état de la tâche
        /// </summary>
        /// <param name="taskType">une des TypeTacheEnum</param>
        /// <returns></returns>
        public bool ValidateAndUpdateTaskState(TypeTachesAEffectuer taskType)
        {
            // The validation result is stored on the matching task entry as IsValidForDisplay and
            // returned. A task type absent from TaskList is still validated but updates nothing.
            var isModified = IsValidTypeTacheContent(taskType);

            var taskVm = TaskList.FirstOrDefault(a => a.TypeTache == taskType);

            if (taskVm != null)
            {
                taskVm.IsValidForDisplay = isModified;
            }

            return isModified;

        }

        /// <summary>
        /// Valide le contenu de DisjoncteurPoseViewModel
        /// </summary>
        /// <returns>Vrai si pas d'erreurs, sinon faux</returns>
        private bool ValidateDisjoncteurPose()
        {
            // Only the first item of the collection is validated, and an empty collection counts
            // as invalid. The check runs through FicheComptageValidationHelper.Validate, with a
            // lambda that calls the validation service on this view model and that item.
            var viewModel = DisjoncteurPosesViewModel.Collection.FirstOrDefault();
            if (viewModel == null)
                return false;

            return FicheComptageValidationHelper.Validate(
                    this,
                    vm => vm.FicheComptageValidationService.IsValidDisjoncteurPose(vm, viewModel));
        }

        /// <summary>
        /// Valide le contenu de DisjoncteurDeposeViewModel
        /// </summary>
        /// <returns>Vrai si pas d'erreurs, sinon faux</returns>
        private bool ValidateDisjoncteurDepose()
        {
            // Same first-item rule, for breaker removal.
            var viewModel = DisjoncteurDeposesViewModel.Collection.FirstOrDefault();
            if (viewModel == null)
                return false;

            return FicheComptageValidationHelper.Validate(
                    this,
                    vm => vm.FicheComptageValidationService.IsValidDisjoncteurDepose(vm, viewModel));
        }

        /// <summary>
        /// Valide le contenu de CompteurPoseViewModel
        /// </summary>
        /// <returns>Vrai si pas d'erreurs, sinon faux</returns>
        private bool ValidateCompteurPose()
        {
            // Same first-item rule, for meter installation.
            var viewModel = CompteurPosesViewModel.Collection.FirstOrDefault();
            if (viewModel == null)
                return false;

            return FicheComptageValidationHelper.Validate(
                    this,
                    vm => vm.FicheComptageValidationService.IsValidCompteurPose(vm, viewModel));
        }

        /// <summary>
        /// Valide le contenu de CompteurDeposeViewModel
        /// </summary>
        /// <returns>Vrai si pas d'erreurs, sinon faux</returns>
        private bool ValidateCompteurDepose()
        {
            // Same first-item rule, for meter removal.
            var viewModel = CompteurDeposesViewModel.Collection.FirstOrDefault();
            if (viewModel == null)
                return false;

            return FicheComptageValidationHelper.Validate(
                    this,
                    vm => vm.FicheComptageValidationService.IsValidCompteurDepose(vm, viewModel));
        }

        /// <summary>
        /// Valide le contenu d'OrganeCoupureViewModel
        /// </summary>
        /// <returns>Vrai si pas d'erreurs, sinon faux</returns>
        private bool ValidateOrganeCoupure()
        {
            // Here the lambda reads the block from the view model it receives, rather than from a
            // captured item.
            if (OrganeCoupure == null)
                return false;

            return FicheComptageValidationHelper.Validate(
                this,
                vm => vm.FicheComptageValidationService.IsValidOrganeCoupure(vm, vm.OrganeCoupure));
        }

        /// <summary>
        /// Valide le contenu de ConsuelViewModel
        /// </summary>
        /// <returns>Vrai si pas d'erreurs, sinon faux</returns>
        private bool ValidateConsuel()
        {
            // Consuels is not null after InitConsuels, and an empty list counts as invalid.
            var viewModel = Consuels.FirstOrDefault();
            if (viewModel == null)
                return false;

            return FicheComptageValidationHelper.Validate(
                this,
                vm => vm.FicheComptageValidationService.IsValidConsuel(vm, viewModel));
        }

        /// <summary>
        /// Vérifie que la taâche est valide en vue de son affichage avec la coche verte
        /// </summary>
        /// <param name="typeTache">Une des TypeTacheEnum</param>
        /// <returns>Vrai si valide sinon faux</returns>
        public bool IsValidTypeTacheContent(TypeTachesAEffectuer typeTache)
        {
            // Only the six single task values are handled. Any other value, including a
            // combination of bits, throws ArgumentOutOfRangeException.
            switch (typeTache)
            {
                case TypeTachesAEffectuer.PoseDisjoncteur:
                    return ValidateDisjoncteurPose();

                case TypeTachesAEffectuer.PoseCompteur:
                    return ValidateCompteurPose();

                case TypeTachesAEffectuer.DeposeDisjoncteur:
                    return ValidateDisjoncteurDepose();

                case TypeTachesAEffectuer.DeposeCompteur:
                    return ValidateCompteurDepose();

                case TypeTachesAEffectuer.OrganeCoupure:
                    return ValidateOrganeCoupure();

                case TypeTachesAEffectuer.Consuel:
                    return ValidateConsuel();

                default:
                    throw new ArgumentOutOfRangeException(nameof(typeTache), typeTache, null);
            }
        }

        /// <summary>
        /// Vrai si un élément du bloc est modifé
        /// </summary>
        /// <param name="typeTache">Une des TypeTacheEnum</param>
        /// <returns>Vrai si l'élément à été modifié sinon faux</returns>
        public bool BlockIsModified(TypeTachesAEffectuer typeTache)
        {
            // Reads the model, not the view models: the first item of the matching gesture
            // decides, and a null list or a missing item counts as unmodified. Unknown values
            // return false instead of throwing.
            switch (typeTache)
            {
                case TypeTachesAEffectuer.PoseDisjoncteur:
                    return FicheComptage.Disjoncteurs?.FirstOrDefault(a => a.TypeGeste == TypeGeste.Pose)?.IsModified ?? false;

                case TypeTachesAEffectuer.PoseCompteur:
                    return FicheComptage.Compteurs?.FirstOrDefault(a => a.TypeGeste == TypeGeste.Pose)?.IsModified ?? false;

                case TypeTachesAEffectuer.DeposeDisjoncteur:
                    return FicheComptage.Disjoncteurs?.FirstOrDefault(a => a.TypeGeste == TypeGeste.Depose)?.IsModified ?? false;

                case TypeTachesAEffectuer.DeposeCompteur:
                    return FicheComptage.Compteurs?.FirstOrDefault(a => a.TypeGeste == TypeGeste.Depose)?.IsModified ?? false;

                case TypeTachesAEffectuer.OrganeCoupure:
                    return FicheComptage.OrganeCoupure?.IsModified ?? false;

                case TypeTachesAEffectuer.Consuel:
                    return FicheComptage.Consuels?.FirstOrDefault()?.IsModified ?? false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Evalue la validité d'une FC en fonction de l'état des blocs et de leur validité
        /// </summary>
        /// <returns>Vrai si valide sinon faux</returns>
        public bool EvaluateFullValidity()
        {
            // get tasks selected
            return TaskList.Where(a => a.IsSelected)
                            .All(task => BlockIsModified(task.TypeTache) && (!task.IsSelected || IsValidTypeTacheContent(task.TypeTache)));
        }

        #endregion

        #region buttons

        public bool EvaluateCanBeSaved()
        {
            // Saving is offered only while the sheet cannot yet be terminated and its status is
            // Created or InProgress. For example, a Created sheet with CanBeTerminated true
            // returns false.
            return !CanBeTerminated
                    && (Statut == TypeStatutFicheComptage.Created
                        || Statut == TypeStatutFicheComptage.InProgress);
        }

        public bool EvaluateCanBeTerminated()
        {
            // EvaluateFullValidity requires each selected task to be modified in the model and to
            // pass validation, and only modified blocks are validated. With no selected task, All
            // returns true, so a Created sheet with nothing selected can be terminated.
            return EvaluateFullValidity() && Statut == TypeStatutFicheComptage.Created;
        }

        #endregion

        #region privates

        private static string SetReturnMsg(FicheComptageResponse response, string baseMsg)
        {
            // The first service message, when present and non-empty, is appended on a new line; a
            // null message list leaves the base text as it is.
            var errorMsg = response.Messages?.FirstOrDefault();

            if (string.IsNullOrEmpty(errorMsg))
                return baseMsg;

            return baseMsg + Environment.NewLine + errorMsg;
        }

        /// <summary>
        /// Set écart jour J7CR / J7Di (final)
        /// IMPORTANT SET BEFORE SENDING !
        /// </summary>
        private void SetJ7Dates(bool hasDoneLr)
        {
            // DateTime.Now gives local time. One value serves both dates, so they match when both
            // are set in the same call.
            var now = DateTime.Now;
            var typeTechniqueBranchement = InformationsGenerales.TechniqueBranchement;
            // tâches : Dépose et/ou pose disjoncteur ou compteur, PAC, Consuel
            FicheComptage.J7Di = FicheComptage.J7Di ?? now;

            // J7Di keeps an existing value and otherwise takes now. J7Lr is set the same way, but
            // only when the user reported it and the helper accepts the connection technique.
            if (hasDoneLr && belvaRix.Contracts.Helpers.FicheComptageHelper.CanUpdateJ7Lr(typeTechniqueBranchement))
            {
                FicheComptage.J7Lr = FicheComptage.J7Lr ?? now;
            }
        }

        #endregion
    }
}
