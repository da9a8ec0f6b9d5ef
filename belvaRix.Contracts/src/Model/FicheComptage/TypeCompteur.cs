/*
 * Describes one meter type, covering technology, pole count, manufacturer codes, name and label,
 * along with its last modification time and a removal flag. An instance can only be built by
 * copying an ITypeCompteur.
 */
using System;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class TypeCompteur : ITypeCompteur
    {
        /// <inheritdoc />
        [DataMember(Order = 1)]
        public Int32 Id { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 2)]
        public Int16 TypeTechnologieCompteur { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 3)]
        public Int16 TypeNombrePole { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 4)]
        public String ConstructeurCode { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 5)]
        public String ConstructeurNom { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 6)]
        public String ConstructeurCodeGinko { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 7)]
        public String Libelle { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 8)]
        public DateTime Modified { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 9)]
        public Boolean Removed { get; set; }

        /// <summary>
        /// This is the only constructor, so new TypeCompteur() does not compile and every instance
        /// comes from an ITypeCompteur. A null argument is accepted and gives an instance with all
        /// defaults: Id 0, null strings, DateTime.MinValue for Modified and Removed false.
        /// </summary>
        public TypeCompteur(ITypeCompteur typeCompteur)
        {
            if (typeCompteur == null)
                return;
            // Copies the nine members one by one; the string members refer to the source's string
            // instances.
            this.Id = typeCompteur.Id;
            this.TypeTechnologieCompteur = typeCompteur.TypeTechnologieCompteur;
            this.TypeNombrePole = typeCompteur.TypeNombrePole;
            this.ConstructeurCode = typeCompteur.ConstructeurCode;
            this.ConstructeurNom = typeCompteur.ConstructeurNom;
            this.ConstructeurCodeGinko = typeCompteur.ConstructeurCodeGinko;
            this.Libelle = typeCompteur.Libelle;
            this.Modified = typeCompteur.Modified;
            this.Removed = typeCompteur.Removed;
        }
    }
}
