using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// What the fitted and removed breaker forms share: the breaker model (a copy of the one
    /// given), its maker picked from the referential list, its identifier and key, typed or
    /// scanned, and the temporary connection flag.
    /// </summary>
    public abstract class DisjoncteurViewModelBase : FcPageViewModelBase, IDisjoncteurViewModel
    {
        private PickerItem<string> _selectedConstructeur;

        public event EventHandler<string> ScanAlert;

        protected DisjoncteurViewModelBase(IDisjoncteur other, List<PickerItem<string>> constructeurList)
        {
            Disjoncteur = other != null ? new Disjoncteur(other) : new Disjoncteur();
            ConstructeurList = constructeurList ?? new List<PickerItem<string>>();
        }

        private IDisjoncteur _disjoncteur;

        /// <summary>
        /// Replacing the breaker refreshes every binding, since they all read through it.
        /// </summary>
        protected IDisjoncteur Disjoncteur
        {
            get => _disjoncteur;
            set
            {
                if (Equals(_disjoncteur, value)) return;
                _disjoncteur = value;
                _selectedConstructeur = null;
                OnPropertyChanged(string.Empty);
            }
        }

        public List<PickerItem<string>> ConstructeurList { get; }

        public PickerItem<string> SelectedConstructeur
        {
            get => _selectedConstructeur
                   ?? (_selectedConstructeur = ConstructeurList.FirstOrDefault(a => a.Key == ConstructeurCode));
            set
            {
                if (Equals(_selectedConstructeur, value)) return;
                _selectedConstructeur = value;
                // The "--" entry (key "0") clears the maker.
                var hasValue = value != null && value.Key != "0";
                ConstructeurCode = hasValue ? value.Key : null;
                ConstructeurNom = hasValue ? value.DisplayValue : null;
                OnPropertyChanged();
            }
        }

        public string ConstructeurCode
        {
            get => Disjoncteur.ConstructeurCode;
            set
            {
                if (string.Equals(Disjoncteur.ConstructeurCode, value)) return;
                Disjoncteur.ConstructeurCode = value;
                OnPropertyChanged();
            }
        }

        public string ConstructeurNom
        {
            get => Disjoncteur.ConstructeurNom;
            set
            {
                if (string.Equals(Disjoncteur.ConstructeurNom, value)) return;
                Disjoncteur.ConstructeurNom = value;
                OnPropertyChanged();
            }
        }

        public string Identifiant
        {
            get => Disjoncteur.Identifiant;
            set
            {
                if (string.Equals(Disjoncteur.Identifiant, value)) return;
                Disjoncteur.Identifiant = value;
                OnPropertyChanged();
            }
        }

        public string IdentifiantCle
        {
            get => Disjoncteur.IdentifiantCle;
            set
            {
                if (string.Equals(Disjoncteur.IdentifiantCle, value)) return;
                Disjoncteur.IdentifiantCle = value;
                OnPropertyChanged();
            }
        }

        public bool IsBranchementProvisoire
        {
            get => Disjoncteur.IsBranchementProvisoire;
            set
            {
                if (Disjoncteur.IsBranchementProvisoire == value) return;
                Disjoncteur.IsBranchementProvisoire = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A rejected scan leaves the fields as they are and raises ScanAlert with the reason; a
        /// scan whose key cannot be had still fills the identifier.
        /// </summary>
        public void ApplyScanResult(string scanned)
        {
            var idf = FicheComptageHelper.HandleScanResult(scanned, ScanAlert, this);
            if (idf == null)
                return;

            Identifiant = idf.Item1;
            IdentifiantCle = idf.Item2;
        }
    }
}
