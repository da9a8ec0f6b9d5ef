/*
 * Holds the display state for one site control item in a list, layered over the record data that
 * the base ControleChantierViewModel keeps. The base constructor always runs first. This means
 * that when SetProperties runs, it can read base values such as Entreprise, Status, SyncStatus and
 * the Taux ratios. From those it derives labels, percentages, visibility flags, opacity and a
 * status color. Only the two constructors that take lookup dictionaries call SetProperties. The
 * other constructors leave every display property at its default. Each bindable property raises
 * OnPropertyChanged only when the new value differs from the stored one.
 */
using System;
using System.Collections.Generic;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Controles
{
    /// <summary>
    /// The derived properties are computed once, at construction. Nothing in this class recomputes
    /// them if the underlying base values change later.
    /// </summary>
    public class ControleViewModel : ControleChantierViewModel
    {
        /// <summary>
        /// Sets no display property, so the strings stay null and Opacity stays 0.
        /// </summary>
        public ControleViewModel()
        {
        }

        /// <summary>
        /// This constructor and the next one only initialize the base, so none of the display text
        /// below is computed.
        /// </summary>
        public ControleViewModel(
            IGammeControle gamme,
            int niveau) : base(gamme, niveau)
        {
        }

        public ControleViewModel(
            IGammeControle gamme,
            IControleChantierControle ctl) : base(gamme, ctl)
        {
        }

        /// <summary>
        /// Base state comes from ctl alone, so TextNomGamme stays null here. The IAffaire argument
        /// is passed to SetProperties, which expects an IAffaireMinimum.
        /// </summary>
        public ControleViewModel(IControleChantierControle ctl,
            IReadOnlyDictionary<string, string> serviceProviders,
            IAffaire affaire)
            : base(ctl)
        {
            SetProperties(serviceProviders, affaire);

            // Reassigns the four progress values using the same expressions SetProperties just
            // applied. The setters skip equal values, so no second change notification is raised.
            ProgressCompletudeText = $"{(int)(TauxCompletudeGlobal * 100)}%";
            ProgressConformiteText = $"{(int)(TauxControleConformiteOuvrage * 100)}%";
            ProgressCompletude = TauxCompletudeGlobal * 100;
            ProgressConformite = TauxControleConformiteOuvrage;
        }

        /// <summary>
        /// The base constructor has populated FkIdGammeControle before the gamme name lookup below
        /// reads it.
        /// </summary>
        public ControleViewModel(IGammeControle gamme,
            IControleChantierControle ctl,
            IReadOnlyDictionary<string, string> serviceProviders,
            IReadOnlyDictionary<int, string> gammeMapping,
            IAffaireMinimum affaire) : base(gamme, ctl)
        {
            // Example: if FkIdGammeControle is 7 and the mapping has no key 7, the label falls
            // back to the placeholder text.
            TextNomGamme = gammeMapping.ContainsKey(FkIdGammeControle)
                ? gammeMapping[FkIdGammeControle]
                : "<NOM GAMME>";

            SetProperties(serviceProviders, affaire);
        }

        /// <summary>
        /// Reads only state already set by the base constructor. The serviceProviders dictionary
        /// and the affaire argument are dereferenced without null checks.
        /// </summary>
        private void SetProperties(
            IReadOnlyDictionary<string, string> serviceProviders,
            IAffaireMinimum affaire)
        {
            // The placeholder remains when the provider code is empty or absent from the
            // dictionary.
            TextNomPrestataire = "<NOM>";
            // Tests for a null or empty Entreprise before the dictionary is queried with it as a
            // key.
            if (!string.IsNullOrEmpty(Entreprise) && serviceProviders.ContainsKey(Entreprise))
            {
                TextNomPrestataire = serviceProviders[Entreprise];
            }

            // A null Date makes the conditional access yield null, which interpolates as nothing,
            // leaving the author name followed by " le ". In the custom format, "/" is the
            // culture's date separator.
            TextAuthor = $"{Author} le {Date?.ToString("dd/MM/yy")}";
            TextPrestation = TypePrestation.TypeLiaisonToString();
            TextNiveau = NiveauForDisplay;
            // The cast truncates toward zero. For example, a TauxConformite of 0.678 gives 67.8,
            // which becomes 67 and then "67%".
            ProgressOverall = $"{(int)(TauxConformite * 100)}%";

            // Example: a CountBloquant of 3 shows "3 NC Bloquantes", and 1 shows "1 NC Bloquante"
            // because the null suffix interpolates as empty. At 0 the text is not assigned and
            // keeps its previous value.
            PointBloquantVisibility = CountBloquant > 0;
            if (CountBloquant > 0)
            {
                TextNonConformitesBloquantes = $"{CountBloquant} NC Bloquante{(CountBloquant > 1 ? "s" : null)}";
            }

            // ProgressCompletude is scaled to 0–100, while ProgressConformite keeps the unscaled
            // ratio, so views bound to them read different ranges.
            ProgressCompletudeText = $"{(int)(TauxCompletudeGlobal * 100)}%";
            ProgressConformiteText = $"{(int)(TauxControleConformiteOuvrage * 100)}%";
            ProgressCompletude = TauxCompletudeGlobal * 100;
            ProgressConformite = TauxControleConformiteOuvrage;

            // The conformity section is shown only for level 1.
            ConformiteVisibility = Niveau == 1;
            IsReseau = affaire.TypeDossier == (int)belvaRix.Models.TypeDossierEnum.Reseau;
            AffaireNumero = affaire.NumAffaire;

            // Despite its name, isSynced is true when the item is not yet in the Synced state.
            // Such items are drawn faded.
            var isSynced = SyncStatus != SyncStatus.Synced;
            // The float literal widens to double, so the stored value is about 0.6499999762 rather
            // than exactly 0.65.
            Opacity = isSynced ? 0.65f : 1;

            // The status text depends on both the status and the pending-sync flag, except for
            // ARealiser, which ignores sync.
            switch (Status)
            {
                case TypeStatusControle.Brouillon:
                    TextStatus = isSynced ? "Brouillon en attente de synchronisation" : "Brouillon";
                    StatusColor = ThemeColors.MaterialOrange500;
                    break;
                case TypeStatusControle.ARealiser:
                    TextStatus = "A réaliser";
                    StatusColor = ThemeColors.MaterialRed500;
                    break;
                // Any status other than Brouillon and ARealiser falls here and is shown in green
                // as sent.
                default:
                    TextStatus = isSynced ? "Envoi en attente de synchronisation" : "Envoyé";
                    StatusColor = ThemeColors.MaterialGreen500;
                    break;
            }
        }

        /// <summary>
        /// Every property below follows one pattern: compare, return early on equality, store, then
        /// notify. Assigning the same value twice therefore raises at most one notification. The
        /// static string.Equals is ordinal and accepts nulls.
        /// </summary>
        private string _progressConformiteText;
        public string ProgressConformiteText
        {
            get => _progressConformiteText;
            set
            {
                if (string.Equals(_progressConformiteText, value))
                {
                    return;
                }

                _progressConformiteText = value;
                OnPropertyChanged(nameof(ProgressConformiteText));
            }
        }

        private string _progressCompletudeText;
        public string ProgressCompletudeText
        {
            get => _progressCompletudeText;
            set
            {
                if (string.Equals(_progressCompletudeText, value))
                {
                    return;
                }

                _progressCompletudeText = value;
                OnPropertyChanged(nameof(ProgressCompletudeText));
            }
        }

        private string _textStatus;
        public string TextStatus
        {
            get => _textStatus;
            set
            {
                if (string.Equals(_textStatus, value))
                {
                    return;
                }

                _textStatus = value;
                OnPropertyChanged(nameof(TextStatus));
            }
        }

        /// <summary>
        /// Color values are compared with ==, so assigning an equal color does not notify.
        /// </summary>
        private Color _statusColor;
        public Color StatusColor
        {
            get => _statusColor;
            set
            {
                if (_statusColor == value)
                {
                    return;
                }

                _statusColor = value;
                OnPropertyChanged(nameof(StatusColor));
            }
        }

        /// <summary>
        /// Exact double comparison is used. The value written from SetProperties is either 1 or the
        /// widened 0.65f, so repeated writes of the same state compare equal.
        /// </summary>
        private double _opacity;
        public double Opacity
        {
            get => _opacity;
            set
            {
                if (_opacity == value)
                {
                    return;
                }

                _opacity = value;
                OnPropertyChanged(nameof(Opacity));
            }
        }

        /// <summary>
        /// Bound to whether the blocking nonconformity banner is shown. It is true exactly when
        /// CountBloquant is above zero.
        /// </summary>
        private bool _pointBloquantVisibility;
        public bool PointBloquantVisibility
        {
            get => _pointBloquantVisibility;
            set
            {
                if (_pointBloquantVisibility == value)
                {
                    return;
                }

                _pointBloquantVisibility = value;
                OnPropertyChanged(nameof(PointBloquantVisibility));
            }
        }


        /// <summary>
        /// Stays null when CountBloquant is 0, because SetProperties assigns it only for positive
        /// counts.
        /// </summary>
        private string _textNcBloquantes;
        public string TextNonConformitesBloquantes
        {
            get => _textNcBloquantes;
            set
            {
                if (string.Equals(_textNcBloquantes, value))
                {
                    return;
                }

                _textNcBloquantes = value;
                OnPropertyChanged(nameof(TextNonConformitesBloquantes));
            }
        }

        /// <summary>
        /// True only when Niveau is 1, as set in SetProperties.
        /// </summary>
        private bool _conformiteVisibility;
        public bool ConformiteVisibility
        {
            get => _conformiteVisibility;
            set
            {
                if (_conformiteVisibility == value)
                {
                    return;
                }

                _conformiteVisibility = value;
                OnPropertyChanged(nameof(ConformiteVisibility));
            }
        }

        /// <summary>
        /// decimal.Equals compares numeric value, not scale. For example, 0.5m and 0.50m are equal,
        /// so switching between them raises no notification.
        /// </summary>
        private decimal _progressConformite;
        public decimal ProgressConformite
        {
            get => _progressConformite;
            set
            {
                if (decimal.Equals(_progressConformite, value))
                {
                    return;
                }

                _progressConformite = value;
                OnPropertyChanged(nameof(ProgressConformite));
            }
        }

        /// <summary>
        /// Holds TauxCompletudeGlobal times 100. For example, a ratio of 0.25 stores 25.
        /// </summary>
        private decimal _progressCompletude;
        public decimal ProgressCompletude
        {
            get => _progressCompletude;
            set
            {
                if (decimal.Equals(_progressCompletude, value))
                {
                    return;
                }

                _progressCompletude = value;
                OnPropertyChanged(nameof(ProgressCompletude));
            }
        }

        /// <summary>
        /// Formatted from TauxConformite with the truncating cast, so 0.999 shows as "99%".
        /// </summary>
        private string _progressOverall;
        public string ProgressOverall
        {
            get => _progressOverall;
            set
            {
                if (string.Equals(_progressOverall, value))
                {
                    return;
                }

                _progressOverall = value;
                OnPropertyChanged(nameof(ProgressOverall));
            }
        }

        private string _textAuthor;
        public string TextAuthor
        {
            get => _textAuthor;
            set
            {
                if (string.Equals(_textAuthor, value))
                {
                    return;
                }

                _textAuthor = value;
                OnPropertyChanged(nameof(TextAuthor));
            }
        }

        private string _textDate;
        public string TextDate
        {
            get => _textDate;
            set
            {
                if (string.Equals(_textDate, value))
                {
                    return;
                }

                _textDate = value;
                OnPropertyChanged(nameof(TextDate));
            }
        }

        /// <summary>
        /// Only the constructor that receives gammeMapping assigns it, either with the mapped name
        /// or with the placeholder.
        /// </summary>
        private string _textNomGamme;
        public string TextNomGamme
        {
            get => _textNomGamme;
            set
            {
                if (string.Equals(_textNomGamme, value))
                {
                    return;
                }

                _textNomGamme = value;
                OnPropertyChanged(nameof(TextNomGamme));
            }
        }

        /// <summary>
        /// Either the name found in serviceProviders for Entreprise, or "&lt;NOM&gt;".
        /// </summary>
        private string _textNomPrestataire;
        public string TextNomPrestataire
        {
            get => _textNomPrestataire;
            set
            {
                if (string.Equals(_textNomPrestataire, value))
                {
                    return;
                }

                _textNomPrestataire = value;
                OnPropertyChanged(nameof(TextNomPrestataire));
            }
        }

        private string _textNumeroAffaire;
        public string TextNumeroAffaire
        {
            get => _textNumeroAffaire;
            set
            {
                if (string.Equals(_textNumeroAffaire, value))
                {
                    return;
                }
                _textNumeroAffaire = value;
                OnPropertyChanged(nameof(TextNumeroAffaire));
            }
        }

        /// <summary>
        /// Filled from TypePrestation through TypeLiaisonToString in SetProperties.
        /// </summary>
        private string _textPrestation;
        public string TextPrestation
        {
            get => _textPrestation;
            set
            {
                if (string.Equals(_textPrestation, value))
                {
                    return;
                }

                _textPrestation = value;
                OnPropertyChanged(nameof(TextPrestation));
            }
        }

        private string _textNiveau;
        public string TextNiveau
        {
            get => _textNiveau;
            set
            {
                if (string.Equals(_textNiveau, value))
                {
                    return;
                }

                _textNiveau = value;
                OnPropertyChanged(nameof(TextNiveau));
            }
        }

        private int _order;
        public int Order
        {
            get => _order;
            set
            {
                if (_order == value)
                {
                    return;
                }

                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        /// <summary>
        /// True when the affaire's TypeDossier equals the Reseau value of TypeDossierEnum after the
        /// enum is cast to int.
        /// </summary>
        private bool _isReseau;
        public bool IsReseau
        {
            get => _isReseau;
            set
            {
                if (_isReseau == value)
                {
                    return;
                }

                _isReseau = value;
                OnPropertyChanged(nameof(IsReseau));
            }
        }
    }
}
