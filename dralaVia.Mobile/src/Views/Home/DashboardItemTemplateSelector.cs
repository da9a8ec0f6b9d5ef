/*
 * Chooses a dashboard cell template from each item's runtime type: milestone view models, partial
 * view models and empty placeholders map to three settable templates, and anything else throws.
 */
using dralaVia.Mobile.ViewModels.Affaires;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.Home
{
    public class DashboardItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AffaireReseauTemplate { get; set; }
        public DataTemplate AffaireBranchementTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item)
            {
                // Cases are tried top to bottom, so an item matching several types gets the first
                // matching template.
                case AffaireJalonsViewModel _:
                    return AffaireBranchementTemplate;
                case AffairePartialViewModel _:
                    return AffaireReseauTemplate;
                case EmptyModel _:
                    return EmptyTemplate;
            }

            // A null item matches no type pattern and also lands here.
            throw new System.ArgumentOutOfRangeException("Unhandled item type in dashboard");
        }
    }
}
