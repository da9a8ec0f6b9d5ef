/*
 * Edits the general information of a counting sheet: an IInformationsGenerales model plus a set of
 * plain properties copied from another instance. NumeroPdl reads and writes straight through to
 * the model. The operation type and connection nature are exposed both as enum values and as
 * picker items. Those picker items are built lazily on first read and, when set, write their key
 * back to the enum, and for the operation type also to the model. Replacing the model raises
 * notifications for the properties that read from it.
 */
using System;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    public class InformationsGeneralesViewModel : PageViewModelBase, IInformationGeneraleViewModel
    {
        private IInformationsGenerales _informationsGenerales;

        public InformationsGeneralesViewModel()
        {
            // Every constructor chains here, so the connection-nature picker list is always built
            // from the full enum, independent of TypeIntervention.
            TypeBpNatureBranchementList = DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeBpNatureBranchementEnum>();

        }

        public InformationsGeneralesViewModel(int fkIdFicheComptage) : this()
        {
            // A new model is created for the given sheet id; the plain properties keep their
            // defaults.
            InformationsGenerales = new InformationsGenerales(fkIdFicheComptage);
        }

        public InformationsGeneralesViewModel(IInformationsGenerales other, TypeBpNatureBranchementEnum bpNatureBranchement) : this()
        {
            if (other == null)
            {
                // With a null source the model stays null, so NumeroPdl reads null and picker
                // selections do not reach a model.
                return;
            }

            InformationsGenerales = new InformationsGenerales(other);

            NumeroAffaire = other.NumeroAffaire;
            AdresseTravaux = other.AdresseTravaux;
            CodePostal = other.CodePostal;
            Ville = other.Ville;
            PuissanceRaccordement = other.PuissanceRaccordement;
            TypeIntervention = other.TypeIntervention;
            TechniqueBranchement = other.TechniqueBranchement;
            TypeOperation = other.TypeOperation;
            TypeTravaux = other.TypeTravaux;
            NumeroPdl = other.NumeroPdl;
            Latitude = other.Latitude;
            Longitude = other.Longitude;
            DateRealisationComptage = other.DateRealisationComptage;
            // The connection nature comes from the parameter, not from other; TypeOperation is
            // assigned through a setter that writes only the local field.
            BpNatureBranchement = bpNatureBranchement;
        }

        public MessageBoxViewModel MessageBox { get; } = new MessageBoxViewModel();
        public IInformationsGenerales InformationsGenerales
        {
            get => _informationsGenerales;
            set
            {
                if (Equals(_informationsGenerales, value))
                {
                    return;
                }

                _informationsGenerales = value;
                // SelectedTypeOperationItem and NumeroPdl read through the model, hence their
                // notifications alongside the model's own.
                OnPropertyChanged(() => SelectedTypeOperationItem);
                OnPropertyChanged(() => NumeroPdl);
                OnPropertyChanged(() => InformationsGenerales);
            }
        }

        /// <summary>
        /// Built anew on every read and filtered by the TypeIntervention name; a null
        /// TypeIntervention gives an empty key, since Nullable.ToString returns an empty string
        /// when there is no value.
        /// </summary>
        public List<PickerItem<TypeOperation>> TypeOperationItemsList =>
            DescriptionConditionalHelper.GetPickerItemsFromEnum<TypeOperation>(TypeIntervention.ToString());

        #region TypeOperation

        private TypeOperation _typeOperation;
        public TypeOperation TypeOperation
        {
            get => _typeOperation;
            set
            {
                if (_typeOperation == value)
                {
                    return;
                }

                _typeOperation = value;
                OnPropertyChanged();
            }
        }

        private PickerItem<TypeOperation> _selectedTypeOperationItem;

        public PickerItem<TypeOperation> SelectedTypeOperationItem
        {
            // On first read the item is built from the model's TypeOperation, or
            // TypeOperation.None without a model, and stored in the field so later reads return
            // that same item.
            get => _selectedTypeOperationItem ?? (_selectedTypeOperationItem = DescriptionConditionalHelper.GetPickerItemFromEnum(InformationsGenerales?.TypeOperation ?? TypeOperation.None, TypeIntervention.ToString()));
            set
            {
                if (Equals(_selectedTypeOperationItem, value))
                {
                    return;
                }

                _selectedTypeOperationItem = value;
                OnPropertyChanged();

                // Without a model the selection is stored and notified, but neither the model nor
                // the local TypeOperation changes.
                if (InformationsGenerales != null)
                {
                    InformationsGenerales.TypeOperation = value.Key;
                    TypeOperation = value.Key;
                }
            }
        }

        #endregion

        #region NumeroPdl

        public string NumeroPdl
        {
            get => InformationsGenerales?.NumeroPdl;
            set
            {
                // Compares against the model value, so when no model exists any non-null value
                // counts as a change and notifies even though nothing is stored.
                if (string.Equals(NumeroPdl, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (InformationsGenerales != null)
                {
                    InformationsGenerales.NumeroPdl = value;
                }

                OnPropertyChanged();
            }
        }
        #endregion

        #region BpNatureBranchement
        private TypeBpNatureBranchementEnum _bpNatureBranchement;

        public TypeBpNatureBranchementEnum BpNatureBranchement
        {
            get => _bpNatureBranchement;
            set
            {
                if (_bpNatureBranchement == value)
                {
                    return;
                }

                _bpNatureBranchement = value;
                // The picker item built from this value depends on it, so its change is announced
                // before the enum's own.
                OnPropertyChanged(() => SelectedBpNatureBranchementItem);
                OnPropertyChanged();
            }
        }

        public List<PickerItem<TypeBpNatureBranchementEnum>> TypeBpNatureBranchementList { get; }

        private PickerItem<TypeBpNatureBranchementEnum> _selectedBpNatureBranchementItem;

        public PickerItem<TypeBpNatureBranchementEnum> SelectedBpNatureBranchementItem
        {
            // The label comes from the enum value's Description extension.
            get => _selectedBpNatureBranchementItem ?? (_selectedBpNatureBranchementItem =
                 new PickerItem<TypeBpNatureBranchementEnum>(BpNatureBranchement, BpNatureBranchement.Description()));
            set
            {
                if (Equals(_selectedBpNatureBranchementItem, value))
                {
                    return;
                }

                _selectedBpNatureBranchementItem = value;
                OnPropertyChanged();
                // Writing the key back runs the enum setter, which notifies the picker item again;
                // that setter never assigns the item, so the two do not call each other in a loop.
                BpNatureBranchement = value.Key;
            }
        }
        #endregion

        /// <summary>
        /// These are plain auto-properties: changes to them raise no notifications and are not
        /// pushed into the model.
        /// </summary>
        public string NumeroAffaire { get; set; }
        public string AdresseTravaux { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
        public int? PuissanceRaccordement { get; set; }
        public TypeIntervention? TypeIntervention { get; set; }
        public TypeTechniqueBranchementEnum TechniqueBranchement { get; set; }
        public TypeTravauxEnum TypeTravaux { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public DateTime? DateRealisationComptage { get; set; }
    }
}
