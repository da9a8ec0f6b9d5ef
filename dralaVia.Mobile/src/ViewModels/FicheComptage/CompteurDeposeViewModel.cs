/*
 * Holds the editable state of a removed meter for a form. The copying constructors wrap the source
 * ICompteur in a new Compteur and mirror its technology, tariff option, distributor grid and type
 * id into local fields. They also build an index view model keyed by the grid for Linky or by the
 * option otherwise. Plain properties read and write straight through to CompteurDepose. Each
 * Selected* picker property builds its item lazily from CompteurDepose, and on set pushes the key
 * into both CompteurDepose and the matching mirror field, whose setter raises dependent flags such
 * as IsLinky and HasGrilleOrOption. The index description key and the meter-type choices do not
 * follow these changes on their own: they move only when SetIndexFromGrilleOrOption,
 * SetDefaultOptionOrGrilleFromTechnoChange or SetTypeCompteurList is called.
 */
using System;
using belvaRix.Contracts.Enum.FicheComptage;
using dralaVia.Mobile.Models;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Helpers;
using System.Linq;
using System.Collections.Generic;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Interfaces.FicheComptage.ViewModels;
using System.Runtime.CompilerServices;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    public class CompteurDeposeViewModel : FcPageViewModelBase, IFicheComptageCompteurDeposeVm
    {
        /// <summary>
        /// Passed to FicheComptageHelper.HandleScanResult in ApplyScanResult; nothing in this class
        /// raises it directly.
        /// </summary>
        public event EventHandler<string> ScanAlert;

        /// <summary>
        /// Technologie still holds its default here, so LastStep follows that default until the
        /// copying constructor sets Technologie and calls SetLastStepFromTechno again.
        /// </summary>
        public CompteurDeposeViewModel()
        {
            SetLastStepFromTechno();
        }

        public CompteurDeposeViewModel(ICompteur other, TypeOperation typeOperation, TypeIntervention? typeIntervention) : this()
        {
            // With no source meter the object keeps a null CompteurDepose and a null Index, so
            // pass-through getters return null or false and their setters only raise
            // notifications.
            if (other is null)
                return;

            // The source index, when present, seeds the IndexViewModel below; otherwise one is
            // built from the new Compteur's Id.
            var index = other.Index;

            _typeOperation = typeOperation;
            _typeIntervention = typeIntervention;
            // All pass-through setters below write into this new Compteur object, not into other;
            // assigning it also raises change notifications for every dependent property.
            CompteurDepose = new Compteur(other, _typeIntervention);
            IsBranchementProvisoire = other.IsBranchementProvisoire;
            // Technologie must be set before SetLastStepFromTechno and before IsLinky is read for
            // the index key, since both depend on it.
            Technologie = other.Technologie;
            SetLastStepFromTechno();
            Matricule = other.Matricule;
            Identifiant = other.Identifiant;
            IdentifiantCle = other.IdentifiantCle;
            TypeCompteurId = other.TypeCompteurId;
            OptionTarifaire = other.OptionTarifaire;
            GrilleDistributeur = other.GrilleDistributeur;
            // For a Linky meter whose grid is BaseHp the key is "BaseHp"; for any other technology
            // it is the tariff option's enum name.
            var key = IsLinky ? GrilleDistributeur.ToString() : OptionTarifaire.ToString();
            Index = index != null ? new IndexViewModel(index, key) : new IndexViewModel(CompteurDepose.Id, key);
            ConstructeurNom = other.ConstructeurNom;
        }

        /// <summary>
        /// The picker lists are filled only by this constructor, so they stay null when the
        /// three-argument one is used alone. SetTypeCompteurList runs last because it reads
        /// AllTypesCompteurs and the already-built CompteurDepose.
        /// </summary>
        public CompteurDeposeViewModel(ICompteur other, IEnumerable<Table_TypeCompteur> allTypeCompteurList, TypeOperation typeOperation, TypeIntervention? typeIntervention) : this(other, typeOperation, typeIntervention)
        {
            AllTypesCompteurs = allTypeCompteurList;
            TechnologieList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeTechnologieCompteur>();
            // The option choices are filtered by the operation type's name and the grid choices by
            // the intervention type's name.
            OptionTarifaireList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeOptionTarifaireEnum>(_typeOperation.ToString());
            GrilleDistributeurList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeGrilleDistributeurEnum>(_typeIntervention.ToString());
            SetTypeCompteurList();
        }

        private ICompteur _compteurDepose;
        /// <summary>
        /// Replacing the meter does not clear the cached Selected* picker items, so any item
        /// already read stays in place until its setter changes it.
        /// </summary>
        public ICompteur CompteurDepose
        {
            get => _compteurDepose;
            set
            {
                if (Equals(_compteurDepose, value))
                    return;

                _compteurDepose = value;

                OnPropertyChanged(nameof(IsBranchementProvisoire));
                OnPropertyChanged(nameof(Matricule));
                OnPropertyChanged(nameof(Identifiant));
                OnPropertyChanged(nameof(IdentifiantCle));
                OnPropertyChanged(nameof(SelectedTechnologie));
                OnPropertyChanged(nameof(SelectedOptionTarifaire));
                OnPropertyChanged(nameof(SelectedGrilleDistributeur));
                OnPropertyChanged(nameof(SelectedTypeCompteur));
                OnPropertyChanged(nameof(ConstructeurNom));
                OnPropertyChanged(nameof(CompteurDepose));
            }
        }

        /// <summary>
        /// Set only in the constructor and used as the filter text for option and grid picker
        /// items.
        /// </summary>
        private TypeOperation _typeOperation { get; }
        private TypeIntervention? _typeIntervention { get; }

        /// <summary>
        /// False only when the mirrored technology is Aucune.
        /// </summary>
        public bool HasTechnologie => Technologie != TypeTechnologieCompteur.Aucune;

        public bool IsLinky => Technologie == TypeTechnologieCompteur.Linky;

        public bool IsCEM => Technologie == TypeTechnologieCompteur.CEM;

        /// <summary>
        /// Reports false when there is no meter; the setter compares against that value, so with no
        /// meter setting false does nothing and setting true only raises a notification.
        /// </summary>
        public bool IsBranchementProvisoire
        {
            get => CompteurDepose?.IsBranchementProvisoire ?? false;
            set
            {
                if (IsBranchementProvisoire == value)
                    return;

                if (CompteurDepose != null)
                    CompteurDepose.IsBranchementProvisoire = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// string.Equals treats two nulls as equal, so clearing an already null serial raises
        /// nothing.
        /// </summary>
        public string Matricule
        {
            get => CompteurDepose?.Matricule;
            set
            {
                if (string.Equals(Matricule, value))
                    return;

                if (CompteurDepose != null)
                    CompteurDepose.Matricule = value;

                OnPropertyChanged();
            }
        }

        public string Identifiant
        {
            get => CompteurDepose?.Identifiant;
            set
            {
                if (string.Equals(Identifiant, value))
                    return;

                if (CompteurDepose != null)
                    CompteurDepose.Identifiant = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filled, together with Identifiant, by ApplyScanResult from the second part of a scan
        /// result.
        /// </summary>
        public string IdentifiantCle
        {
            get => CompteurDepose?.IdentifiantCle;
            set
            {
                if (string.Equals(IdentifiantCle, value))
                    return;

                if (CompteurDepose != null)
                    CompteurDepose.IdentifiantCle = value;

                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeTechnologieCompteur>> TechnologieList { get; }

        private TypeTechnologieCompteur _technologie;
        /// <summary>
        /// Local mirror of the technology, separate from CompteurDepose.Technologie. Its setter
        /// refreshes the technology flags and HasGrilleOrOption but neither LastStep nor the index
        /// key.
        /// </summary>
        public TypeTechnologieCompteur Technologie
        {
            get => _technologie;
            set
            {
                if (_technologie == value)
                    return;

                _technologie = value;
                OnPropertyChanged(nameof(HasTechnologie));
                OnPropertyChanged(nameof(IsLinky));
                OnPropertyChanged(nameof(HasGrilleOrOption));
                OnPropertyChanged(nameof(IsCEM));
                OnPropertyChanged(nameof(Technologie));
            }
        }

        private PickerItem<TypeTechnologieCompteur> _selectedTechnologie;
        /// <summary>
        /// On first read the item is built from CompteurDepose and cached. A set updates the meter
        /// and the mirror field only when a meter exists.
        /// </summary>
        public PickerItem<TypeTechnologieCompteur> SelectedTechnologie
        {
            get
            {
                if (_selectedTechnologie != null)
                    return _selectedTechnologie;

                // With no meter this yields the Aucune item.
                var technologie = CompteurDepose?.Technologie ?? TypeTechnologieCompteur.Aucune;
                return _selectedTechnologie = DescriptionConditionalHelper.GetPickerItemFromEnum(technologie);
            }
            set
            {
                if (Equals(_selectedTechnologie, value))
                    return;

                _selectedTechnologie = value;
                OnPropertyChanged();

                if (CompteurDepose != null)
                {
                    CompteurDepose.Technologie = value.Key;
                    Technologie = value.Key;
                }
            }
        }

        public List<PickerItem<TypeOptionTarifaireEnum>> OptionTarifaireList { get; }

        private TypeOptionTarifaireEnum _optionTarifaire;
        /// <summary>
        /// Local mirror read by HasGrilleOrOption and by the index key; it changes only through the
        /// constructor or SelectedOptionTarifaire.
        /// </summary>
        public TypeOptionTarifaireEnum OptionTarifaire
        {
            get => _optionTarifaire;
            set
            {
                if (_optionTarifaire == value)
                    return;

                _optionTarifaire = value;
                OnPropertyChanged(nameof(HasGrilleOrOption));
                OnPropertyChanged(nameof(OptionTarifaire));
            }
        }

        private PickerItem<TypeOptionTarifaireEnum> _selectedOptionTarifaire;
        public PickerItem<TypeOptionTarifaireEnum> SelectedOptionTarifaire
        {
            get
            {
                if (_selectedOptionTarifaire != null)
                    return _selectedOptionTarifaire;

                var optionTarifaire = CompteurDepose?.OptionTarifaire ?? TypeOptionTarifaireEnum.Aucune;
                // The item is looked up with the operation type's name, matching how
                // OptionTarifaireList was filtered.
                return _selectedOptionTarifaire = DescriptionConditionalHelper.GetPickerItemFromEnum(optionTarifaire, _typeOperation.ToString());
            }
            set
            {
                if (Equals(_selectedOptionTarifaire, value))
                    return;

                _selectedOptionTarifaire = value;
                OnPropertyChanged();

                if (CompteurDepose != null)
                {
                    CompteurDepose.OptionTarifaire = value.Key;
                    OptionTarifaire = value.Key;
                }
            }
        }

        public List<PickerItem<TypeGrilleDistributeurEnum>> GrilleDistributeurList { get; }

        private TypeGrilleDistributeurEnum _grilleDistributeur;
        /// <summary>
        /// Local mirror used for Linky meters by HasGrilleOrOption and by the index key.
        /// </summary>
        public TypeGrilleDistributeurEnum GrilleDistributeur
        {
            get => _grilleDistributeur;
            set
            {
                if (_grilleDistributeur == value)
                    return;

                _grilleDistributeur = value;
                OnPropertyChanged(nameof(HasGrilleOrOption));
                OnPropertyChanged(nameof(GrilleDistributeur));
            }
        }

        private PickerItem<TypeGrilleDistributeurEnum> _selectedGrilleDistributeur;
        public PickerItem<TypeGrilleDistributeurEnum> SelectedGrilleDistributeur
        {
            get
            {
                if (_selectedGrilleDistributeur != null)
                    return _selectedGrilleDistributeur;

                var grilleDistributeur = CompteurDepose?.GrilleDistributeur ?? TypeGrilleDistributeurEnum.Aucune;
                // The item is looked up with the intervention type's name, matching how
                // GrilleDistributeurList was filtered.
                return _selectedGrilleDistributeur = DescriptionConditionalHelper.GetPickerItemFromEnum(grilleDistributeur, _typeIntervention.ToString());
            }
            set
            {
                if (Equals(_selectedGrilleDistributeur, value))
                    return;

                _selectedGrilleDistributeur = value;
                OnPropertyChanged();

                if (CompteurDepose != null)
                {
                    CompteurDepose.GrilleDistributeur = value.Key;
                    GrilleDistributeur = value.Key;
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from IsLinky, the grid and the option, and announced whenever
        /// Technologie, OptionTarifaire or GrilleDistributeur changes.
        /// </summary>
        public bool HasGrilleOrOption => FicheComptageHelper.SetHasGrilleOrOption(IsLinky, GrilleDistributeur, OptionTarifaire);

        private IIndexViewModel _index;
        public IIndexViewModel Index
        {
            get => _index;
            set
            {
                if (Equals(_index, value))
                    return;

                _index = value;
                OnPropertyChanged();
            }
        }

        private List<PickerItem<int>> _typeCompteurList;
        /// <summary>
        /// Setting the list also announces SelectedTypeCompteur, because that getter searches this
        /// list when nothing is cached.
        /// </summary>
        public List<PickerItem<int>> TypeCompteurList
        {
            get => _typeCompteurList;
            set
            {
                if (Equals(_typeCompteurList, value))
                    return;

                _typeCompteurList = value;
                OnPropertyChanged(nameof(SelectedTypeCompteur));
                OnPropertyChanged();
            }
        }

        public IEnumerable<Table_TypeCompteur> AllTypesCompteurs { get; }

        /// <summary>
        /// Rebuilds the meter-type choices from the identifier prefix, the technology and the
        /// voltage wire count. ApplyScanResult does not call it, so after a scan it must be called
        /// again to use the new prefix.
        /// </summary>
        public void SetTypeCompteurList()
        {
            string idpPrefix = string.Empty;
            // For a CEM meter the prefix stays the initial empty string. Otherwise an identifier
            // "AB123" gives "AB", and a null or one-character identifier gives null.
            if (!IsCEM)
            {
                var identifiant = CompteurDepose?.Identifiant;
                idpPrefix = identifiant?.Length >= 2 ? identifiant.Substring(0, 2) : null;
            }

            var technologie = CompteurDepose?.Technologie ?? TypeTechnologieCompteur.Aucune;
            // Without a meter the helper receives Aucune and None.
            var nbFilsTension = CompteurDepose?.NombreFilsTension ?? TypePuissanceSoutirageEnum.None;

            TypeCompteurList = FicheComptageHelper.GetListTypeCompteur(idpPrefix, technologie, nbFilsTension, AllTypesCompteurs).ToList();
        }

        private int? _typeCompteurId;
        /// <summary>
        /// Mirror of the meter's type id, set by the constructor and by SelectedTypeCompteur.
        /// </summary>
        public int? TypeCompteurId
        {
            get => _typeCompteurId;
            set
            {
                if (Nullable.Equals(_typeCompteurId, value))
                    return;

                _typeCompteurId = value;

                OnPropertyChanged();
            }
        }

        private string _typeCompteurLibelle;
        /// <summary>
        /// Set only by SelectedTypeCompteur, from the chosen item's DisplayValue.
        /// </summary>
        public string TypeCompteurLibelle
        {
            get => _typeCompteurLibelle;
            set
            {
                if (string.Equals(_typeCompteurLibelle, value))
                    return;

                _typeCompteurLibelle = value;

                OnPropertyChanged();
            }
        }

        private PickerItem<int> _selectedTypeCompteurValue;
        /// <summary>
        /// Backing store that raises notifications under both the public and the private name.
        /// </summary>
        private PickerItem<int> _selectedTypeCompteur
        {
            get => _selectedTypeCompteurValue;
            set
            {
                if (Equals(_selectedTypeCompteurValue, value))
                    return;

                _selectedTypeCompteurValue = value;
                OnPropertyChanged(nameof(SelectedTypeCompteur));
                OnPropertyChanged();
            }
        }

        public PickerItem<int> SelectedTypeCompteur
        {
            // The first read searches TypeCompteurList for the meter's TypeCompteurId, so both the
            // list and CompteurDepose must be non-null. If no item matches, nothing is cached and
            // the search repeats on every read.
            get => _selectedTypeCompteur ?? (_selectedTypeCompteur = TypeCompteurList.FirstOrDefault(a => a.Key == CompteurDepose.TypeCompteurId));
            set
            {
                // This comparison goes through the getter, so it can trigger the lazy search
                // first.
                if (Equals(SelectedTypeCompteur, value))
                    return;

                _selectedTypeCompteur = value;

                // A null value clears the selection but leaves the meter's type id, the mirror id
                // and the label unchanged.
                if (CompteurDepose != null && value != null)
                {
                    var typeCompteurId = value.Key;
                    CompteurDepose.TypeCompteurId = typeCompteurId;
                    TypeCompteurId = typeCompteurId;
                    TypeCompteurLibelle = value.DisplayValue;
                }

                OnPropertyChanged();
            }
        }

        public string ConstructeurNom
        {
            get => CompteurDepose?.ConstructeurNom;
            set
            {
                if (string.Equals(ConstructeurNom, value))
                    return;

                if (CompteurDepose != null)
                    CompteurDepose.ConstructeurNom = value;

                OnPropertyChanged();
            }
        }

        public void SetLastStepFromTechno()
        {
            // An Aucune technology sets LastStep to 3; any other technology sets it to 4.
            LastStep = (FormStep)(Technologie == TypeTechnologieCompteur.Aucune ? 3 : 4);
        }

        /// <summary>
        /// After a technology change, a Linky meter with no grid gets BaseHp unless the
        /// intervention is a connection change; any other technology resets the tariff option to
        /// none. The index description is then realigned.
        /// </summary>
        public void SetDefaultOptionOrGrilleFromTechnoChange()
        {
            if (IsLinky)
            {
                // An existing grid other than Aucune is kept.
                if (GrilleDistributeur == TypeGrilleDistributeurEnum.Aucune)
                {
                    var grille = _typeIntervention == TypeIntervention.ModificationDeBranchement ? TypeGrilleDistributeurEnum.Aucune : TypeGrilleDistributeurEnum.BaseHp;
                    // Going through SelectedGrilleDistributeur updates both the meter and the
                    // mirror field, which the index key below reads.
                    SelectedGrilleDistributeur = DescriptionConditionalHelper.GetPickerItemFromEnum(grille, _typeIntervention.ToString());
                }
            }
            else
            {
                // Written through SelectedOptionTarifaire so the meter and the mirror field both
                // reset.
                SelectedOptionTarifaire = DescriptionConditionalHelper.GetPickerItemFromEnum(TypeOptionTarifaireEnum.Aucune, _typeOperation.ToString());
            }

            // Runs last so the key reflects the grid or option chosen above.
            SetIndexFromGrilleOrOption();
        }

        /// <summary>
        /// Index must be the concrete IndexViewModel that the constructor builds. For example, a
        /// Linky meter with grid BaseHp gets key "BaseHp".
        /// </summary>
        public void SetIndexFromGrilleOrOption()
        {
            ((IndexViewModel)Index).DescriptionKey = IsLinky ? GrilleDistributeur.ToString() : OptionTarifaire.ToString();
        }

        public void ApplyScanResult(string scanned)
        {
            // A null result leaves both identifiers unchanged.
            var idf = FicheComptageHelper.HandleScanResult(scanned, ScanAlert, null);
            if (idf == null)
                return;

            // Both values go through the pass-through setters, so they land on CompteurDepose only
            // when a meter exists.
            Identifiant = idf.Item1;
            IdentifiantCle = idf.Item2;
        }
    }
}
