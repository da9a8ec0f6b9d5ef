/*
 * Control template whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TemplateBase : ControlTemplate
	{
		public TemplateBase()
		{
			// Loads that markup into this template.
			InitializeComponent();
		}
	}
}
