/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage 
{    
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetageCardStrippedView 
	{
        public MarquagePiquetageCardStrippedView ()
		{
			// Builds the elements declared in XAML; named fields stay null until this runs.
			InitializeComponent();
		}		
	}
}
