/*
 * Holds the state for qualifying an uploaded photo: the photo itself, a name, a chosen prestation
 * and a photo type, the last two each picked from a picker. The constructor stores the full
 * prestation list and builds the full list of photo types, then assigns placeholder selections.
 * Setting a selection copies its data into the plain properties and rebuilds that picker's list
 * without the chosen entry. The full lists must be set before the selections, because the rebuild
 * methods read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Helpers;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;

namespace dralaVia.Mobile.ViewModels.Documents.Branchement
{
    public class QualifPhotoBranchementViewModel : FcPageViewModelBase
    {
        #region Fields

        private string _nomPhoto;
        private IEnumerable<PrestationApi> _allAvailablePrestations;
        private IEnumerable<PickerItem<int>> _availablePrestations;
        private string _prestationNumero;
        private int _prestationId;
        private PickerItem<int> _selectedPrestation;
        private List<TypeCodeDocumentOgedEnum> _allTypePhotoList;
        private IEnumerable<PickerItem<TypeCodeDocumentOgedEnum>> _typePhotoList;
        private TypeCodeDocumentOgedEnum _typePhoto;
        private PickerItem<TypeCodeDocumentOgedEnum> _selectedTypePhoto;
        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every field at its default, so both full lists stay null until assigned.
        /// </summary>
        public QualifPhotoBranchementViewModel()
        {
        }

        public QualifPhotoBranchementViewModel(IEnumerable<PrestationApi> availablePrestations,
            IUploadPieceJointe photo)
        {
            Photo = photo;
            BuildAllAvailablePrestationsList(availablePrestations);
            // The placeholder key -1 goes through the setter: unless a prestation has Id -1,
            // PrestationNumero becomes null, PrestationId becomes -1, and the picker is built from
            // every prestation whose Id is not -1.
            SelectedPrestation = new PickerItem<int>(-1, "-");
            BuildAllTypePhotoList();
            // NotSet is never in AllTypePhotoList, so the filter in BuildTypePhotoList removes
            // nothing and every photo type is offered at first.
            SelectedTypePhoto = new PickerItem<TypeCodeDocumentOgedEnum>
            {
                Key = TypeCodeDocumentOgedEnum.NotSet,
                DisplayValue =
                    OgedEnumHelper
                        .GetOgedDocName<TypeCodeDocumentOgedEnum>(TypeCodeDocumentOgedEnum.NotSet)
            };
        }

        #endregion

        #region Public Method

        #region Prestation number

        private void BuildAllAvailablePrestationsList(
            IEnumerable<PrestationApi> availablePrestations)
        {
            AllAvailablePrestations = availablePrestations;
        }

        public void BuildAvailablePrestationsList()
        {
            // Drops the currently selected prestation so the picker only offers the others; a null
            // selection keeps all of them. ToList fixes the result, so later selection changes
            // need a fresh call to take effect.
            AvailablePrestations = AllAvailablePrestations
                .Where(a => SelectedPrestation == null || a.Id != SelectedPrestation.Key).Select(
                    a => new PickerItem<int>
                    {
                        DisplayValue = a.NumeroPrestationOsr + " " +
                                       a.TypePrestationTyped.GetEnumDisplayName(),
                        Subtitle = a.EntrepriseName,
                        Key = a.Id
                    }).ToList();
        }

        #endregion

        #region TypePhoto

        private void BuildAllTypePhotoList()
        {
            AllTypePhotoList = new List<TypeCodeDocumentOgedEnum>();
            // Takes every enum value except NotSet and keeps only those whose model type is
            // PhotoObservation.
            foreach (TypeCodeDocumentOgedEnum doc in Enum
                .GetValues(typeof(TypeCodeDocumentOgedEnum)).Cast<TypeCodeDocumentOgedEnum>()
                .Where(a => a != TypeCodeDocumentOgedEnum.NotSet).ToList())
                if (OgedEnumHelper.GetOgedDocTypeModele(doc) == TypeModeleDocumentOgedEnum.PhotoObservation)
                    AllTypePhotoList.Add(doc);
        }

        public void BuildTypePhotoList()
        {
            // No ToList here, so the Where runs each time the list is enumerated and reads
            // SelectedTypePhoto at that moment.
            TypePhotoList = AllTypePhotoList
                .Where(a => a != SelectedTypePhoto?.Key).Select(
                    a => new PickerItem<TypeCodeDocumentOgedEnum>
                    {
                        DisplayValue = a.GetOgedDocName(),
                        Key = a
                    });
        }

        #endregion

        #endregion

        #region Public Properties

        public IUploadPieceJointe Photo { get; }

        public string NomPhoto
        {
            // Returns an empty string while unset, so bindings never receive null.
            get => _nomPhoto ?? string.Empty;
            set
            {
                // An ordinal match with the stored value raises no change notification.
                if (string.Equals(_nomPhoto, value, StringComparison.Ordinal))
                    return;
                _nomPhoto = value;
                OnPropertyChanged(nameof(NomPhoto));
            }
        }

        #region Picker

        public IEnumerable<PrestationApi> AllAvailablePrestations
        {
            get => _allAvailablePrestations;
            set
            {
                if (Equals(_allAvailablePrestations, value))
                    return;
                _allAvailablePrestations = value;
                OnPropertyChanged(nameof(AllAvailablePrestations));
            }
        }

        public IEnumerable<PickerItem<int>> AvailablePrestations
        {
            get => _availablePrestations;
            set
            {
                if (Equals(_availablePrestations, value))
                    return;
                _availablePrestations = value;
                OnPropertyChanged(nameof(AvailablePrestations));
            }
        }

        public string PrestationNumero
        {
            get => _prestationNumero;
            set
            {
                if (string.Equals(_prestationNumero, value, StringComparison.Ordinal))
                    return;
                _prestationNumero = value;
                OnPropertyChanged(nameof(PrestationNumero));
            }
        }

        public int PrestationId
        {
            get => _prestationId;
            set
            {
                if (_prestationId == value)
                    return;
                _prestationId = value;
                OnPropertyChanged(nameof(PrestationId));
            }
        }

        public PickerItem<int> SelectedPrestation
        {
            get => _selectedPrestation;
            set
            {
                if (Equals(_selectedPrestation, value))
                    return;
                _selectedPrestation = value;
                OnPropertyChanged(nameof(SelectedPrestation));
                // Without a full list, as after the parameterless constructor, only the selection
                // is stored; number, id and picker list keep their values.
                if (AllAvailablePrestations != null)
                {
                    // Null when no prestation has the selected key, as with the -1 placeholder.
                    PrestationNumero = AllAvailablePrestations
                        .FirstOrDefault(a => a.Id == _selectedPrestation.Key)
                        ?.NumeroPrestationOsr;
                    // Takes the key even without a matching prestation, so the placeholder yields
                    // -1.
                    PrestationId = _selectedPrestation.Key;
                    // Runs after the field is assigned, so the new selection is the one filtered
                    // out.
                    BuildAvailablePrestationsList();
                }
            }
        }

        #endregion

        #region Picker

        public List<TypeCodeDocumentOgedEnum> AllTypePhotoList
        {
            get => _allTypePhotoList;
            set
            {
                if (Equals(_allTypePhotoList, value))
                    return;
                _allTypePhotoList = value;
                OnPropertyChanged(nameof(AllTypePhotoList));
            }
        }

        public IEnumerable<PickerItem<TypeCodeDocumentOgedEnum>> TypePhotoList
        {
            get => _typePhotoList;
            set
            {
                if (Equals(_typePhotoList, value))
                    return;
                _typePhotoList = value;
                OnPropertyChanged(nameof(TypePhotoList));
            }
        }

        public TypeCodeDocumentOgedEnum TypePhoto
        {
            get => _typePhoto;
            set
            {
                if (_typePhoto == value)
                    return;
                _typePhoto = value;
                // SelectedTypePhoto is also announced because its getter can derive its value from
                // TypePhoto.
                OnPropertyChanged(nameof(SelectedTypePhoto));
                OnPropertyChanged(nameof(TypePhoto));
            }
        }

        public PickerItem<TypeCodeDocumentOgedEnum> SelectedTypePhoto
        {
            // With no stored selection, builds a picker item from TypePhoto and caches it in the
            // field.
            get =>
                _selectedTypePhoto ?? (_selectedTypePhoto = DescriptionConditionalHelper
                    .GetPickerItemFromEnum(TypePhoto));

            set
            {
                if (Equals(_selectedTypePhoto, value))
                    return;
                _selectedTypePhoto = value;
                OnPropertyChanged(nameof(SelectedTypePhoto));
                // Keeps TypePhoto in step with the selection; that setter only notifies when the
                // key actually changes.
                TypePhoto = value.Key;
                // Called after the field is assigned, so the rebuilt list leaves out the newly
                // selected type.
                BuildTypePhotoList();
            }
        }

        #endregion

        #endregion
    }
}
