using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Interfaces.FicheComptage.ViewModels;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Fitted breaker form in six steps: maker, identifier and key, place and access, number of
    /// poles, calibre and setting, nature of the protection. The calibres offered follow the
    /// number of poles and the settings follow calibre and poles (the page rebuilds both lists).
    /// </summary>
    public class DisjoncteurPoseViewModel : DisjoncteurViewModelBase, IFicheComptageDisjoncteurPoseVm
    {
        private List<PickerItem<TypeCalibreDisjoncteur>> _typeCalibreList;
        private List<PickerItem<TypeReglageDisjoncteurEnum>> _typeReglageList;
        private PickerItem<TypeEmplacementEquipement> _selectedTypeEmplacement;
        private PickerItem<TypePuissanceSoutirageEnum> _selectedTypeNbPole;
        private PickerItem<TypeCalibreDisjoncteur> _selectedTypeCalibre;
        private PickerItem<TypeReglageDisjoncteurEnum> _selectedTypeReglage;
        private PickerItem<TypeNatureProtectionDisjoncteur> _selectedTypeNatureProtection;

        public DisjoncteurPoseViewModel() : this(null, null)
        {
        }

        public DisjoncteurPoseViewModel(IDisjoncteur other) : this(other, null)
        {
        }

        public DisjoncteurPoseViewModel(IDisjoncteur other, List<PickerItem<string>> constructeurList)
            : base(other, constructeurList)
        {
            LastStep = FormStep.Etape6;

            // Only the places a breaker can stand in are offered.
            TypeEmplacementList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeEmplacementEquipement>(TypeEmplacementEquipementExt.Disjoncteur);
            TypeNbPoleList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypePuissanceSoutirageEnum>();
            TypeNatureProtectionList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeNatureProtectionDisjoncteur>();
            TypeCalibreList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeCalibreDisjoncteur>(TypeNbPole.ToString());
            TypeReglageList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeReglageDisjoncteurEnum>(TypeCalibre.ToString() + TypeNbPole);
        }

        public IDisjoncteur DisjoncteurPose
        {
            get => Disjoncteur;
            set => Disjoncteur = value;
        }

        public bool IsAccessible
        {
            get => Disjoncteur.IsAccessible;
            set
            {
                if (Disjoncteur.IsAccessible == value) return;
                Disjoncteur.IsAccessible = value;
                OnPropertyChanged();
            }
        }

        public string Annee
        {
            get => Disjoncteur.Annee;
            set
            {
                if (string.Equals(Disjoncteur.Annee, value)) return;
                Disjoncteur.Annee = value;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeEmplacementEquipement>> TypeEmplacementList { get; }

        public TypeEmplacementEquipement TypeEmplacement
        {
            get => Disjoncteur.TypeEmplacement;
            set
            {
                if (Disjoncteur.TypeEmplacement == value) return;
                Disjoncteur.TypeEmplacement = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeEmplacementEquipement> SelectedTypeEmplacement
        {
            get => _selectedTypeEmplacement ?? (_selectedTypeEmplacement = TypeEmplacementList.FirstOrDefault(a => a.Key == TypeEmplacement));
            set
            {
                if (Equals(_selectedTypeEmplacement, value)) return;
                _selectedTypeEmplacement = value;
                if (value != null) TypeEmplacement = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypePuissanceSoutirageEnum>> TypeNbPoleList { get; }

        public TypePuissanceSoutirageEnum TypeNbPole
        {
            get => Disjoncteur.TypeNbPole;
            set
            {
                if (Disjoncteur.TypeNbPole == value) return;
                Disjoncteur.TypeNbPole = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypePuissanceSoutirageEnum> SelectedTypeNbPole
        {
            get => _selectedTypeNbPole ?? (_selectedTypeNbPole = TypeNbPoleList.FirstOrDefault(a => a.Key == TypeNbPole));
            set
            {
                if (Equals(_selectedTypeNbPole, value)) return;
                _selectedTypeNbPole = value;
                if (value != null) TypeNbPole = value.Key;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new list drops a selection it no longer holds.
        /// </summary>
        public List<PickerItem<TypeCalibreDisjoncteur>> TypeCalibreList
        {
            get => _typeCalibreList;
            set
            {
                if (Equals(_typeCalibreList, value)) return;
                _typeCalibreList = value;
                _selectedTypeCalibre = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedTypeCalibre));
            }
        }

        public TypeCalibreDisjoncteur TypeCalibre
        {
            get => Disjoncteur.TypeCalibre;
            set
            {
                if (Disjoncteur.TypeCalibre == value) return;
                Disjoncteur.TypeCalibre = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeCalibreDisjoncteur> SelectedTypeCalibre
        {
            get => _selectedTypeCalibre ?? (_selectedTypeCalibre = TypeCalibreList?.FirstOrDefault(a => a.Key == TypeCalibre));
            set
            {
                if (Equals(_selectedTypeCalibre, value)) return;
                _selectedTypeCalibre = value;
                if (value != null) TypeCalibre = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeReglageDisjoncteurEnum>> TypeReglageList
        {
            get => _typeReglageList;
            set
            {
                if (Equals(_typeReglageList, value)) return;
                _typeReglageList = value;
                _selectedTypeReglage = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedTypeReglage));
            }
        }

        public TypeReglageDisjoncteurEnum TypeReglage
        {
            get => Disjoncteur.TypeReglage;
            set
            {
                if (Disjoncteur.TypeReglage == value) return;
                Disjoncteur.TypeReglage = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeReglageDisjoncteurEnum> SelectedTypeReglage
        {
            get => _selectedTypeReglage ?? (_selectedTypeReglage = TypeReglageList?.FirstOrDefault(a => a.Key == TypeReglage));
            set
            {
                if (Equals(_selectedTypeReglage, value)) return;
                _selectedTypeReglage = value;
                if (value != null) TypeReglage = value.Key;
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeNatureProtectionDisjoncteur>> TypeNatureProtectionList { get; }

        public TypeNatureProtectionDisjoncteur TypeNatureProtection
        {
            get => Disjoncteur.TypeNatureProtection;
            set
            {
                if (Disjoncteur.TypeNatureProtection == value) return;
                Disjoncteur.TypeNatureProtection = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeNatureProtectionDisjoncteur> SelectedTypeNatureProtection
        {
            get => _selectedTypeNatureProtection ?? (_selectedTypeNatureProtection = TypeNatureProtectionList.FirstOrDefault(a => a.Key == TypeNatureProtection));
            set
            {
                if (Equals(_selectedTypeNatureProtection, value)) return;
                _selectedTypeNatureProtection = value;
                if (value != null) TypeNatureProtection = value.Key;
                OnPropertyChanged();
            }
        }
    }
}
