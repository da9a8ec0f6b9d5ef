using belvaRix.Contracts.Enum;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Controles
{
    /// <summary>
    /// Header of a group of inspections sharing a status in the list: inspections to carry out
    /// first, then drafts, then those sent.
    /// </summary>
    public class ControleGroupViewModel
    {
        public ControleGroupViewModel(ControleViewModel first)
        {
            Status = first.Status;
            StatusColor = first.StatusColor;
            switch (first.Status)
            {
                case TypeStatusControle.ARealiser:
                    TextStatus = "À réaliser";
                    Order = 0;
                    break;
                case TypeStatusControle.Brouillon:
                    TextStatus = "Brouillons";
                    Order = 1;
                    break;
                default:
                    TextStatus = "Envoyés";
                    Order = 2 + (int) first.Status;
                    break;
            }
        }

        public TypeStatusControle Status { get; }

        public string TextStatus { get; }

        public Color StatusColor { get; }

        public int Order { get; }

        public override string ToString() => TextStatus;
    }
}
