/*
 * Three gesture values, with Inconnu at 0, so an unset value reads as Inconnu.
 */
using System;

namespace belvaRix.Contracts.Enum
{
    public enum TypeGeste
    {
        Inconnu = 0,
        Pose = 1,
        Depose = 2
    }
}
