/*
 * Carries one breaker maker's reference data (name, code, modification date, removal flag) as a
 * serializable contract built by copying from any IConstructeurDisjoncteur.
 */
using System;
using System.Runtime.Serialization;

using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class ConstructeurDisjoncteur : IConstructeurDisjoncteur
    {
        [DataMember(Order = 1)] public int Id { get; set; }

        [DataMember(Order = 2)] public string Nom { get; set; }

        [DataMember(Order = 3)] public string CodeGinko { get; set; }

        [DataMember(Order = 4)] public DateTime Modified { get; set; }

        [DataMember(Order = 5)] public bool Removed { get; set; }

        /// <summary>
        /// A null source returns at once rather than throwing, leaving Id 0, the strings null,
        /// Modified at DateTime.MinValue and Removed false.
        /// </summary>
        public ConstructeurDisjoncteur(IConstructeurDisjoncteur construcDisj)
        {
            if (construcDisj == null)
            {
                return;
            }

            Id = construcDisj.Id;
            Nom = construcDisj.Nom;
            CodeGinko = construcDisj.CodeGinko;
            Modified = construcDisj.Modified;
            Removed = construcDisj.Removed;
        }
    }
}
