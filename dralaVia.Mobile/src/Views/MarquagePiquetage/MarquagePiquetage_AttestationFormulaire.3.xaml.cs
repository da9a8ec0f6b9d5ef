/*
 * Code-behind for a Xamarin.Forms page derived from ContentPageBase, whose constructor builds the
 * controls declared in its XAML markup.
 */
using belvaRix.Contracts.DTOs;
using dralaVia.Mobile.Services.Interfaces;
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views;
using dralaVia.Mobile.Views.Utils;
using Flurl;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    public partial class MarquagePiquetage_AttestationFormulaire : ContentPageBase
    {
        public MarquagePiquetage_AttestationFormulaire()
        {
            // Named XAML elements stay unset until this generated call runs.
            InitializeComponent();
        }
    }
}
