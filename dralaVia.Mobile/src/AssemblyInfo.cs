using Xamarin.Forms.Xaml;

// Every XAML page of the assembly is compiled at build time (XamlC).
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
