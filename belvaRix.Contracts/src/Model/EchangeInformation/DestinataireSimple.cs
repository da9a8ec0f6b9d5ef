using belvaRix.Contracts.Enum.Echanges;
using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.EchangeInformation
{
    /// <summary>
    /// Destinataire
    /// </summary>
    [DataContract]
    public class DestinataireSimple
    {
        /// <summary>
        /// null when the recipient is not tied to an intervenant.
        /// </summary>
        [DataMember(Order = 1)]
        public Guid? Intervenant { get; set; }

        [DataMember(Order = 2)]
        public string Mail { get; set; }

        [DataMember(Order = 3)]
        public TypeCategorieDestinataireEnum? Role { get; set; }

        /// <summary>
        /// Used in Key, so two recipients differing only here are distinct entries.
        /// </summary>
        [DataMember(Order = 4)]
        public bool IsInterne { get; set; }

        [DataMember(Order = 5)]
        public bool IsBal { get; set; }

        [DataMember(Order = 6)]
        public string Libelle { get; set; }

        /// <summary>
        /// Utilisé dans les pages alors utilisé en MVVM (Bind), Cf. EchangeNewEditViewModel et EchangeNewEdit.xaml
        /// </summary>
        public string Key => $"{this.Role}:{this.IsInterne}:{this.Intervenant}:{this.IsBal}";

        /// <summary>
        /// Utilisée dans les pages alors utilisé en MVVM (Bind), Cf. EchangeNewEditViewModel et EchangeNewEdit.xaml
        /// </summary>
        public string Value
        {
            // Role text followed by a space only when Role is set. With Role null, Libelle "X" and
            // Mail "m" this gives "X (m)".
            get
            {
                string roleDescription = string.Empty;
                if (this.Role.HasValue)
                    roleDescription = $"{this.Role.Description()} ";
                return $"{roleDescription}{this.Libelle} ({this.Mail})";
            }
        }
    }
}
