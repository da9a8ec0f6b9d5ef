/*
 * Reads a workflow step's raw TypeLiaison value as CoreTypeLiaisonEnum and returns Aucune for a
 * null step; the cast does not check that the number is a defined member.
 */
using belvaRix.Contracts.Enum;

namespace belvaRix.Contracts.Interfaces
{
    public static class EtapeWorkflowMixins
    {
        public static CoreTypeLiaisonEnum TypeLiaison(this IEtapeWorkflow ew)
        {
            if (ew == null)
                return CoreTypeLiaisonEnum.Aucune;

            return (CoreTypeLiaisonEnum)ew.TypeLiaison;
        }
    }    
}
