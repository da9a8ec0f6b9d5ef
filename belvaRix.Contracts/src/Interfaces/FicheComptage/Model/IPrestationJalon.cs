/*
 * Describes one jalon of a prestation, linked by FkIdPrestation, with planned and realised dates.
 * The jalon type appears three ways: the raw short TypeJalon, the TypeJalonTyped enum and the
 * get-only TypeJalonString.
 */
using belvaRix.Contracts.Enum.FicheComptage;
using System;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IPrestationJalon
    {
        TypeJalonEnum TypeJalonTyped { get; set; }

        string TypeJalonString { get; }

        int Id { get; set; }

        int FkIdPrestation { get; set; }

        short TypeJalon { get; set; }

        DateTime? DatePrevue { get; set; }

        DateTime? DateRealisee { get; set; }

        DateTime? DateRealiseeUpdated { get; set; }

        string DateRealiseeUpdator { get; set; }
    }
}
