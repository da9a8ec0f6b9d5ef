/*
 * Wraps a field label in a content view whose Text bindable property defaults to null and binds
 * two-way unless a binding says otherwise.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.CustomViews.FicheComptage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FcFieldLabel : ContentView
	{
		public static readonly BindableProperty TextProperty =
			BindableProperty.Create(propertyName: "Text",
				returnType: typeof(string),
				declaringType: typeof(FcFieldLabel),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay);

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set
			{
				// An ordinal comparison returns early when the text is unchanged, including null
				// to null, so no value is stored and no change is raised.
				if (string.Equals(Text, value, StringComparison.Ordinal))
					return;

				SetValue(TextProperty, value);
				OnPropertyChanged();
			}
		}

		public FcFieldLabel()
		{
			InitializeComponent();
		}
	}
}
