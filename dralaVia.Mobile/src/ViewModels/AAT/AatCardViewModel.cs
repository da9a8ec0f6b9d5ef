/*
 * Wraps one attestation record for display as a list card, turning its integer status,
 * modification date and author into display text, a color and an icon. The status label and color
 * come from the status enum's GetString and GetColor extensions, and the color key is looked up in
 * the application's resource dictionary. The icon is set once in the constructor and is not
 * recomputed afterwards.
 */
using System.Text;
using Autofac;
using belvaRix.Contracts.Enum.AAT;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.ViewModels;
using Flurl.Util;
using Xamarin.Forms;
using dralaVia.Mobile.Views.CustomElements;

namespace dralaVia.Mobile.ViewModels.AAT
{
    public class AatCardViewModel : ViewModelBase
    {
        public string TrancheName => _aat.TrancheName;

        /// <summary>
        /// Formats the modification timestamp as day/month/year and 24-hour time after the fixed
        /// prefix.
        /// </summary>
        public string AttestationForDisplay => $"Attestation du {_aat?.Modified:dd/MM/yyyy à HH:mm}";
        public string AuthorForDisplay => $"Rédigée par {_aat?.Author}";

        public string StatusLibelle
        {
            get
            {
                if (_aat == null)
                {
                    return string.Empty;
                }
                return ((TypeStatusAttestationAchevementTravauxEnum)_aat.Status).GetString();
            }
        }

        public Color StatusColor
        {
            get
            {
                if (_aat == null)
                {
                    return Color.Gray;
                }

                // GetColor yields a resource key, so that key must name a Color entry in the
                // application resources or the lookup or cast fails.
                return (Color) Xamarin.Forms.Application.Current.Resources[((TypeStatusAttestationAchevementTravauxEnum)_aat.Status).GetColor()];
            }
        }

        private AwesomeChar _icon;
        public AwesomeChar Icon
        {
            get => _icon;
            set
            {
                if (_icon == value)
                {
                    return;
                }

                _icon = value;
                OnPropertyChanged();
            }
        }

        public int TypeStatutEnum => _aat.Status;

        public int Id => _aat.Id;

        private readonly IAttestationAchevementTravaux _aat;
        public AatCardViewModel(IAttestationAchevementTravaux aat)
        {
            _aat = aat;

            // A signed status gets a check and a draft gets a pencil. Any other status value,
            // including ones outside the enum, falls through to the cross.
            if (_aat.Status == (int)TypeStatusAttestationAchevementTravauxEnum.Signee)
            {
                Icon = AwesomeChar.FaCheck;
            } 
            else 
            {
                Icon = _aat.Status == (int) TypeStatusAttestationAchevementTravauxEnum.Brouillon ? AwesomeChar.MdcPencil : AwesomeChar.FaTimes;
            }
        }
    }
}
