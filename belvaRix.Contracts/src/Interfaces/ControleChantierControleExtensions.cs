/*
 * A controle counts as local when its Id is negative; a zero Id, a positive Id and a null controle
 * count as not local.
 */
namespace belvaRix.Contracts.Interfaces
{
    public static class ControleChantierControleExtensions
    {
        public static bool IsLocal(this IControleChantierControle ccc)
        {
            if (ccc == null)
                return false;

            return ccc.Id < 0;
        }
    }
}
