/*
 * Declares one pair of validation methods per section of an IFicheComptageViewModel. In each pair,
 * a generic overload checks a single property picked by an expression, and a plain overload checks
 * the whole section. Every method receives the master view model along with the section model, so
 * a rule can look at other sections. Every method answers with an IList<string> rather than a
 * bool. ElementTechnique has no section model of its own and is checked directly on the master.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace belvaRix.Contracts.Service.FicheComptage
{
    public interface IFicheComptageValidationService
    {
        #region InformationGenerale

        /// <summary>
        /// The expression is an expression tree rather than a compiled delegate, so an
        /// implementation can read which member it selects, not only its value. TProperty is
        /// inferred from the lambda, so callers pass only the lambda.
        /// </summary>
        IList<string> IsValidInformationGeneral<TProperty>(IFicheComptageViewModel master,
            IInformationGeneraleViewModel model,
            Expression<Func<IInformationGeneraleViewModel, TProperty>> expression);

        IList<string> IsValidInformationGeneral(
            IFicheComptageViewModel master,
            IInformationGeneraleViewModel model);

        #endregion

        #region DisjoncteurPose

        IList<string> IsValidDisjoncteurPose<TProperty>(IFicheComptageViewModel master, IDisjoncteurPoseViewModel model,
            Expression<Func<IDisjoncteurPoseViewModel, TProperty>> expression);

        IList<string> IsValidDisjoncteurPose(
            IFicheComptageViewModel master,
            IDisjoncteurPoseViewModel model);

        #endregion

        #region CompteurPose

        IList<string> IsValidCompteurPose<TProperty>(IFicheComptageViewModel master, ICompteurPoseViewModel model,
            Expression<Func<ICompteurPoseViewModel, TProperty>> expression);

        IList<string> IsValidCompteurPose(
            IFicheComptageViewModel master,
            ICompteurPoseViewModel model);

        #endregion

        #region CompteurDepose

        IList<string> IsValidCompteurDepose<TProperty>(
            IFicheComptageViewModel master,
            ICompteurDeposeViewModel model,
            Expression<Func<ICompteurDeposeViewModel, TProperty>> expression);

        IList<string> IsValidCompteurDepose(
            IFicheComptageViewModel master,
            ICompteurDeposeViewModel model);

        #endregion

        #region DisjoncteurDepose

        IList<string> IsValidDisjoncteurDepose<TProperty>(
            IFicheComptageViewModel master,
            IDisjoncteurDeposeViewModel model,
            Expression<Func<IDisjoncteurDeposeViewModel, TProperty>> expression);

        IList<string> IsValidDisjoncteurDepose(
            IFicheComptageViewModel master,
            IDisjoncteurDeposeViewModel model);

        #endregion

        #region ElementTechnique

        /// <summary>
        /// Unlike the other sections, the property expression here is rooted at
        /// IFicheComptageViewModel itself, so the selected member is read from the master.
        /// </summary>
        IList<string> IsValidElementTechnique<TProperty>(
            IFicheComptageViewModel master,
            Expression<Func<IFicheComptageViewModel, TProperty>> expression);

        IList<string> IsValidElementTechnique(
            IFicheComptageViewModel master);

        #endregion

        #region OrganeCoupure

        IList<string> IsValidOrganeCoupure<TProperty>(
            IFicheComptageViewModel master,
            IOrganeCoupureViewModel model,
            Expression<Func<IOrganeCoupureViewModel, TProperty>> expression);

        IList<string> IsValidOrganeCoupure(
            IFicheComptageViewModel master,
            IOrganeCoupureViewModel model);

        #endregion

        #region Consuel

        IList<string> IsValidConsuel<TProperty>(
            IFicheComptageViewModel master,
            IConsuelViewModel model,
            Expression<Func<IConsuelViewModel, TProperty>> expression);

        IList<string> IsValidConsuel(
            IFicheComptageViewModel master,
            IConsuelViewModel model);

        #endregion
    }
}
