using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;

namespace dralaVia.Mobile.Views.FicheComptage
{
    // The named elements that the layout built in FicheComptagePoseDisjoncteur.cs fills in.
    public partial class FicheComptagePoseDisjoncteur
    {
        private SurroundedDropdownList ConstructeurElement;
        private SurroundedEntry IdentifiantElement;
        private SurroundedEntry IdentifiantCleElement;
        private ScanButton ScanButton;
        private SurroundedDropdownList TypeEmplacementElement;
        private SurroundedDropdownList TypeNbPoleElement;
        private SurroundedDropdownList TypeCalibreElement;
        private SurroundedDropdownList TypeReglageElement;
        private SurroundedDropdownList TypeNatureProtectionElement;
    }
}
