/*
 * Holds one site-control record and a few fields of its parent affaire as bindable properties. The
 * second constructor copies values from an IControleChantierControle and an optional IAffaire, and
 * works out a display name for the company from the affaire's intervenants. Each property setter
 * stores a new value and calls OnPropertyChanged only when the value actually differs. Neither
 * constructor sets Date or FkIdValideurVoulu, so they keep their defaults until assigned.
 */
using belvaRix.Models;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Traits;

using System;
using System.Linq;

namespace dralaVia.Mobile.Core.ViewModels
{
    public class ControleChantierStarterViewModel : ViewModelBase, IAndroidBundlable
    {
        /// <summary>
        /// Leaves every property at its field default: Id is int.MinValue, Date is
        /// DateTime.MinValue, strings and FkIdValideurVoulu are null, and the other numbers and
        /// flags are zero or false.
        /// </summary>
        public ControleChantierStarterViewModel()
        {

        }

        /// <summary>
        /// ctl is read directly and must not be null, while aff may be null. Each assignment goes
        /// through a setter, so change notifications fire during construction.
        /// </summary>
        public ControleChantierStarterViewModel(IControleChantierControle ctl, IAffaire aff)
        {
            this.Id = ctl.Id;
            this.AffaireId = ctl.FkIdAffaire;
            this.IdGamme = ctl.FkIdGammeControle;
            this.Niveau = ctl.Niveau;
            this.Entreprise = ctl.Entreprise;
            this.Libelle = ctl.Libelle;
            // A null aff, or one whose TypeDossier is null, falls back to the Reseau value.
            // IsReseau is computed on its own from aff, so a null aff gives AffaireTypeDossier
            // equal to Reseau with IsReseau false.
            this.AffaireTypeDossier = aff?.TypeDossier ?? (int)TypeDossierEnum.Reseau;
            this.AffaireNumero = aff?.NumAffaire;
            this.AffaireLibelle = aff?.Libelle;
            this.IsReseau = aff?.TypeDossier == (int)TypeDossierEnum.Reseau;
            // EntrepriseString is set only when the affaire has at least one intervenant.
            // Otherwise it stays null.
            if (aff?.IntervenantsAffaire?.Any() == true)
            {
                // Finds the intervenant whose Id matches the control's Entreprise value. If none
                // matches, interv is null and both branches below yield null.
                var interv = aff.IntervenantsAffaire.FirstOrDefault(b => b.Id == ctl.Entreprise);
                // Uses the intervenant's company name, or NomPrenom when that name is null, empty
                // or whitespace. For example, an Entreprise of " " with NomPrenom "A B" gives "A
                // B".
                this.EntrepriseString = string.IsNullOrWhiteSpace(interv?.Entreprise) ? interv?.NomPrenom : interv.Entreprise;
            }
            this.Tranche = ctl.Tranche;
            this.TypePrestation = ctl.TypePrestation;
        }

        int affaireTypeDossier;
        public int AffaireTypeDossier
        {
            get
            {
                return this.affaireTypeDossier;
            }

            set
            {
                // Every setter follows this pattern: an unchanged value returns early, so bindings
                // are refreshed only on a real change.
                if (this.affaireTypeDossier == value)
                {
                    return;
                }

                this.affaireTypeDossier = value;
                this.OnPropertyChanged();
            }
        }

        int affaireId;
        public int AffaireId
        {
            get
            {
                return this.affaireId;
            }

            set
            {
                if (this.affaireId == value)
                {
                    return;
                }

                this.affaireId = value;
                this.OnPropertyChanged();
            }
        }

        int idGamme;
        public int IdGamme
        {
            get
            {
                return this.idGamme;
            }

            set
            {
                if (this.idGamme == value)
                {
                    return;
                }

                this.idGamme = value;
                this.OnPropertyChanged();
            }
        }

        int niveau;
        public int Niveau
        {
            get
            {
                return this.niveau;
            }

            set
            {
                if (this.niveau == value)
                {
                    return;
                }

                this.niveau = value;
                this.OnPropertyChanged();
            }
        }

        string entreprise;
        public string Entreprise
        {
            get
            {
                return this.entreprise;
            }

            set
            {
                // string.Equals(string, string) is an ordinal, case-sensitive comparison, and two
                // nulls count as equal. So "abc" replacing "ABC" still raises a notification.
                if (string.Equals(this.entreprise, value))
                {
                    return;
                }

                this.entreprise = value;
                this.OnPropertyChanged();
            }
        }

        string entrepriseString;
        public string EntrepriseString
        {
            get
            {
                return this.entrepriseString;
            }

            set
            {
                if (string.Equals(this.entrepriseString, value))
                {
                    return;
                }

                this.entrepriseString = value;
                this.OnPropertyChanged();
            }
        }

        int tranche;
        public int Tranche
        {
            get
            {
                return this.tranche;
            }

            set
            {
                if (this.tranche == value)
                {
                    return;
                }

                this.tranche = value;
                this.OnPropertyChanged();
            }
        }

        int typePrestation;
        public int TypePrestation
        {
            get
            {
                return this.typePrestation;
            }

            set
            {
                if (this.typePrestation == value)
                {
                    return;
                }

                this.typePrestation = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, and neither constructor assigns it.
        /// </summary>
        DateTime date = DateTime.MinValue;
        public DateTime Date
        {
            get
            {
                return this.date;
            }

            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so the same instant given
                // as local or UTC counts as unchanged.
                if (DateTime.Equals(this.date, value))
                {
                    return;
                }

                this.date = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts at int.MinValue, and only the second constructor overwrites it with the control's
        /// Id.
        /// </summary>
        int id = int.MinValue;
        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged();
            }
        }

        string affaireNumero;
        public string AffaireNumero
        {
            get
            {
                return this.affaireNumero;
            }

            set
            {
                if (string.Equals(this.affaireNumero, value))
                {
                    return;
                }

                this.affaireNumero = value;
                this.OnPropertyChanged();
            }
        }

        string affaireLibelle;
        public string AffaireLibelle
        {
            get
            {
                return this.affaireLibelle;
            }

            set
            {
                if (string.Equals(this.affaireLibelle, value))
                {
                    return;
                }

                this.affaireLibelle = value;
                this.OnPropertyChanged();
            }
        }

        string libelle;
        public string Libelle
        {
            get
            {
                return this.libelle;
            }

            set
            {
                if (string.Equals(this.libelle, value))
                {
                    return;
                }

                this.libelle = value;
                this.OnPropertyChanged();
            }
        }

        Guid? fkIdValideurVoulu;
        public Guid? FkIdValideurVoulu
        {
            get
            {
                return this.fkIdValideurVoulu;
            }

            set
            {
                // This resolves to the static object.Equals on boxed nullables: two nulls are
                // equal, null against a value is not, and two values compare as Guids.
                if (Guid.Equals(this.fkIdValideurVoulu, value))
                {
                    return;
                }

                this.fkIdValideurVoulu = value;
                this.OnPropertyChanged();
            }
        }

        bool isReseau;
        public bool IsReseau
        {
            get
            {
                return this.isReseau;
            }

            set
            {
                // Stored apart from AffaireTypeDossier, so later changes to one leave the other as
                // it was.
                if (this.isReseau == value)
                {
                    return;
                }

                this.isReseau = value;
                this.OnPropertyChanged();
            }
        }
    }
}
