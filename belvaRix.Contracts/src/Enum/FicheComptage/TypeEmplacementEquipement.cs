/*
 * Lists equipment locations, each carrying one label per context key: meter ("Compteur"), circuit
 * breaker ("Disj") or CCPI. The keys are the constants of TypeEmplacementEquipementExt. Every
 * label is declared with its location name and an order number under that key, so one member can
 * sit at a different position in each context's list. A member with no attribute for a key has no
 * label under that key. The order numbers step by ten, which leaves gaps for inserting new
 * entries.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeEmplacementEquipement
    {
        /// <summary>
        /// None is declared at order 0 under all three keys, so "--" heads every list.
        /// </summary>
        [DescriptionConditional("--", TypeEmplacementEquipementExt.Compteur, 0)]
        [DescriptionConditional("--", TypeEmplacementEquipementExt.Disjoncteur, 0)]
        [DescriptionConditional("--", TypeEmplacementEquipementExt.Ccpi, 0)]
        None = 0,

        /// <summary>
        /// ArmoireTarifBleuProvisoire and ArmoireTarifBleu carry no attribute, so they have no
        /// label under any key.
        /// </summary>
        ArmoireTarifBleuProvisoire = 1,

        /// <summary>
        /// Numeric values are not in declaration order (16 here, 17 to 20 below), so a new member
        /// needs an unused value, currently 21 or above.
        /// </summary>
        ArmoireTarifBleu = 16,

        /// <summary>
        /// The same member gets a different order per key: Coffret is second under Compteur (10),
        /// but fifth under Disj (40) and CCPI (50), after Logement, Rez-de-chaussée and Escalier,
        /// or after Gaine, Branchement mural and Cave.
        /// </summary>
        [DescriptionConditional("Coffret", TypeEmplacementEquipementExt.Compteur, 10)]
        [DescriptionConditional("Coffret", TypeEmplacementEquipementExt.Disjoncteur, 40)]
        [DescriptionConditional("Coffret", TypeEmplacementEquipementExt.Ccpi, 50)]
        Coffret = 2,

        [DescriptionConditional("Extérieur", TypeEmplacementEquipementExt.Compteur, 30)]
        [DescriptionConditional("Extérieur", TypeEmplacementEquipementExt.Disjoncteur, 70)]
        [DescriptionConditional("Extérieur", TypeEmplacementEquipementExt.Ccpi, 70)]
        Exterieur = 3,

        [DescriptionConditional("Gaine", TypeEmplacementEquipementExt.Compteur, 40)]
        [DescriptionConditional("Gaine", TypeEmplacementEquipementExt.Disjoncteur, 80)]
        [DescriptionConditional("Gaine", TypeEmplacementEquipementExt.Ccpi, 10)]
        Gaine = 4,

        [DescriptionConditional("Intérieur", TypeEmplacementEquipementExt.Compteur, 50)]
        [DescriptionConditional("Intérieur", TypeEmplacementEquipementExt.Disjoncteur, 90)]
        [DescriptionConditional("Intérieur", TypeEmplacementEquipementExt.Ccpi, 80)]
        Interieur = 5,

        [DescriptionConditional("Local", TypeEmplacementEquipementExt.Compteur, 60)]
        [DescriptionConditional("Local", TypeEmplacementEquipementExt.Disjoncteur, 100)]
        [DescriptionConditional("Local", TypeEmplacementEquipementExt.Ccpi, 90)]
        Local = 6,

        [DescriptionConditional("Poste", TypeEmplacementEquipementExt.Compteur, 70)]
        [DescriptionConditional("Poste", TypeEmplacementEquipementExt.Disjoncteur, 110)]
        [DescriptionConditional("Poste", TypeEmplacementEquipementExt.Ccpi, 100)]
        Poste = 7,

        /// <summary>
        /// Cave has no "Disj" attribute, so it is labelled only in the meter and CCPI lists.
        /// </summary>
        [DescriptionConditional("Cave", TypeEmplacementEquipementExt.Compteur, 80)]
        [DescriptionConditional("Cave", TypeEmplacementEquipementExt.Ccpi, 40)]
        Cave = 8,

        /// <summary>
        /// SansObjet is labelled only under the meter key, at order 90, between Cave (80) and
        /// Logement (100).
        /// </summary>
        [DescriptionConditional("Sans objet", TypeEmplacementEquipementExt.Compteur, 90)]
        SansObjet = 9,

        [DescriptionConditional("Logement", TypeEmplacementEquipementExt.Compteur, 100)]
        [DescriptionConditional("Logement", TypeEmplacementEquipementExt.Disjoncteur, 10)]
        [DescriptionConditional("Logement", TypeEmplacementEquipementExt.Ccpi, 110)]
        Logement = 10,

        [DescriptionConditional("Escalier", TypeEmplacementEquipementExt.Compteur, 110)]
        [DescriptionConditional("Escalier", TypeEmplacementEquipementExt.Disjoncteur, 30)]
        [DescriptionConditional("Escalier", TypeEmplacementEquipementExt.Ccpi, 120)]
        Escalier = 11,

        [DescriptionConditional("Sous-sol", TypeEmplacementEquipementExt.Compteur, 120)]
        [DescriptionConditional("Sous-sol", TypeEmplacementEquipementExt.Ccpi, 130)]
        SousSol = 12,

        [DescriptionConditional("Cours", TypeEmplacementEquipementExt.Compteur, 130)]
        [DescriptionConditional("Cours", TypeEmplacementEquipementExt.Ccpi, 140)]
        Cours = 13,

        [DescriptionConditional("Garage", TypeEmplacementEquipementExt.Compteur, 140)]
        [DescriptionConditional("Garage", TypeEmplacementEquipementExt.Ccpi, 150)]
        Garage = 14,

        [DescriptionConditional("Spécial", TypeEmplacementEquipementExt.Compteur, 150)]
        Special = 15,

        /// <summary>
        /// RezDeChaussee is labelled only under the breaker key, at order 20, between Logement (10)
        /// and Escalier (30).
        /// </summary>
        [DescriptionConditional("Rez-de-chaussée", TypeEmplacementEquipementExt.Disjoncteur, 20)]
        RezDeChaussee = 17,

        [DescriptionConditional("Coffret EP", TypeEmplacementEquipementExt.Disjoncteur, 60)]
        [DescriptionConditional("Coffret EP", TypeEmplacementEquipementExt.Ccpi, 60)]
        CoffretEP = 18,

        /// <summary>
        /// BranchementMural is labelled only under the CCPI key, at order 20, right after Gaine
        /// (10).
        /// </summary>
        [DescriptionConditional("Branchement mural", TypeEmplacementEquipementExt.Ccpi, 20)]
        BranchementMural = 19,

        /// <summary>
        /// Under CCPI, order 55 puts "Coffret provisoire" between Coffret (50) and CoffretEP (60)
        /// without renumbering them; under the other keys it takes 20 and 50.
        /// </summary>
        [DescriptionConditional("Coffret provisoire", TypeEmplacementEquipementExt.Compteur, 20)]
        [DescriptionConditional("Coffret provisoire", TypeEmplacementEquipementExt.Disjoncteur, 50)]
        [DescriptionConditional("Coffret provisoire", TypeEmplacementEquipementExt.Ccpi, 55)]
        CoffretProvisoire = 20

    }

    /// <summary>
    /// The attribute keys above are these constants' values, not their names, so "Disj" is the key
    /// for the breaker context; changing a value changes that key in every attribute that uses it.
    /// </summary>
    public static class TypeEmplacementEquipementExt
    {
        public const string Disjoncteur = "Disj";
        public const string Compteur = "Compteur";
        public const string Ccpi = "CCPI";
    }
}
