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
        Valid = 3,

        // Names the callers use for the same values, with the same attributes.
        Draft = Brouillon,
        EnValidation = ToValid,
        Signee = Valid,
    }
}
