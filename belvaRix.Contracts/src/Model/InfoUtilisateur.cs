using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Information shown to the user at start-up.
    /// </summary>
    [DataContract]
    public class InfoUtilisateur : IInfoUtilisateur
    {
        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Title { get; set; }
        [DataMember(Order = 3)] public string HtmlText { get; set; }
        [DataMember(Order = 4)] public bool UpdateBlockUser { get; set; }
    }
}
