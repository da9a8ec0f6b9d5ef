using System;
using belvaRix.Contracts.Attributes;
using System.ComponentModel.DataAnnotations;
namespace belvaRix.Contracts.Enum.AAT
{
    /// <summary>
    /// Statuses start at 1, so a default (zero) value is not a valid status.
    /// </summary>
    public enum TypeStatusAttestationAchevementTravauxEnum
    {
        Brouillon = 1,
        ToValid = 2,
        Valid = 3
    }
}
