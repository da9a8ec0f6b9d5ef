using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Interfaces.FicheComptage.ViewModels;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Fitted meter form (FicheComptagePoseCompteur), twelve steps: technology, generation,
    /// identifier (serial number for a CEM), subscribed power and off-peak hours, wires, meter
    /// type, year, grid or tariff option with the readings, calibre (wheels for a CEM), place and
    /// access, remote reading, then power-on and test. Values are written through to a copy of the
    /// meter given, which the page puts back on the fiche.
    /// </summary>
    public class CompteurPoseViewModel : FcPageViewModelBase, IFicheComptageCompteurPoseVm
    {
        private readonly TypeOperation _typeOperation;
        private readonly TypeIntervention? _typeIntervention;
        private ICompteur _compteurPose;
        private IIndexViewModel _index;
        private List<PickerItem<int>> _typeCompteurList;
        private List<PickerItem<TypeCalibreCompteur>> _calibreList;
        private PickerItem<TypeTechnologieCompteur> _selectedTechnologie;
        private PickerItem<TypeGenerationCompteur> _selectedGeneration;
        private PickerItem<TypePuissanceSoutirageEnum> _selectedNombreFilsTension;
        private PickerItem<int> _selectedTypeCompteur;
        private PickerItem<TypeOptionTarifaireEnum> _selectedOptionTarifaire;
        private PickerItem<TypeGrilleDistributeurEnum> _selectedGrilleDistributeur;
        private PickerItem<TypeCalibreCompteur> _selectedCalibre;
        private PickerItem<TypeNombreRoues> _selectedNombreDeRoues;
        private PickerItem<TypeEmplacementEquipement> _selectedSituationPhysique;

        public event EventHandler<string> ScanAlert;

        public CompteurPoseViewModel() : this(null, TypeOperation.None, null)
        {
        }

        public CompteurPoseViewModel(ICompteur other, TypeOperation typeOperation, TypeIntervention? typeIntervention)
        {
            LastStep = FormStep.Etape12;
            _typeOperation = typeOperation;
            _typeIntervention = typeIntervention;
            _compteurPose = other != null ? new Compteur(other, typeIntervention) : new Compteur(belvaRix.Contracts.Enum.TypeGeste.Pose);

            var index = other?.Index;
            Index = index != null ? new IndexViewModel(index, IndexDescriptionKey) : new IndexViewModel(_compteurPose.Id, IndexDescriptionKey);

            TechnologieList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeTechnologieCompteur>();
            GenerationList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeGenerationCompteur>();
            NombreFilsTensionList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypePuissanceSoutirageEnum>();
            // Tariff options follow the operation and distributor grids the intervention.
            OptionTarifaireList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeOptionTarifaireEnum>(_typeOperation.ToString());
            GrilleDistributeurList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeGrilleDistributeurEnum>(_typeIntervention.ToString());
            NombreDeRouesList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeNombreRoues>();
            SituationPhysiqueList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeEmplacementEquipement>(TypeEmplacementEquipementExt.Compteur);
            SetCalibreList();
        }

        public CompteurPoseViewModel(ICompteur other, IEnumerable<Table_TypeCompteur> allTypeCompteurList, TypeOperation typeOperation, TypeIntervention? typeIntervention)
            : this(other, typeOperation, typeIntervention)
        {
            AllTypesCompteurs = allTypeCompteurList;
            SetTypeCompteurList(false);
        }

        public ICompteur CompteurPose
        {
            get => _compteurPose;
            set
            {
                if (Equals(_compteurPose, value)) return;
                _compteurPose = value;
                OnPropertyChanged(string.Empty);
            }
        }

        public IEnumerable<Table_TypeCompteur> AllTypesCompteurs { get; }

        public bool HasTechnologie => Technologie != TypeTechnologieCompteur.Aucune;

        public bool IsLinky => Technologie == TypeTechnologieCompteur.Linky;

        public bool IsCEM => Technologie == TypeTechnologieCompteur.CEM;

        public bool HasGrilleOrOption => FicheComptageHelper.SetHasGrilleOrOption(IsLinky, GrilleDistributeur, OptionTarifaire);

        private string IndexDescriptionKey => IsLinky ? GrilleDistributeur.ToString() : OptionTarifaire.ToString();

        #region Technologie, génération, identification

        public List<PickerItem<TypeTechnologieCompteur>> TechnologieList { get; }

        public TypeTechnologieCompteur Technologie
        {
            get => CompteurPose.Technologie;
            set
            {
                if (CompteurPose.Technologie == value) return;
                CompteurPose.Technologie = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasTechnologie));
                OnPropertyChanged(nameof(IsLinky));
                OnPropertyChanged(nameof(IsCEM));
                OnPropertyChanged(nameof(HasGrilleOrOption));
            }
        }

        public PickerItem<TypeTechnologieCompteur> SelectedTechnologie
        {
            get => _selectedTechnologie ?? (_selectedTechnologie = TechnologieList.FirstOrDefault(a => a.Key == Technologie));
            set
            {
                if (Equals(_selectedTechnologie, value)) return;
                _selectedTechnologie = value;
                if (value != null) Technologie = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeGenerationCompteur>> GenerationList { get; }

        public TypeGenerationCompteur Generation
        {
            get => CompteurPose.Generation;
            set
            {
                if (CompteurPose.Generation == value) return;
                CompteurPose.Generation = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeGenerationCompteur> SelectedGeneration
        {
            get => _selectedGeneration ?? (_selectedGeneration = GenerationList.FirstOrDefault(a => a.Key == Generation));
            set
            {
                if (Equals(_selectedGeneration, value)) return;
                _selectedGeneration = value;
                if (value != null) Generation = value.Key;
                OnPropertyChanged();
            }
        }

        public string Matricule
        {
            get => CompteurPose.Matricule;
            set
            {
                if (string.Equals(CompteurPose.Matricule, value)) return;
                CompteurPose.Matricule = value;
                OnPropertyChanged();
            }
        }

        public string Identifiant
        {
            get => CompteurPose.Identifiant;
            set
            {
                if (string.Equals(CompteurPose.Identifiant, value)) return;
                CompteurPose.Identifiant = value;
                OnPropertyChanged();
            }
        }

        public string IdentifiantCle
        {
            get => CompteurPose.IdentifiantCle;
            set
            {
                if (string.Equals(CompteurPose.IdentifiantCle, value)) return;
                CompteurPose.IdentifiantCle = value;
                OnPropertyChanged();
            }
        }

        public string ConstructeurNom
        {
            get => CompteurPose.ConstructeurNom;
            set
            {
                if (string.Equals(CompteurPose.ConstructeurNom, value)) return;
                CompteurPose.ConstructeurNom = value;
                OnPropertyChanged();
            }
        }

        public void ApplyScanResult(string scanned)
        {
            // A rejected scan raises ScanAlert and leaves the fields as they are.
            var idf = FicheComptageHelper.HandleScanResult(scanned, ScanAlert, null);
            if (idf == null)
                return;

            Identifiant = idf.Item1;
            IdentifiantCle = idf.Item2;
        }

        #endregion

        #region Puissance, fils, type de compteur, année

        public short? PuissanceSouscrite
        {
            get => CompteurPose.PuissanceSouscrite;
            set
            {
                if (CompteurPose.PuissanceSouscrite == value) return;
                CompteurPose.PuissanceSouscrite = value;
                OnPropertyChanged();
            }
        }

        public string HoraireHeuresCreuses
        {
            get => CompteurPose.HoraireHeuresCreuses;
            set
            {
                if (string.Equals(CompteurPose.HoraireHeuresCreuses, value)) return;
                CompteurPose.HoraireHeuresCreuses = value;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypePuissanceSoutirageEnum>> NombreFilsTensionList { get; }

        public TypePuissanceSoutirageEnum NombreFilsTension
        {
            get => CompteurPose.NombreFilsTension;
            set
            {
                if (CompteurPose.NombreFilsTension == value) return;
                CompteurPose.NombreFilsTension = value;
                OnPropertyChanged();
                // The calibres offered depend on the number of wires.
                SetCalibreList();
            }
        }

        public PickerItem<TypePuissanceSoutirageEnum> SelectedNombreFilsTension
        {
            get => _selectedNombreFilsTension ?? (_selectedNombreFilsTension = NombreFilsTensionList.FirstOrDefault(a => a.Key == NombreFilsTension));
            set
            {
                if (Equals(_selectedNombreFilsTension, value)) return;
                _selectedNombreFilsTension = value;
                if (value != null) NombreFilsTension = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<int>> TypeCompteurList
        {
            get => _typeCompteurList;
            set
            {
                if (Equals(_typeCompteurList, value)) return;
                _typeCompteurList = value;
                _selectedTypeCompteur = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedTypeCompteur));
            }
        }

        /// <summary>
        /// Meter types of the chosen technology and wires; except for a CEM, only those of the
        /// maker whose code starts the identifier. Call again when one of them changes.
        /// </summary>
        public void SetTypeCompteurList(bool addEmpty)
        {
            if (AllTypesCompteurs == null)
                return;

            string idpPrefix = null;
            if (!IsCEM)
            {
                var identifiant = CompteurPose.Identifiant;
                idpPrefix = identifiant?.Length >= 2 ? identifiant.Substring(0, 2) : null;
            }

            TypeCompteurList = FicheComptageHelper.GetListTypeCompteur(idpPrefix, Technologie, NombreFilsTension, AllTypesCompteurs, addEmpty).ToList();
        }

        public int? TypeCompteurId
        {
            get => CompteurPose.TypeCompteurId;
            set
            {
                if (Nullable.Equals(CompteurPose.TypeCompteurId, value)) return;
                CompteurPose.TypeCompteurId = value;
                OnPropertyChanged();
            }
        }

        public string TypeCompteurLibelle
        {
            get => CompteurPose.TypeCompteurLibelle;
            set
            {
                if (string.Equals(CompteurPose.TypeCompteurLibelle, value)) return;
                CompteurPose.TypeCompteurLibelle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The "--" entry (key 0) clears the meter type.
        /// </summary>
        public PickerItem<int> SelectedTypeCompteur
        {
            get => _selectedTypeCompteur ?? (_selectedTypeCompteur = TypeCompteurList?.FirstOrDefault(a => a.Key == TypeCompteurId));
            set
            {
                if (Equals(_selectedTypeCompteur, value)) return;
                _selectedTypeCompteur = value;
                if (value != null)
                {
                    TypeCompteurId = value.Key == 0 ? (int?) null : value.Key;
                    TypeCompteurLibelle = value.Key == 0 ? null : value.DisplayValue;
                }
                OnPropertyChanged();
            }
        }

        public string AnneeConstruction
        {
            get => CompteurPose.AnneeConstruction;
            set
            {
                if (string.Equals(CompteurPose.AnneeConstruction, value)) return;
                CompteurPose.AnneeConstruction = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Grille ou option tarifaire, index

        public List<PickerItem<TypeOptionTarifaireEnum>> OptionTarifaireList { get; }

        public TypeOptionTarifaireEnum OptionTarifaire
        {
            get => CompteurPose.OptionTarifaire;
            set
            {
                if (CompteurPose.OptionTarifaire == value) return;
                CompteurPose.OptionTarifaire = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasGrilleOrOption));
            }
        }

        public PickerItem<TypeOptionTarifaireEnum> SelectedOptionTarifaire
        {
            get => _selectedOptionTarifaire ?? (_selectedOptionTarifaire = OptionTarifaireList.FirstOrDefault(a => a.Key == OptionTarifaire));
            set
            {
                if (Equals(_selectedOptionTarifaire, value)) return;
                _selectedOptionTarifaire = value;
                if (value != null) OptionTarifaire = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeGrilleDistributeurEnum>> GrilleDistributeurList { get; }

        public TypeGrilleDistributeurEnum GrilleDistributeur
        {
            get => CompteurPose.GrilleDistributeur;
            set
            {
                if (CompteurPose.GrilleDistributeur == value) return;
                CompteurPose.GrilleDistributeur = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasGrilleOrOption));
            }
        }

        public PickerItem<TypeGrilleDistributeurEnum> SelectedGrilleDistributeur
        {
            get => _selectedGrilleDistributeur ?? (_selectedGrilleDistributeur = GrilleDistributeurList.FirstOrDefault(a => a.Key == GrilleDistributeur));
            set
            {
                if (Equals(_selectedGrilleDistributeur, value)) return;
                _selectedGrilleDistributeur = value;
                if (value != null) GrilleDistributeur = value.Key;
                OnPropertyChanged();
            }
        }

        public IIndexViewModel Index
        {
            get => _index;
            set
            {
                if (Equals(_index, value)) return;
                _index = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// After a technology change, a Linky meter with no grid gets BaseHp unless the
        /// intervention is a meter installation; any other technology resets the tariff option.
        /// The readings are then relabelled.
        /// </summary>
        public void SetDefaultOptionOrGrilleFromTechnoChange()
        {
            if (IsLinky)
            {
                if (GrilleDistributeur == TypeGrilleDistributeurEnum.Aucune)
                {
                    var grille = _typeIntervention == TypeIntervention.ModificationDeBranchement ? TypeGrilleDistributeurEnum.Aucune : TypeGrilleDistributeurEnum.BaseHp;
                    SelectedGrilleDistributeur = DescriptionConditionalHelper.GetPickerItemFromEnum(grille, _typeIntervention.ToString());
                }
            }
            else
            {
                SelectedOptionTarifaire = DescriptionConditionalHelper.GetPickerItemFromEnum(TypeOptionTarifaireEnum.Aucune, _typeOperation.ToString());
            }

            SetIndexFromGrilleOrOption();
        }

        public void SetIndexFromGrilleOrOption()
        {
            ((IndexViewModel) Index).DescriptionKey = IndexDescriptionKey;
        }

        #endregion

        #region Calibre, roues, situation, télé-relève, mise en service

        public List<PickerItem<TypeCalibreCompteur>> CalibreList
        {
            get => _calibreList;
            private set
            {
                if (Equals(_calibreList, value)) return;
                _calibreList = value;
                _selectedCalibre = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedCalibre));
            }
        }

        private void SetCalibreList()
        {
            CalibreList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeCalibreCompteur>(NombreFilsTension.ToString());
        }

        public TypeCalibreCompteur Calibre
        {
            get => CompteurPose.Calibre;
            set
            {
                if (CompteurPose.Calibre == value) return;
                CompteurPose.Calibre = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeCalibreCompteur> SelectedCalibre
        {
            get => _selectedCalibre ?? (_selectedCalibre = CalibreList?.FirstOrDefault(a => a.Key == Calibre));
            set
            {
                if (Equals(_selectedCalibre, value)) return;
                _selectedCalibre = value;
                if (value != null) Calibre = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeNombreRoues>> NombreDeRouesList { get; }

        public TypeNombreRoues NombreDeRoues
        {
            get => CompteurPose.NombreDeRoues;
            set
            {
                if (CompteurPose.NombreDeRoues == value) return;
                CompteurPose.NombreDeRoues = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeNombreRoues> SelectedNombreDeRoues
        {
            get => _selectedNombreDeRoues ?? (_selectedNombreDeRoues = NombreDeRouesList.FirstOrDefault(a => a.Key == NombreDeRoues));
            set
            {
                if (Equals(_selectedNombreDeRoues, value)) return;
                _selectedNombreDeRoues = value;
                if (value != null) NombreDeRoues = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeEmplacementEquipement>> SituationPhysiqueList { get; }

        public TypeEmplacementEquipement SituationPhysique
        {
            get => CompteurPose.SituationPhysique;
            set
            {
                if (CompteurPose.SituationPhysique == value) return;
                CompteurPose.SituationPhysique = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeEmplacementEquipement> SelectedSituationPhysique
        {
            get => _selectedSituationPhysique ?? (_selectedSituationPhysique = SituationPhysiqueList.FirstOrDefault(a => a.Key == SituationPhysique));
            set
            {
                if (Equals(_selectedSituationPhysique, value)) return;
                _selectedSituationPhysique = value;
                if (value != null) SituationPhysique = value.Key;
                OnPropertyChanged();
            }
        }

        public bool AccessibiliteIndex
        {
            get => CompteurPose.AccessibiliteIndex;
            set
            {
                if (CompteurPose.AccessibiliteIndex == value) return;
                CompteurPose.AccessibiliteIndex = value;
                OnPropertyChanged();
            }
        }

        public bool AccesCompteur
        {
            get => CompteurPose.AccesCompteur;
            set
            {
                if (CompteurPose.AccesCompteur == value) return;
                CompteurPose.AccesCompteur = value;
                OnPropertyChanged();
            }
        }

        public string IdentifiantTelereport
        {
            get => CompteurPose.IdentifiantTelereport;
            set
            {
                if (string.Equals(CompteurPose.IdentifiantTelereport, value)) return;
                CompteurPose.IdentifiantTelereport = value;
                OnPropertyChanged();
            }
        }

        public string CleBoitierBtr
        {
            get => CompteurPose.CleBoitierBtr;
            set
            {
                if (string.Equals(CompteurPose.CleBoitierBtr, value)) return;
                CompteurPose.CleBoitierBtr = value;
                OnPropertyChanged();
            }
        }

        public bool MiseSousTension
        {
            get => CompteurPose.MiseSousTension;
            set
            {
                if (CompteurPose.MiseSousTension == value) return;
                CompteurPose.MiseSousTension = value;
                OnPropertyChanged();
            }
        }

        public bool EssaiComptageEffectue
        {
            get => CompteurPose.EssaiComptageEffectue;
            set
            {
                if (CompteurPose.EssaiComptageEffectue == value) return;
                CompteurPose.EssaiComptageEffectue = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
