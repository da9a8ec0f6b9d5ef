/*
 * Two attachment categories numbered 1 and 2, with no member at 0.
 */
namespace belvaRix.Contracts.Enum
{
    public enum TypeICPPiecesJointesEnum
    {
        AutresContraintes = 1,
        ConsistancesTravaux = 2
    }
}
