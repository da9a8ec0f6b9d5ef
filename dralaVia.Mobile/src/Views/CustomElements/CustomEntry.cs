using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// A plain entry of the forms; ValidationHelper shows its errors under it.
    /// </summary>
    public class CustomEntry : Entry
    {
    }
}
