/*
 * Holds one meter's index readings (Bleu, Blanc and Rouge, each split into HP and HC) for binding,
 * and derives a label and a visibility flag for each reading. Each reading property carries
 * DescriptionConditional attributes that pair a label with a key. Its Desc property hands the
 * property lambda and DescriptionKey to DescriptionConditionalHelper, and its IsVisible property
 * is true only when that label is non-empty. Changing DescriptionKey therefore raises change
 * notifications for every derived label and flag.
 */
using System;
using System.Linq.Expressions;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Helpers;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    public class IndexViewModel : ViewModelBase, IIndexViewModel
    {
        private string _descriptionKey;
        public string DescriptionKey
        {
            get => _descriptionKey;
            set
            {
                // Ordinal comparison means only an exact change of key triggers the notifications
                // below; setting the same key again raises nothing.
                if (string.Equals(_descriptionKey, value, StringComparison.Ordinal))
                {
                    return;
                }

                _descriptionKey = value;
                // The Desc and IsVisible properties have no backing fields and raise nothing
                // themselves, so each one must be listed here or the view keeps showing labels and
                // visibility computed for the previous key.
                OnPropertyChanged(nameof(BleuHpDesc));
                OnPropertyChanged(nameof(BleuHpIsVisible));
                OnPropertyChanged(nameof(BleuHcDesc));
                OnPropertyChanged(nameof(BleuHcIsVisible));
                OnPropertyChanged(nameof(BlancHpDesc));
                OnPropertyChanged(nameof(BlancHpIsVisible));
                OnPropertyChanged(nameof(BlancHcDesc));
                OnPropertyChanged(nameof(BlancHcIsVisible));
                OnPropertyChanged(nameof(RougeHpDesc));
                OnPropertyChanged(nameof(RougeHpIsVisible));
                OnPropertyChanged(nameof(RougeHcDesc));
                OnPropertyChanged(nameof(RougeHcIsVisible));
                OnPropertyChanged(nameof(DescriptionKey));
            }
        }

        public IndexViewModel(int? idCompteur, string descriptionKey)
        {
            // With a null idCompteur the constructor returns at once, leaving FkIdCompteur at 0
            // and DescriptionKey unset as well.
            if (idCompteur == null)
            {
                return;
            }

            FkIdCompteur = idCompteur.Value;
            DescriptionKey = descriptionKey;
        }

        /// <summary>
        /// index is read in the chained call before this body runs, so it must not be null; when
        /// its FkIdCompteur is null the chained constructor returns early and only the six readings
        /// below are copied.
        /// </summary>
        public IndexViewModel(IIndex index, string descriptionKey) : this(index.FkIdCompteur, descriptionKey)
        {
            BlancHp = index.BlancHp;
            BlancHc = index.BlancHc;
            BleuHp = index.BleuHp;
            BleuHc = index.BleuHc;
            RougeHp = index.RougeHp;
            RougeHc = index.RougeHc;
        }

        private int _fkIdCompteurViewModel;
        public int FkIdCompteur
        {
            get => _fkIdCompteurViewModel;
            set
            {
                // Unchanged ids raise no notification.
                if (_fkIdCompteurViewModel == value)
                {
                    return;
                }

                _fkIdCompteurViewModel = value;
                OnPropertyChanged();
            }
        }

 
        private int? _bleuHpIndex;
        /// <summary>
        /// Of the keys shown, the Bleu fields cover the most: BleuHp is the only reading with an
        /// entry under SimpleTarif and Base, and BleuHc joins it under DoubleTarif and Double.
        /// </summary>
        [DescriptionConditional("BASE", "SimpleTarif")]
        [DescriptionConditional("HP", "DoubleTarif")]
        [DescriptionConditional("Bleu HP", "Tempo")]
        [DescriptionConditional("Bleu HP", "EJP")]
        [DescriptionConditional("INDEX DISTRIB", "Base")]
        [DescriptionConditional("HP DISTRIB", "Double")]
        [DescriptionConditional("HP BASSE DISTRIB", "QuatrePostes")]
        public int? BleuHp
        {
            get => _bleuHpIndex;
            set
            {
                // The guard skips notification when the value is unchanged, including null to
                // null, as in every reading setter below.
                if (_bleuHpIndex == value)
                {
                    return;
                }

                _bleuHpIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The property is passed as a lambda together with DescriptionKey, so the label depends on
        /// this property's attributes and the current key, not on the reading's value alone.
        /// </summary>
        public string BleuHpDesc => DescriptionConditionalHelper.GetDescriptionConditional(() => BleuHp, DescriptionKey);
        /// <summary>
        /// A null or empty label from the helper hides the field in the view.
        /// </summary>
        public bool BleuHpIsVisible => !string.IsNullOrEmpty(BleuHpDesc);

        private int? _bleuHcIndex;
        [DescriptionConditional("HC", "DoubleTarif")]
        [DescriptionConditional("Bleu HC", "Tempo")]
        [DescriptionConditional("Bleu HC", "EJP")]
        [DescriptionConditional("HC DISTRIB", "Double")]
        [DescriptionConditional("HC BASSE DISTRIB", "QuatrePostes")]
        public int? BleuHc
        {
            get => _bleuHcIndex;
            set
            {
                if (_bleuHcIndex == value)
                {
                    return;
                }

                _bleuHcIndex = value;
                OnPropertyChanged();
            }
        }

        public string BleuHcDesc => DescriptionConditionalHelper.GetDescriptionConditional(() => BleuHc, DescriptionKey);
        public bool BleuHcIsVisible => !string.IsNullOrEmpty(BleuHcDesc);

        private int? _blancHpIndex;
        /// <summary>
        /// The Blanc fields add QuatrePostes to the Tempo and EJP keys, so under DoubleTarif or
        /// SimpleTarif they have no entry.
        /// </summary>
        [DescriptionConditional("Blanc HP", "Tempo")]
        [DescriptionConditional("Blanc HP", "EJP")]
        [DescriptionConditional("HP HAUTE DISTRIB", "QuatrePostes")]
        public int? BlancHp
        {
            get => _blancHpIndex;
            set
            {
                if (_blancHpIndex == value)
                {
                    return;
                }

                _blancHpIndex = value;
                OnPropertyChanged();
            }
        }

        public string BlancHpDesc => DescriptionConditionalHelper.GetDescriptionConditional(() => BlancHp, DescriptionKey);
        public bool BlancHpIsVisible => !string.IsNullOrEmpty(BlancHpDesc);

        private int? _blancHcIndex;
        [DescriptionConditional("Blanc HC", "Tempo")]
        [DescriptionConditional("Blanc HC", "EJP")]
        [DescriptionConditional("HC HAUTE DISTRIB", "QuatrePostes")]
        public int? BlancHc
        {
            get => _blancHcIndex;
            set
            {
                if (_blancHcIndex == value)
                {
                    return;
                }

                _blancHcIndex = value;
                OnPropertyChanged();
            }
        }

        public string BlancHcDesc => DescriptionConditionalHelper.GetDescriptionConditional(() => BlancHc, DescriptionKey);
        public bool BlancHcIsVisible => !string.IsNullOrEmpty(BlancHcDesc);

        private int? _rougeHpIndez;
        /// <summary>
        /// The Rouge fields are tagged only for Tempo and EJP, the narrowest set of keys among the
        /// six readings.
        /// </summary>
        [DescriptionConditional("Rouge HP", "Tempo")]
        [DescriptionConditional("Rouge HP", "EJP")]
        public int? RougeHp
        {
            get => _rougeHpIndez;
            set
            {
                if (_rougeHpIndez == value)
                {
                    return;
                }

                _rougeHpIndez = value;
                OnPropertyChanged();
            }
        }

        public string RougeHpDesc => DescriptionConditionalHelper.GetDescriptionConditional(() => RougeHp, DescriptionKey);
        public bool RougeHpIsVisible => !string.IsNullOrEmpty(RougeHpDesc);

        private int? _rougeHcIndex;
        [DescriptionConditional("Rouge HC", "Tempo")]
        [DescriptionConditional("Rouge HC", "EJP")]
        public int? RougeHc
        {
            get => _rougeHcIndex;
            set
            {
                if (_rougeHcIndex == value)
                {
                    return;
                }

                _rougeHcIndex = value;
                OnPropertyChanged();
            }
        }

        public string RougeHcDesc => DescriptionConditionalHelper.GetDescriptionConditional(() => RougeHc, DescriptionKey);
        public bool RougeHcIsVisible => !string.IsNullOrEmpty(RougeHcDesc);
    }
}
