/*
 * Presents one fiche de comptage as header values, one InformationsGenerales and one
 * OrganeCoupure. Disjoncteurs and compteurs come in separate pose and dépose lists, where
 * IFicheComptage keeps one list each. The header uses IdAffaire, IdComptage and IdEntreprise where
 * the model has FkIdAffaire, Id and FkIdEntreprise. Statut is an enum where the model stores an
 * int.
 */
using belvaRix.Contracts.Enum.FicheComptage;
using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IFicheComptageViewModel
    {
        int IdAffaire { get; set; }

        int IdComptage { get; set; }

        Guid IdEntreprise { get; set; }

        TypeStatutFicheComptage Statut { get; set; }

        DateTime Modified { get; set; }

        DateTime Created { get; set; }

        string Author { get; set; }

        TypeUtilisationEnum TypeUtilisation { get; set; }

        TypeBpNatureBranchementEnum BpNatureBranchement { get; set; }

        IInformationGeneraleViewModel InformationsGenerales { get; set; }

        /// <summary>
        /// These settable IEnumerable members can be null until assigned.
        /// </summary>
        IEnumerable<IDisjoncteurPoseViewModel> DisjoncteurPoses { get; set; }

        IEnumerable<ICompteurPoseViewModel> CompteurPoses { get; set; }

        IEnumerable<IDisjoncteurDeposeViewModel> DisjoncteurDeposes { get; set; }

        IEnumerable<ICompteurDeposeViewModel> CompteurDeposes { get; set; }

        IOrganeCoupureViewModel OrganeCoupure { get; set; }

        IEnumerable<IConsuelViewModel> Consuels { get; set; }
    }
}
