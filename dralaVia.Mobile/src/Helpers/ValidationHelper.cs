using System;
using System.Collections.Generic;
using System.Linq;
using dralaVia.Mobile.Validation.Implementations;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;

namespace dralaVia.Mobile.Helpers
{
    /// <summary>
    /// Shows or clears an inline error on a custom input control. It uses the control's exact
    /// runtime type to find the name of the inner element that displays errors, then passes that
    /// element and the message to InlineError.
    /// </summary>
    public static class ValidationHelper
    {
        private static readonly Dictionary<Type, string> _elementNamesFromTypes = new Dictionary<Type, string>
        {
            { typeof(CustomEntry), "Entry" },
            { typeof(SurroundedEntry), "Entry" },
            { typeof(SurroundedEditor), "Editor" },
            { typeof(SurroundedDropdownList), "ItemsPanel" },
            { typeof(Grid), "ItemsPanel" },
            { typeof(RadioGroupView), "List" }
        };

        public static void CallErrorManager(this object sender, IEnumerable<string> errors)
        {
            // An empty error list passes a null message.
            CallErrorManager(sender, errors.FirstOrDefault());
        }

        public static void CallErrorManager(this object sender, string error)
        {
            ManageErrorMsgFromElementType(sender, error);
        }

        static void ManageErrorMsgFromElementType(this object sender, string msg)
        {
            try
            {
                var @object = (View)sender;

                // The lookup uses the exact type, so a subclass of a listed control is not found.
                // That exception, like any other here, is swallowed and leaves the display
                // unchanged.
                var name = _elementNamesFromTypes[sender.GetType()];

                InlineError.ShowOrRemoveError((View)((Element)@object).FindByName(name), msg);
            }
            catch
            {
                // ignored
            }
        }

    }
}
