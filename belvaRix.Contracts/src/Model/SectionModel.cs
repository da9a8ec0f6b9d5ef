using System.Collections.Generic;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Titled group of lines to display (e.g. a nature of work and its techniques).
    /// </summary>
    public class SectionModel
    {
        public SectionModel(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public List<string> Data { get; } = new List<string>();
    }
}
