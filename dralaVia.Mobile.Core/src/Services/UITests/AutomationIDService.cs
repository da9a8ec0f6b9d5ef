/*
 * Holds values for UI test automation under string keys, with text ids and integer counts kept in
 * two separate dictionaries.
 */
using System.Collections.Generic;

namespace dralaVia.Mobile.Core.Services.UITests
{
    public class AutomationIDService
    {
        Dictionary<string, string> IdDictionary { get; set; } = new Dictionary<string, string>();

        Dictionary<string, int> CountDictionary { get; set; } = new Dictionary<string, int>();

        public AutomationIDService()
        {
        }

        public void Add(string key, string value) => IdDictionary[key] = value;
        public void Add(string key, int value)
        {
            if (CountDictionary.ContainsKey(key)) CountDictionary[key] = value;
            else CountDictionary.Add(key, value);
        }
        /// <summary>
        /// The list is stored as one comma-joined string, so Get returns "a,b" for ["a","b"].
        /// </summary>
        public void Add(string key, IList<string> value) => IdDictionary[key] = string.Join(",", value);
        /// <summary>
        /// Removes only the text id; a count under the same key stays.
        /// </summary>
        public void Delete(string key) => IdDictionary.Remove(key);

        public string Get(string key)
        {
            // An unknown key throws KeyNotFoundException, unlike GetCount, which returns 0.
            return IdDictionary[key];
        }

        public int GetCount(string key)
        {
            try
            {
                return CountDictionary[key];
            }
            catch (KeyNotFoundException)
            {
                return 0;
            }
        }
    }
}
