/*
 * A display text paired with a key and an automation id for selection lists. The generic form
 * looks up the text by key in a dictionary.
 */
using System.Collections.Generic;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    public class SelectableItem
    {
        public SelectableItem()
        {
        }

        public SelectableItem(string text, object key, string automationId)
        {
            Text = text;
            Key = key;
            AutomationId = automationId;
        }

        public string Text { get; set; }
        public object Key { get; set; }
        public string AutomationId { get; set; }
    }

    public class SelectableItem<T> : SelectableItem
    {
        public SelectableItem(IReadOnlyDictionary<T, string> dictionary, T key, string automationId)
        {
            Key = key;
            // Throws KeyNotFoundException when the key is not in the dictionary.
            Text = dictionary[key];
            AutomationId = automationId;
        }
    }
}
