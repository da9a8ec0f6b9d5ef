/*
 * Holds the display labels for compteur index readings, named by colour, HP/HC period and compteur
 * variant. BleuHp has six constants, from BleuHpSimple to BleuHpLinky4Postes, Blanc has four and
 * Rouge two.
 */
namespace belvaRix.Contracts.Model.FicheComptage
{
    public static class LabelIndex
    {
        /// <summary>
        /// Const strings are copied into calling assemblies at compile time, so changing a value
        /// needs those callers rebuilt.
        /// </summary>
        public const string BleuHpSimple = "BASE";
        public const string BleuHpDouble = "HP";
        public const string BleuHcDouble = "HC";
        public const string BleuHp = "Bleu HP";
        public const string BleuHc = "Bleu HC";
        public const string BlancHp = "Blanc HP";
        public const string BlancHc = "Blanc HC";
        public const string RougeHp = "Rouge HP";
        public const string RougeHc = "Rouge HC";
        public const string BleuHpLinkyBase = "INDEX DISTRIB";
        public const string BleuHpLinkyDouble = "HP DISTRIB";
        public const string BleuHpLinky4Postes = "HP BASSE DISTRIB";
        public const string BleuHcLinkyDouble = "HC DISTRIB";
        public const string BleuHcLinky4Postes = "HC BASSE DISTRIB";
        public const string BlancHpLinky4Postes = "HP HAUTE DISTRIB";
        public const string BlancHcLinky4Postes = "HC HAUTE DISTRIB";
    }
}
