using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// Card of one marquage-piquetage in the home list: its status tag (label, icon, colour), the
    /// "not synchronised" tag and its kind (study or works).
    /// </summary>
    public class MarquagePiquetageCardViewModel : ViewModelBase
    {
        public MarquagePiquetageCardViewModel(IMarquagePiquetage marquagePiquetage)
        {
            MarquagePiquetage = marquagePiquetage;
        }

        public IMarquagePiquetage MarquagePiquetage { get; }

        public int Id => MarquagePiquetage.Id;

        public int TypeStatutEnum => MarquagePiquetage.Status;

        public bool IsLocal => MarquagePiquetage.SyncStatus is SyncStatus.New or SyncStatus.Modified or SyncStatus.Deleted;

        public string TypeMPForDisplay => MarquagePiquetage.TypeMarquagePiquetage == (int) TypeMarquagePiquetage.Etude ? "Étude" : "Travaux";

        public string StatusLibelle
        {
            get
            {
                switch ((TypeStatusMarquagePiquetageEnum) TypeStatutEnum)
                {
                    case TypeStatusMarquagePiquetageEnum.Valide:
                        return "Validée";
                    case TypeStatusMarquagePiquetageEnum.EnAttente:
                        return "En attente de validation";
                    default:
                        return "Brouillon";
                }
            }
        }

        public AwesomeChar Icon
        {
            get
            {
                switch ((TypeStatusMarquagePiquetageEnum) TypeStatutEnum)
                {
                    case TypeStatusMarquagePiquetageEnum.Valide:
                        return AwesomeChar.FaCheck;
                    case TypeStatusMarquagePiquetageEnum.EnAttente:
                        return AwesomeChar.FaHourglassO;
                    default:
                        return AwesomeChar.MdcPencil;
                }
            }
        }

        public Color StatusColor
        {
            get
            {
                string key;
                switch ((TypeStatusMarquagePiquetageEnum) TypeStatutEnum)
                {
                    case TypeStatusMarquagePiquetageEnum.Valide:
                        key = "GreenSolrenor";
                        break;
                    case TypeStatusMarquagePiquetageEnum.EnAttente:
                        key = "StepButtonTextColorActive";
                        break;
                    default:
                        key = "AffaireTagTextColor";
                        break;
                }

                return Application.Current.Resources.TryGetValue(key, out var color) && color is Color c ? c : Color.Gray;
            }
        }
    }
}
