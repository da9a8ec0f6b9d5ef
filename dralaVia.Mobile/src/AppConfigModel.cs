using System.Xml.Serialization;

namespace dralaVia.Mobile
{
    /// <summary>
    /// What App.LoadConfiguration reads from the embedded AppConfig.xml.
    /// </summary>
    [XmlRoot("AppConfigModel")]
    public class AppConfigModel
    {
        /// <summary>
        /// Server address; empty keeps the default one.
        /// </summary>
        public string Url { get; set; }
    }
}
