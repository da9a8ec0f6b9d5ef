/*
 * Turns the flag-style enum values and the network-operator list of an IMarquagePiquetage into
 * display strings and titled SectionModel groups. The interface overloads cast the stored numeric
 * fields to their enums and pass them to the enum overloads. Those overloads walk the EnumToString
 * lookup tables and keep each entry whose key shares a set bit with the value. Results follow the
 * table order, not the order in which the bits were set.
 */
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using System.Collections.Generic;
using System.Linq;

namespace belvaRix.Contracts.Extensions
{
    /// <summary>
    /// Conversion des ennumérations des marquages de piquetages en des listes de string, afin de pouvoir afficher les informations en cours.
    /// </summary>
    public static class MarquagePiquetageExtensions
    {
        public static IList<string> TypeElementList(this IMarquagePiquetage marquage)
        {
            return TypeElementList((TypeElementPrisEnCompteEnum)marquage.TypeElementPrisEnCompteEnum);
        }

        /// <summary>
        /// A table key is kept when any of its bits overlaps the value, so a value combining keys 1
        /// and 4 yields the labels of both, in table order. A value of zero yields an empty list.
        /// </summary>
        public static IList<string> TypeElementList(this TypeElementPrisEnCompteEnum typeElementPrisEnCompteEnum)
        {
            List<string> elements = new List<string>();
            foreach (var element in EnumToString.ElementPrisEnCompte)
            {
                if ((typeElementPrisEnCompteEnum & element.Key) != 0)
                {
                    elements.Add(element.Value);
                }
            }
            return elements;
        }

        public static IList<SectionModel> TypeReseauList(this IMarquagePiquetage marquage)
        {
            // GroupBy keeps the groups in the order each network type first appears, and keeps
            // each operator's original order inside its group.
            List<IGrouping<int, IExploitantReseau>> exploitants = marquage.Exploitants.GroupBy(x => x.FkIdTypeReseauEnum).ToList();
            List<SectionModel> sections = new List<SectionModel>();

            foreach (var exploitant in exploitants)
            {
                var section = new SectionModel(((TypeReseauEnum)exploitant.Key).GetString());

                foreach (IExploitantReseau exp in exploitant)
                {
                    string exploitantLibelle = exp.Libelle;
                    // Precisions are appended only when the operator needs them and some text is
                    // present; for example, label "A" with precisions "north" becomes "A (north)".
                    if (exp.NeedPrecisions && !string.IsNullOrEmpty(exp.Precisions))
                    {
                        exploitantLibelle = exploitantLibelle + " (" + exp.Precisions + ")";
                    }

                    section.Data.Add(exploitantLibelle);
                }

                sections.Add(section);
            }

            return sections;
        }

        public static IList<SectionModel> TypeNatureTravauxList(this IMarquagePiquetage marquage)
        {
            return TypeNatureTravauxList((TypeNatureTravauxEnum)marquage.TypeNatureTravauxEnum, (TypeTechniqueEnum)marquage.TypeTechniqueEnum);
        }

        /// <summary>
        /// Each selected nature of work becomes a section whose data lists only the techniques that
        /// are both linked to that nature and set in techniques.
        /// </summary>
        public static IList<SectionModel> TypeNatureTravauxList(this TypeNatureTravauxEnum typeElement, TypeTechniqueEnum techniques)
        {
            List<SectionModel> sections = new List<SectionModel>();

            foreach (var element in EnumToString.NatureTravaux)
            {
                if ((typeElement & element.Key) != 0)
                {
                    SectionModel section = new SectionModel(element.Value);
                    foreach (var technique in TypeNatureTravauxEnumExtensions.LiaisonAvecTypeTechnique[element.Key])
                    {
                        if ((techniques & technique) != 0)
                        {
                            section.Data.Add(EnumToString.Technique[technique]);
                        }
                    }
                    // The section is added even when none of its linked techniques is selected,
                    // which leaves its Data empty.
                    sections.Add(section);
                }
            }

            return sections;
        }
    }
}
