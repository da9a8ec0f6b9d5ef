using dralaVia.Mobile.ViewModels.ToDo;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.ToDo
{
    /// <summary>
    /// Used to select the appropriate template to display a ToDo
    /// </summary>
    public class ToDoItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// ToDo template
        /// </summary>
        public DataTemplate DefaultTemplate { get; set; }
        /// <summary>
        /// PA ToDo template
        /// </summary>
        public DataTemplate PATemplate { get; set; }

        /// <summary>
        /// Selects the appropriate template for the ToDo item
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var todoItemViewModel = (ToDoItemViewModel)item;

            if (todoItemViewModel.Type == ToDoType.PointDArret)
                return PATemplate;

            // A template property left unset returns null here.
            return DefaultTemplate;
        }
    }
}
