using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Organe de coupure (CCPI) form in four steps: calibre and fuse, number of wires, the most
    /// accessible cut-off, then where the CCPI stands. Every value is written through to the
    /// OrganeCoupure model that the fiche saves.
    /// </summary>
    public class OrganeCoupureViewModel : FcPageViewModelBase, IOrganeCoupureViewModel
    {
        private TypeOperation? _typeOperation;
        private PickerItem<TypeCoupureAccessible> _selectedCoupurePlusAccesssible;
        private PickerItem<TypeEmplacementEquipement> _selectedEmplacementCcpi;

        public OrganeCoupureViewModel() : this(new OrganeCoupure(), null)
        {
        }

        public OrganeCoupureViewModel(int idComptage) : this(new OrganeCoupure(idComptage), null)
        {
        }

        public OrganeCoupureViewModel(IOrganeCoupure other, TypeIntervention? typeIntervention, TypeOperation typeOperation)
            : this(new OrganeCoupure(other), typeOperation)
        {
        }

        private OrganeCoupureViewModel(IOrganeCoupure organeCoupure, TypeOperation? typeOperation)
        {
            LastStep = FormStep.Etape4;
            _typeOperation = typeOperation;
            OrganeCoupure = organeCoupure;

            CalibresList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeCalibreOrganeCoupure>()
                .Where(a => a.Key != TypeCalibreOrganeCoupure.None).ToList();
            TypeFusibleList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeFusible>()
                .Where(a => a.Key != TypeFusible.None).ToList();
            NbreFilsList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeNombreFilsComptageEnum>()
                .Where(a => a.Key != TypeNombreFilsComptageEnum.Undef).ToList();
            CoupurePlusAccesssibleList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeCoupureAccessible>();
            // Only the places a CCPI can stand in are offered.
            EmplacementCcpiList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeEmplacementEquipement>(TypeEmplacementEquipementExt.Ccpi);
        }

        /// <summary>
        /// The model edited by the form; the fiche copies it back on validation.
        /// </summary>
        public IOrganeCoupure OrganeCoupure { get; }

        public List<PickerItem<TypeCalibreOrganeCoupure>> CalibresList { get; }

        public List<PickerItem<TypeFusible>> TypeFusibleList { get; }

        public List<PickerItem<TypeNombreFilsComptageEnum>> NbreFilsList { get; }

        public List<PickerItem<TypeCoupureAccessible>> CoupurePlusAccesssibleList { get; }

        public List<PickerItem<TypeEmplacementEquipement>> EmplacementCcpiList { get; }

        /// <summary>
        /// The CCPI's place and access are asked for the operations that set a CCPI (new
        /// connection with or without MADE, meter change on an existing one, temporary connection
        /// fitted), and always when the operation is not known.
        /// </summary>
        public bool DisplayEmplacementCcpi => _typeOperation == null
                                             || _typeOperation.Value.IsOneOf(TypeOperation.BranchementAvecMade,
                                                 TypeOperation.BranchementHorsMade,
                                                 TypeOperation.ChangementCompteurSurExistant,
                                                 TypeOperation.PoseBp);

        public bool DisplayAccesCcpi => DisplayEmplacementCcpi;

        /// <summary>
        /// Shows or hides the CCPI's place and access for the fiche's operation, once it is known.
        /// </summary>
        public void SetDisplayCcpi(TypeOperation typeOperation, TypeIntervention? typeIntervention)
        {
            _typeOperation = typeOperation;
            OnPropertyChanged(nameof(DisplayEmplacementCcpi));
            OnPropertyChanged(nameof(DisplayAccesCcpi));
        }

        public TypeCalibreOrganeCoupure Calibre
        {
            get => OrganeCoupure.Calibre;
            set
            {
                if (OrganeCoupure.Calibre == value) return;
                OrganeCoupure.Calibre = value;
                OnPropertyChanged();
            }
        }

        public TypeFusible TypeFusible
        {
            get => OrganeCoupure.TypeFusible;
            set
            {
                if (OrganeCoupure.TypeFusible == value) return;
                OrganeCoupure.TypeFusible = value;
                OnPropertyChanged();
            }
        }

        public short? CapaciteFusible
        {
            get => OrganeCoupure.CapaciteFusible;
            set
            {
                if (OrganeCoupure.CapaciteFusible == value) return;
                OrganeCoupure.CapaciteFusible = value;
                OnPropertyChanged();
            }
        }

        public TypeNombreFilsComptageEnum NbreFils
        {
            get => OrganeCoupure.NbreFils;
            set
            {
                if (OrganeCoupure.NbreFils == value) return;
                OrganeCoupure.NbreFils = value;
                OnPropertyChanged();
            }
        }

        public string AnneeFabrication
        {
            get => OrganeCoupure.AnneeFabrication;
            set
            {
                if (string.Equals(OrganeCoupure.AnneeFabrication, value)) return;
                OrganeCoupure.AnneeFabrication = value;
                OnPropertyChanged();
            }
        }

        public bool AccesCcpi
        {
            get => OrganeCoupure.AccesCcpi;
            set
            {
                if (OrganeCoupure.AccesCcpi == value) return;
                OrganeCoupure.AccesCcpi = value;
                OnPropertyChanged();
            }
        }

        public TypeCoupureAccessible CoupurePlusAccesssible
        {
            get => OrganeCoupure.CoupurePlusAccesssible;
            set
            {
                if (OrganeCoupure.CoupurePlusAccesssible == value) return;
                OrganeCoupure.CoupurePlusAccesssible = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeCoupureAccessible> SelectedCoupurePlusAccesssible
        {
            get => _selectedCoupurePlusAccesssible
                   ?? (_selectedCoupurePlusAccesssible = CoupurePlusAccesssibleList.FirstOrDefault(a => a.Key == CoupurePlusAccesssible));
            set
            {
                if (Equals(_selectedCoupurePlusAccesssible, value)) return;
                _selectedCoupurePlusAccesssible = value;
                if (value != null)
                    CoupurePlusAccesssible = value.Key;
                OnPropertyChanged();
            }
        }

        public TypeNatureOperationTechnique AlimentationApresCompteur
        {
            get => OrganeCoupure.AlimentationApresCompteur;
            set
            {
                if (OrganeCoupure.AlimentationApresCompteur == value) return;
                OrganeCoupure.AlimentationApresCompteur = value;
                OnPropertyChanged();
            }
        }

        public TypeEmplacementEquipement EmplacementCcpi
        {
            get => OrganeCoupure.EmplacementCcpi;
            set
            {
                if (OrganeCoupure.EmplacementCcpi == value) return;
                OrganeCoupure.EmplacementCcpi = value;
                OnPropertyChanged();
            }
        }

        public PickerItem<TypeEmplacementEquipement> SelectedEmplacementCcpi
        {
            get => _selectedEmplacementCcpi
                   ?? (_selectedEmplacementCcpi = EmplacementCcpiList.FirstOrDefault(a => a.Key == EmplacementCcpi));
            set
            {
                if (Equals(_selectedEmplacementCcpi, value)) return;
                _selectedEmplacementCcpi = value;
                if (value != null)
                    EmplacementCcpi = value.Key;
                OnPropertyChanged();
            }
        }

        public string PointCoupureBranchement
        {
            get => OrganeCoupure.PointCoupureBranchement;
            set
            {
                if (string.Equals(OrganeCoupure.PointCoupureBranchement, value)) return;
                OrganeCoupure.PointCoupureBranchement = value;
                OnPropertyChanged();
            }
        }

        public TypeNatureOperationTechnique TypeNatureOperation
        {
            get => OrganeCoupure.TypeNatureOperation;
            set
            {
                if (OrganeCoupure.TypeNatureOperation == value) return;
                OrganeCoupure.TypeNatureOperation = value;
                OnPropertyChanged();
            }
        }

        public string ModeExecution
        {
            get => OrganeCoupure.ModeExecution;
            set
            {
                if (string.Equals(OrganeCoupure.ModeExecution, value)) return;
                OrganeCoupure.ModeExecution = value;
                OnPropertyChanged();
            }
        }
    }
}
