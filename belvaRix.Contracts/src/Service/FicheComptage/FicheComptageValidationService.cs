/*
 * Checks the view models of a form rooted at IFicheComptageViewModel, section by section, and
 * returns French error messages. For each section a public method without a property selector
 * calls the generic overload once per listed property, in a fixed order, and concatenates what
 * each returns. The generic overload replaces the shared _errors list, reads the property name
 * from the lambda and runs the matching private rule, which records messages through AddError.
 * Most rules decide from the master's TypeOperation or TypeIntervention, or from the meter
 * Technologie, whether a value is required. Shared helpers check required values, fixed string
 * lengths, context-dependent enum values and two-character keys, and derived classes can extend
 * the checks through virtual hooks and the virtual AddError.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;

namespace belvaRix.Contracts.Service.FicheComptage
{
    /// <summary>
    /// Abstract base whose extension points are AddError, IsValidConstructeurDisjoncteur and
    /// IsValidTypeCompteur; in the base the two hooks accept every value and AddError keeps only
    /// the message text.
    /// </summary>
    public abstract class FicheComptageValidationService : IFicheComptageValidationService
    {
        /// <summary>
        /// Message for a missing value; the base AddError stores it without the field name, so on
        /// its own it does not say which property failed.
        /// </summary>
        private const string MsgObligatoire = "Est obligatoire";
        /// <summary>
        /// Format used by IsFixedLength, where {0} receives the required length: 14 gives "Doit
        /// faire 14 caractères".
        /// </summary>
        private const string MsgLongueurFixe = "Doit faire {0} caractères";
        /// <summary>
        /// Holds the messages of the property check now running; each generic IsValid overload
        /// assigns a fresh list before validating, so a list returned by an earlier call is left
        /// untouched and only the latest check's output stays here.
        /// </summary>
        private IList<string> _errors = new List<string>();

        /// <summary>
        /// Every rule in this class reports through this overload; the base ignores the view model
        /// and property expression, while an override receives them and can tie the message to the
        /// field.
        /// </summary>
        protected virtual void AddError<TViewModel, TProperty>(TViewModel viewModel, Expression<Func<TViewModel, TProperty>> expression, string message)
        {
            AddError(message);
        }

        /// <summary>
        /// Evaluates to true exactly when the list from the latest property check holds no message.
        /// </summary>
        protected virtual bool IsError => !_errors.Any();

        /// <summary>
        /// Returns the live list of the most recent property-level call, not the combined output of
        /// a section method, whose results exist only in its own return value.
        /// </summary>
        public IList<string> GetErrors()
        {
            return _errors;
        }

        /// <summary>
        /// Appends to whichever list _errors currently points at, that is, the one created by the
        /// running property check.
        /// </summary>
        protected void AddError(string message)
        {
            _errors.Add(message);
        }

        /// <summary>
        /// Runs the general-information rules and then the master-level technical-element rule, in
        /// that order, and concatenates their messages. A null model returns an empty list and also
        /// skips IsValidElementTechnique.
        /// </summary>
        public IList<string> IsValidInformationGeneral(IFicheComptageViewModel master, IInformationGeneraleViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            // Properties with no case in the generic overload, such as NumeroAffaire,
            // AdresseTravaux, CodePostal or Ville, contribute an empty list; only NumeroPdl,
            // TypeIntervention and TypeOperation have rules.
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.NumeroAffaire));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.AdresseTravaux));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.CodePostal));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.Ville));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.PuissanceRaccordement));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.TypeIntervention));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.TechniqueBranchement));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.TypeOperation));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.TypeTravaux));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.NumeroPdl));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.Latitude));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.Longitude));
            errors.AddRange(IsValidInformationGeneral(master, model, _ => _.DateRealisationComptage));
            // Validates master rather than model, so master and master.InformationsGenerales must
            // be non-null even though only model is checked for null.
            errors.AddRange(IsValidElementTechnique(master));
            return errors;
        }

        /// <summary>
        /// The lambda must be a plain member access such as _ =&gt; _.NumeroPdl: its body is cast
        /// to MemberExpression, so any other shape throws InvalidCastException, and only the member
        /// name is used to pick the rule.
        /// </summary>
        public IList<string> IsValidInformationGeneral<TProperty>(IFicheComptageViewModel master, IInformationGeneraleViewModel model, Expression<Func<IInformationGeneraleViewModel, TProperty>> expression)
        {
            // Reset happens before the null check, so a null model also leaves GetErrors empty.
            _errors = new List<string>();

            if (model == null) return _errors;

            // Any name not listed here falls through, and the fresh empty list is returned.
            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "NumeroPdl":
                    ValidateInfosGeNumeroPdl(model);
                    break;
                case "TypeIntervention":
                    ValidateInfosGeTypeIntervention(model);
                    break;
                case "TypeOperation":
                    ValidateInfosGeTypeOperation(model);
                    break;
            }

            return _errors;
        }

        private void ValidateInfosGeNumeroPdl(IInformationGeneraleViewModel model)
        {
            // Null and "" both count as missing. IsFixedLength skips empty values, so an empty
            // number gets only the required message, while "1234" gets only "Doit faire 14
            // caractères".
            IsRequired(model, _ => _.NumeroPdl, string.Empty);
            IsFixedLength(model, _ => _.NumeroPdl, 14);
        }

        private void ValidateInfosGeTypeIntervention(IInformationGeneraleViewModel model)
        {
            // With a null default only a null TypeIntervention counts as missing; any set value
            // passes this check.
            IsRequired(model, _ => _.TypeIntervention, default(TypeIntervention?));
        }

        private void ValidateInfosGeTypeOperation(IInformationGeneraleViewModel model)
        {
            // None counts as missing here; TestCoherenceTypeOperation returns true for None, which
            // means a missing operation produces one message, not two.
            IsRequired(model, _ => _.TypeOperation, TypeOperation.None);
            // Example: intervention BranchementProvisoire with operation PoseBp passes, while
            // BranchementProvisoire with BranchementAvecMade adds the incompatibility message.
            if (!TestCoherenceTypeOperation(model))
            {
                AddError(model, _ => _.TypeOperation, "n'est pas compatible avec le type d'intervention");
            }
        }

        /// <summary>
        /// Section check for IDisjoncteurPoseViewModel; IsAccessible and Annee have no case in the
        /// generic overload and add nothing.
        /// </summary>
        public IList<string> IsValidDisjoncteurPose(IFicheComptageViewModel master, IDisjoncteurPoseViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.ConstructeurCode));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.IsAccessible));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.Annee));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.Identifiant));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.IdentifiantCle));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.TypeNbPole));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.TypeReglage));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.TypeCalibre));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.TypeNatureProtection));
            errors.AddRange(IsValidDisjoncteurPose(master, model, _ => _.TypeEmplacement));

            return errors;
        }

        public IList<string> IsValidDisjoncteurPose<TProperty>(IFicheComptageViewModel master, IDisjoncteurPoseViewModel model, Expression<Func<IDisjoncteurPoseViewModel, TProperty>> expression)
        {
            _errors = new List<string>();

            if (model == null) return _errors;

            // False only for DeposeBp and DeposeDefinitive; for every other operation, including
            // None, the rules below make their fields required. Reading
            // master.InformationsGenerales means master and that section must be non-null.
            bool isInstalled = !master.InformationsGenerales.TypeOperation.IsOneOf(TypeOperation.DeposeBp, TypeOperation.DeposeDefinitive);

            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "ConstructeurCode":
                    ValidateDisjConstructeurCode(model, isInstalled);
                    break;
                case "Identifiant":
                    ValidateDisjPoseIdentifiant(master, model, isInstalled);
                    break;
                case "IdentifiantCle":
                    ValidateDisjPoseIdentifiantCle(model);
                    break;
                case "TypeNbPole":
                    ValidateDisjPoseTypeNbPole(model, isInstalled);
                    break;
                case "TypeReglage":
                    ValidateDisjPoseTypeReglage(model, isInstalled);
                    break;
                case "TypeCalibre":
                    ValidateDisjPoseTypeCalibre(model, isInstalled);
                    break;
                case "TypeNatureProtection":
                    ValidateDisjPoseTypeNatureProtection(model, isInstalled);
                    break;
                case "TypeEmplacement":
                    ValidateDisjPoseTypeEmplacement(model, isInstalled);
                    break;
            }

            return _errors;
        }

        /// <summary>
        /// Shared by the fitted and removed breaker checks through IDisjoncteurViewModel, each
        /// passing its own flag. When required, only null and "0" count as missing, since "0" is
        /// the default compared against; the code then goes to the overridable
        /// IsValidConstructeurDisjoncteur whether or not it was required.
        /// </summary>
        private void ValidateDisjConstructeurCode(IDisjoncteurViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.ConstructeurCode, "0");
            }

            if (!IsValidConstructeurDisjoncteur(model.ConstructeurCode))
            {
                AddError(model, _ => _.ConstructeurCode, "Constructeur invalide");
            }
        }

        private void ValidateDisjPoseIdentifiant(IFicheComptageViewModel master, IDisjoncteurPoseViewModel model, bool isRequis)
        {
            // For PoseBp the identifier stays optional even though isRequis is true; when isRequis
            // is false it is optional anyway.
            if (isRequis && master.InformationsGenerales.TypeOperation != TypeOperation.PoseBp)
            {
                IsRequired(model, _ => _.Identifiant, string.Empty);
            }

            // The 12-character length applies even when the identifier is not required, but only
            // to a non-empty value.
            IsFixedLength(model, _ => _.Identifiant, 12);
        }

        private void ValidateDisjPoseIdentifiantCle(IDisjoncteurPoseViewModel model)
        {
            // The key is checked against the identifier entered in the same view model; see
            // IsValidKey for the rules.
            IsValidKey(model, _ => _.IdentifiantCle, model.Identifiant);
        }

        private void ValidateDisjPoseTypeNbPole(IDisjoncteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                // The pole count is typed TypePuissanceSoutirageEnum, and its None value marks it
                // missing.
                IsRequired(model, _ => _.TypeNbPole, TypePuissanceSoutirageEnum.None);
            }
        }

        private void ValidateDisjPoseTypeReglage(IDisjoncteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.TypeReglage, TypeReglageDisjoncteurEnum.None);
            }

            // Coherence of the setting is checked only once a pole count is chosen. The criteria
            // string is the calibre's name followed by the pole count's name, so names A and B
            // give "AB".
            if (model.TypeNbPole != TypePuissanceSoutirageEnum.None)
            {
                IsValidConditionnal(model, _ => _.TypeReglage, model.TypeCalibre + model.TypeNbPole.ToString());
            }
        }

        private void ValidateDisjPoseTypeCalibre(IDisjoncteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                // For the calibre the missing marker is Inconnu rather than None.
                IsRequired(model, _ => _.TypeCalibre, TypeCalibreDisjoncteur.Inconnu);
            }
        }

        private void ValidateDisjPoseTypeNatureProtection(IDisjoncteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.TypeNatureProtection, TypeNatureProtectionDisjoncteur.None);
            }
        }

        private void ValidateDisjPoseTypeEmplacement(IDisjoncteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.TypeEmplacement, TypeEmplacementEquipement.None);
            }
            // Runs even when the location is not required, matching the value against the "Disj"
            // criteria through DescriptionConditionalAttribute.
            IsValidConditionnal(model, _ => _.TypeEmplacement, "Disj");
        }

        /// <summary>
        /// Section check for the fitted meter. AccessibiliteIndex, Index, HoraireHeuresCreuses,
        /// PuissanceSouscrite, MiseSousTension, AccesCompteur and EssaiComptageEffectue have no
        /// case in the generic overload and yield empty lists.
        /// </summary>
        public IList<string> IsValidCompteurPose(IFicheComptageViewModel master, ICompteurPoseViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            errors.AddRange(IsValidCompteurPose(master, model, _ => _.ConstructeurNom));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.Matricule));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.Identifiant));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.IdentifiantCle));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.Technologie));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.NombreFilsTension));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.Calibre));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.AnneeConstruction));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.NombreDeRoues));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.TypeCompteurId));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.Generation));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.SituationPhysique));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.AccessibiliteIndex));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.OptionTarifaire));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.GrilleDistributeur));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.Index));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.HoraireHeuresCreuses));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.PuissanceSouscrite));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.MiseSousTension));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.IdentifiantTelereport));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.CleBoitierBtr));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.AccesCompteur));
            errors.AddRange(IsValidCompteurPose(master, model, _ => _.EssaiComptageEffectue));

            return errors;
        }

        public IList<string> IsValidCompteurPose<TProperty>(IFicheComptageViewModel master, ICompteurPoseViewModel model, Expression<Func<ICompteurPoseViewModel, TProperty>> expression)
        {
            _errors = new List<string>();

            if (model == null) return _errors;

            // Same flag as for the fitted breaker: only DeposeBp and DeposeDefinitive make these
            // fields optional.
            bool isInstalled = !master.InformationsGenerales.TypeOperation.IsOneOf(TypeOperation.DeposeBp, TypeOperation.DeposeDefinitive);

            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "ConstructeurNom":
                    ValidateComptPoseConstructeurNom(model, isInstalled);
                    break;
                case "Matricule":
                    ValidateComptPoseMatricule(model);
                    break;
                case "Identifiant":
                    ValidateComptIdentifiant(model, isInstalled);
                    break;
                case "IdentifiantCle":
                    ValidateComptPoseIdentifiantCle(model);
                    break;
                case "Technologie":
                    ValidateComptPoseTechnologie(model, isInstalled);
                    break;
                case "NombreFilsTension":
                    ValidateComptPoseNombreFilsTension(model, isInstalled);
                    break;
                case "Calibre":
                    ValidateComptPoseCalibre(model, isInstalled);
                    break;
                case "AnneeConstruction":
                    ValidateComptPoseAnneeConstruction(model, isInstalled);
                    break;
                case "NombreDeRoues":
                    ValidateComptPoseNombreDeRoues(model, isInstalled);
                    break;
                case "TypeCompteurId":
                    ValidateComptPoseTypeCompteurId(model, isInstalled);
                    break;
                case "Generation":
                    ValidateComptPoseGeneration(model, isInstalled);
                    break;
                case "SituationPhysique":
                    ValidateComptPoseSituationPhysique(model, isInstalled);
                    break;
                case "OptionTarifaire":
                    ValidateComptPoseOptionTarifaire(master, model, isInstalled);
                    break;
                case "GrilleDistributeur":
                    ValidateComptPoseGrilleDistributeur(master, model);
                    break;
                case "IdentifiantTelereport":
                    ValidateComptPoseIdentifiantTelereport(model);
                    break;
                case "CleBoitierBtr":
                    ValidateComptPoseCleBoitierBtr(model);
                    break;
            }
            return _errors;
        }

        private void ValidateComptPoseConstructeurNom(ICompteurPoseViewModel model, bool isRequis)
        {
            // Only CEM meters need a manufacturer name, and only when isRequis is true.
            if (isRequis && model.Technologie == TypeTechnologieCompteur.CEM)
            {
                IsRequired(model, _ => _.ConstructeurNom, string.Empty);
            }
        }

        private void ValidateComptPoseMatricule(ICompteurPoseViewModel model)
        {
            // This rule ignores isInstalled, so a CEM meter needs a Matricule for every operation.
            if (model.Technologie == TypeTechnologieCompteur.CEM)//Seul les CEM peuvent avoir un champs Matricule
            {
                IsRequired(model, _ => _.Matricule, string.Empty);
            }
        }

        /// <summary>
        /// Shared by the fitted and removed meter checks through ICompteurViewModel. Required for
        /// CBE and Linky when isRequis, never for CEM; the 12-character length applies to any
        /// non-empty value whatever the technology.
        /// </summary>
        private void ValidateComptIdentifiant(ICompteurViewModel model, bool isRequis)
        {
            if (isRequis && model.Technologie.IsOneOf(TypeTechnologieCompteur.CBE, TypeTechnologieCompteur.Linky))
            {
                IsRequired(model, _ => _.Identifiant, string.Empty);
            }

            IsFixedLength(model, _ => _.Identifiant, 12);
        }

        private void ValidateComptPoseIdentifiantCle(ICompteurPoseViewModel model)
        {
            IsValidKey(model, _ => _.IdentifiantCle, model.Identifiant);
        }

        private void ValidateComptPoseTechnologie(ICompteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.Technologie, TypeTechnologieCompteur.None);
            }
        }

        private void ValidateComptPoseNombreFilsTension(ICompteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.NombreFilsTension, TypePuissanceSoutirageEnum.None);
            }
        }
        private void ValidateComptPoseCalibre(ICompteurPoseViewModel model, bool isRequis)
        {
            // The whole rule, coherence check included, is skipped for CEM and for an unset
            // technology. The criteria is the name of NombreFilsTension, so which calibres are
            // accepted depends on that choice.
            if (model.Technologie.IsOneOf(TypeTechnologieCompteur.CBE, TypeTechnologieCompteur.Linky))
            {
                if (isRequis)
                {
                    IsRequired(model, _ => _.Calibre, TypeCalibreCompteur.None);
                }
                IsValidConditionnal(model, _ => _.Calibre, model.NombreFilsTension.ToString());
            }
        }
        private void ValidateComptPoseAnneeConstruction(ICompteurPoseViewModel model, bool isRequis)
        {
            // Only CEM meters carry a construction year; when filled it must be exactly 4
            // characters, so "98" fails.
            if (model.Technologie == TypeTechnologieCompteur.CEM)
            {
                if (isRequis)
                {
                    IsRequired(model, _ => _.AnneeConstruction, string.Empty);
                }
                IsFixedLength(model, _ => _.AnneeConstruction, 4);
            }
        }
        private void ValidateComptPoseNombreDeRoues(ICompteurPoseViewModel model, bool isRequis)
        {
            if (isRequis && model.Technologie == TypeTechnologieCompteur.CEM)
            {
                IsRequired(model, _ => _.NombreDeRoues, TypeNombreRoues.None);
            }
        }
        private void ValidateComptPoseTypeCompteurId(ICompteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                // The value 0 counts as missing here, unlike the removed-meter rule, which passes
                // default(int?) and so flags only null.
                IsRequired(model, _ => _.TypeCompteurId, 0);
            }

            // The hook runs whether or not the value was required; the base implementation accepts
            // every id.
            if (!IsValidTypeCompteur(model.TypeCompteurId))
            {
                AddError(model, _ => _.TypeCompteurId, "Type de compteur invalide");
            }
        }
        private void ValidateComptPoseGeneration(ICompteurPoseViewModel model, bool isRequis)
        {
            // Generation is required only for Linky meters when isRequis is true.
            if (isRequis && model.Technologie == TypeTechnologieCompteur.Linky)
            {
                IsRequired(model, _ => _.Generation, TypeGenerationCompteur.None);
            }
        }
        private void ValidateComptPoseSituationPhysique(ICompteurPoseViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.SituationPhysique, TypeEmplacementEquipement.None);
            }
            // The location must fit the "Compteur" criteria for every operation, required or not.
            IsValidConditionnal(model, _ => _.SituationPhysique, "Compteur");
        }
        private void ValidateComptPoseOptionTarifaire(IFicheComptageViewModel master, ICompteurPoseViewModel model, bool isRequis)
        {
            // Applies to CBE and CEM only. The criteria is the master TypeOperation name, so which
            // tariff options are coherent depends on the operation.
            if (model.Technologie.IsOneOf(TypeTechnologieCompteur.CBE, TypeTechnologieCompteur.CEM))
            {
                if (isRequis)
                {
                    IsRequired(model, _ => _.OptionTarifaire, TypeOptionTarifaireEnum.None);
                }
                IsValidConditionnal(model, _ => _.OptionTarifaire, master.InformationsGenerales.TypeOperation.ToString());
            }
        }
        private void ValidateComptPoseGrilleDistributeur(IFicheComptageViewModel master, ICompteurPoseViewModel model)
        {
            // Linky only. Unlike the removed meter, this side never requires the grid. The
            // criteria is TypeIntervention.ToString(), which for a null nullable gives an empty
            // string.
            if (model.Technologie == TypeTechnologieCompteur.Linky)
            {
                IsValidConditionnal(model, _ => _.GrilleDistributeur, master.InformationsGenerales.TypeIntervention.ToString());
            }
        }
        private void ValidateComptPoseIdentifiantTelereport(ICompteurPoseViewModel model)
        {
            // Must have 9 characters when filled; nothing makes it required.
            IsFixedLength(model, _ => _.IdentifiantTelereport, 9);
        }
        private void ValidateComptPoseCleBoitierBtr(ICompteurPoseViewModel model)
        {
            // Must have 2 characters when filled; nothing makes it required.
            IsFixedLength(model, _ => _.CleBoitierBtr, 2);
        }

        /// <summary>
        /// Section check for the removed meter; IsBranchementProvisoire and Index have no case in
        /// the generic overload and yield empty lists.
        /// </summary>
        public IList<string> IsValidCompteurDepose(IFicheComptageViewModel master, ICompteurDeposeViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.ConstructeurNom));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.IsBranchementProvisoire));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.Matricule));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.Identifiant));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.IdentifiantCle));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.OptionTarifaire));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.GrilleDistributeur));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.TypeCompteurId));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.Index));
            errors.AddRange(IsValidCompteurDepose(master, model, _ => _.Technologie));

            return errors;
        }

        public IList<string> IsValidCompteurDepose<TProperty>(IFicheComptageViewModel master, ICompteurDeposeViewModel model, Expression<Func<ICompteurDeposeViewModel, TProperty>> expression)
        {
            _errors = new List<string>();

            if (model == null) return _errors;

            // Here the flag is true only for DeposeBp, ChangementCompteurSurExistant and
            // DeposeDefinitive, roughly the reverse of the fitted-device flag.
            // ChangementCompteurSurExistant is true in both, so that operation requires data for
            // the fitted and the removed device.
            bool isInstalled = master.InformationsGenerales.TypeOperation.IsOneOf(TypeOperation.DeposeBp, TypeOperation.ChangementCompteurSurExistant, TypeOperation.DeposeDefinitive);

            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "Matricule":
                    ValidateComptDeposeMatricule(model);
                    break;
                case "Identifiant":
                    // Reuses the fitted-meter identifier rule, now driven by the removal flag.
                    ValidateComptIdentifiant(model, isInstalled);
                    break;
                case "IdentifiantCle":
                    ValidateComptDeposeIdentifiantCle(model);
                    break;
                case "OptionTarifaire":
                    ValidateComptDeposeOptionTarifaire(master, model, isInstalled);
                    break;
                case "GrilleDistributeur":
                    ValidateComptDeposeGrilleDistributeur(master, model, isInstalled);
                    break;
                case "TypeCompteurId":
                    ValidateComptDeposeTypeCompteurId(model, isInstalled);
                    break;
                case "Technologie":
                    ValidateComptDeposeTechnologie(model, isInstalled);
                    break;
                case "ConstructeurNom":
                    ValidateComptDeposeConstructeurNom(model, isInstalled);
                    break;
            }
            return _errors;
        }

        private void ValidateComptDeposeMatricule(ICompteurDeposeViewModel model)
        {
            // Required for CEM whatever the operation, as on the fitted meter.
            if (model.Technologie == TypeTechnologieCompteur.CEM)
            {
                IsRequired(model, _ => _.Matricule, string.Empty);
            }
        }
        private void ValidateComptDeposeIdentifiantCle(ICompteurDeposeViewModel model)
        {
            IsValidKey(model, _ => _.IdentifiantCle, model.Identifiant);
        }
        private void ValidateComptDeposeOptionTarifaire(IFicheComptageViewModel master, ICompteurDeposeViewModel model, bool isRequis)
        {
            if (model.Technologie.IsOneOf(TypeTechnologieCompteur.CBE, TypeTechnologieCompteur.CEM))
            {
                if (isRequis)
                {
                    IsRequired(model, _ => _.OptionTarifaire, TypeOptionTarifaireEnum.None);
                }
                IsValidConditionnal(model, _ => _.OptionTarifaire, master.InformationsGenerales.TypeOperation.ToString());
            }
        }
        private void ValidateComptDeposeGrilleDistributeur(IFicheComptageViewModel master, ICompteurDeposeViewModel model, bool isRequis)
        {
            // Linky only: required when isRequis, and checked for coherence against the master
            // TypeIntervention name in every case.
            if (model.Technologie == TypeTechnologieCompteur.Linky)
            {
                if (isRequis)
                {
                    IsRequired(model, _ => _.GrilleDistributeur, TypeGrilleDistributeurEnum.None);
                }
                IsValidConditionnal(model, _ => _.GrilleDistributeur, master.InformationsGenerales.TypeIntervention.ToString());
            }
        }
        private void ValidateComptDeposeTypeCompteurId(ICompteurDeposeViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                // With a null default only a null id counts as missing, so an id of 0 passes this
                // check.
                IsRequired(model, _ => _.TypeCompteurId, default(int?));
            }

            if (!IsValidTypeCompteur(model.TypeCompteurId))
            {
                AddError(model, _ => _.TypeCompteurId, "Type de compteur invalide");
            }
        }
        private void ValidateComptDeposeTechnologie(ICompteurDeposeViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                IsRequired(model, _ => _.Technologie, TypeTechnologieCompteur.None);
            }
        }
        private void ValidateComptDeposeConstructeurNom(ICompteurDeposeViewModel model, bool isRequis)
        {
            if (isRequis && model.Technologie == TypeTechnologieCompteur.CEM)
            {
                IsRequired(model, _ => _.ConstructeurNom, string.Empty);
            }
        }

        /// <summary>
        /// Section check for the removed breaker; IsBranchementProvisoire has no case in the
        /// generic overload and adds nothing.
        /// </summary>
        public IList<string> IsValidDisjoncteurDepose(IFicheComptageViewModel master, IDisjoncteurDeposeViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            errors.AddRange(IsValidDisjoncteurDepose(master, model, _ => _.IsBranchementProvisoire));
            errors.AddRange(IsValidDisjoncteurDepose(master, model, _ => _.ConstructeurCode));
            errors.AddRange(IsValidDisjoncteurDepose(master, model, _ => _.Identifiant));
            errors.AddRange(IsValidDisjoncteurDepose(master, model, _ => _.IdentifiantCle));
            return errors;
        }

        public IList<string> IsValidDisjoncteurDepose<TProperty>(IFicheComptageViewModel master, IDisjoncteurDeposeViewModel model, Expression<Func<IDisjoncteurDeposeViewModel, TProperty>> expression)
        {
            _errors = new List<string>();

            if (model == null) return _errors;

            // Same set of operations as for the removed meter.
            var isInstalled = master.InformationsGenerales.TypeOperation.IsOneOf(TypeOperation.DeposeBp, TypeOperation.ChangementCompteurSurExistant, TypeOperation.DeposeDefinitive);

            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "ConstructeurCode":
                    // Same constructor rule as for the fitted breaker, here driven by the removal
                    // flag.
                    ValidateDisjConstructeurCode(model,isInstalled);
                    break;
                case "Identifiant":
                    ValidateDisjDeposeIdentifiant(model, isInstalled);
                    break;
                case "IdentifiantCle":
                    ValidateDisjDeposeIdentifiantCle(model);
                    break;
            }
            return _errors;
        }

        private void ValidateDisjDeposeIdentifiant(IDisjoncteurDeposeViewModel model, bool isRequis)
        {
            if (isRequis)
            {
                // Unlike the fitted breaker there is no PoseBp exception: the flag alone decides.
                IsRequired(model, _ => _.Identifiant, string.Empty);
            }

            IsFixedLength(model, _ => _.Identifiant, 12);
        }

        private void ValidateDisjDeposeIdentifiantCle(IDisjoncteurDeposeViewModel model)
        {
            IsValidKey(model, _ => _.IdentifiantCle, model.Identifiant);
        }

        /// <summary>
        /// Only BpNatureBranchement is validated at master level.
        /// </summary>
        public IList<string> IsValidElementTechnique(IFicheComptageViewModel master)
        {
            var errors = new List<string>();

            errors.AddRange(IsValidElementTechnique(master, _ => _.BpNatureBranchement));

            return errors;
        }

        public IList<string> IsValidElementTechnique<TProperty>(IFicheComptageViewModel master, Expression<Func<IFicheComptageViewModel, TProperty>> expression)
        {
            // There is no null check here, so a null master or InformationsGenerales throws once
            // the rule below runs.
            _errors = new List<string>();
            if (((MemberExpression)expression.Body).Member.Name == "BpNatureBranchement")
            {
                ValidateElemTechBpNatureBranchement(master);
            }
            return _errors;
        }
        private void ValidateElemTechBpNatureBranchement(IFicheComptageViewModel master)
        {
            // Required only when the intervention is BranchementProvisoire, with None marking it
            // missing; any other intervention leaves it optional.
            if (master.InformationsGenerales.TypeIntervention == TypeIntervention.BranchementProvisoire)
            {
                IsRequired(master, _ => _.BpNatureBranchement, TypeBpNatureBranchementEnum.None);
            }
        }

        /// <summary>
        /// Section check for IOrganeCoupureViewModel; only NbreFils, CoupurePlusAccesssible and
        /// EmplacementCcpi have rules, and the rest yield empty lists.
        /// </summary>
        public IList<string> IsValidOrganeCoupure(IFicheComptageViewModel master, IOrganeCoupureViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.Calibre));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.TypeFusible));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.CapaciteFusible));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.NbreFils));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.AnneeFabrication));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.AccesCcpi));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.CoupurePlusAccesssible));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.AlimentationApresCompteur));
            errors.AddRange(IsValidOrganeCoupure(master, model, _ => _.EmplacementCcpi));

            return errors;
        }

        public IList<string> IsValidOrganeCoupure<TProperty>(IFicheComptageViewModel master, IOrganeCoupureViewModel model, Expression<Func<IOrganeCoupureViewModel, TProperty>> expression)
        {
            _errors = new List<string>();

            if (model == null) return _errors;

            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "NbreFils":
                    ValidateOrgCoupNbreFils(model);
                    break;
                case "CoupurePlusAccesssible":
                    ValidateOrgCoupCoupurePlusAccessible(master, model);
                    break;
                case "EmplacementCcpi":
                    ValidateOrgCoupEmplacementCcpi(master, model);
                    break;
            }
            return _errors;
        }

        private void ValidateOrgCoupNbreFils(IOrganeCoupureViewModel model)
        {
            // Required for every operation, with Undef marking it missing.
            IsRequired(model, _ => _.NbreFils, TypeNombreFilsComptageEnum.Undef);
        }

        private void ValidateOrgCoupCoupurePlusAccessible(IFicheComptageViewModel master, IOrganeCoupureViewModel model)
        {
            // Required for BranchementAvecMade, BranchementHorsMade and
            // ChangementCompteurSurExistant; optional for any other operation, including PoseBp.
            if (master.InformationsGenerales.TypeOperation.IsOneOf(TypeOperation.BranchementAvecMade, TypeOperation.BranchementHorsMade, TypeOperation.ChangementCompteurSurExistant))
            {
                IsRequired(model, _ => _.CoupurePlusAccesssible, TypeCoupureAccessible.None);
            }
        }
        private void ValidateOrgCoupEmplacementCcpi(IFicheComptageViewModel master, IOrganeCoupureViewModel model)
        {
            // Same list plus PoseBp makes the location required, and the "CCPI" coherence check
            // runs for every operation.
            if (master.InformationsGenerales.TypeOperation.IsOneOf(TypeOperation.BranchementAvecMade, TypeOperation.BranchementHorsMade, TypeOperation.ChangementCompteurSurExistant, TypeOperation.PoseBp))
            {
                IsRequired(model, _ => _.EmplacementCcpi, TypeEmplacementEquipement.None);
            }
            IsValidConditionnal(model, _ => _.EmplacementCcpi, "CCPI");
        }

        /// <summary>
        /// Section check for IConsuelViewModel; only NumeroConsuel has a rule, so the other four
        /// properties always yield empty lists.
        /// </summary>
        public IList<string> IsValidConsuel(IFicheComptageViewModel master, IConsuelViewModel model)
        {
            var errors = new List<string>();
            if (model == null) return errors;

            errors.AddRange(IsValidConsuel(master, model, _ => _.ConsuelRemis));
            errors.AddRange(IsValidConsuel(master, model, _ => _.NumeroConsuel));
            errors.AddRange(IsValidConsuel(master, model, _ => _.ConventionEnedisFranceTelecom));
            errors.AddRange(IsValidConsuel(master, model, _ => _.TrancheeAvecFranceTelecom));
            errors.AddRange(IsValidConsuel(master, model, _ => _.Commentaire));
            return errors;
        }

        public IList<string> IsValidConsuel<TProperty>(IFicheComptageViewModel master, IConsuelViewModel model, Expression<Func<IConsuelViewModel, TProperty>> expression)
        {
            _errors = new List<string>();

            if (model == null) return _errors;

            switch (((MemberExpression)expression.Body).Member.Name)
            {
                case "NumeroConsuel":
                    ValidateConsuelNumeroConsuel(master, model);
                    break;
            }
            return _errors;
        }

        private void ValidateConsuelNumeroConsuel(IFicheComptageViewModel master, IConsuelViewModel model)
        {
            // Required only for BranchementAvecMade, and 14 characters whenever filled.
            if (master.InformationsGenerales.TypeOperation == TypeOperation.BranchementAvecMade)
            {
                IsRequired(model, _ => _.NumeroConsuel, string.Empty);
            }
            IsFixedLength(model, _ => _.NumeroConsuel, 14);
        }

        /// <summary>
        /// Compiles the expression on each call to read the value. Null or empty passes, leaving
        /// absence to IsRequired; otherwise the length must equal requiredSize exactly, so with 12
        /// a value of 11 or 13 characters fails.
        /// </summary>
        private void IsFixedLength<TViewModel>(TViewModel viewModel, Expression<Func<TViewModel, string>> propertyExp, int requiredSize)
        {
            var value = propertyExp.Compile().Invoke(viewModel);
            if (!string.IsNullOrEmpty(value) && value.Length != requiredSize)
            {
                AddError(viewModel, propertyExp, string.Format(MsgLongueurFixe, requiredSize));
            }
        }

        /// <summary>
        /// A value is missing when it is null or, if defaultValue is non-null, equal to it. So
        /// string.Empty flags null and "", an enum's None flags None, and a null default flags only
        /// null. For a non-nullable value type the null test is always false.
        /// </summary>
        private void IsRequired<TViewModel, TProperty>(TViewModel viewModel, Expression<Func<TViewModel, TProperty>> propertyExp, TProperty defaultValue = default)
        {
            var value = propertyExp.Compile().Invoke(viewModel);
            if (value == null || (defaultValue != null && value.Equals(defaultValue)))
            {
                AddError(viewModel, propertyExp, MsgObligatoire);
            }
        }

        /// <summary>
        /// Validity is decided by DescriptionConditionalAttribute.IsValidValue from the current
        /// value and the criteria string. The struct constraint limits this check to value-type
        /// properties such as enums.
        /// </summary>
        private void IsValidConditionnal<TViewModel, TProperty>(TViewModel viewModel, Expression<Func<TViewModel, TProperty>> propertyExp, string criteria)
            where TProperty : struct
        {
            var isValid = DescriptionConditionalAttribute.IsValidValue(propertyExp.Compile().Invoke(viewModel), criteria);
            if (!isValid)
            {
                AddError(viewModel, propertyExp, "La valeur n'est pas cohérente avec le contexte");
            }
        }

        /// <summary>
        /// An identifier makes the key required, and a non-empty key must have 2 characters. With
        /// neither identifier nor key nothing more is checked; otherwise KeyFicheComptageValidator
        /// judges the pair.
        /// </summary>
        private void IsValidKey<TViewModel>(TViewModel viewModel, Expression<Func<TViewModel, string>> propertyExp, string identifiant)
        {
            if (!string.IsNullOrEmpty(identifiant))
            {
                IsRequired(viewModel, propertyExp, string.Empty);
            }
            IsFixedLength(viewModel, propertyExp, 2);

            var cle = propertyExp.Compile().Invoke(viewModel);
            // Example: an empty identifier with an empty key returns here with no message, while
            // an empty identifier with key "07" still goes to the validator.
            if (string.IsNullOrEmpty(identifiant) && string.IsNullOrEmpty(cle))
            {
                return;
            }

            // A new validator is created for each key check. The invalid-key message is added only
            // when IsValid fails and BypassKeyValidation, called with the view model and null,
            // also returns false.
            var validator = new KeyFicheComptageValidator();
            if (!validator.IsValid(identifiant, cle) && !validator.BypassKeyValidation(viewModel, null))
            {
                AddError(viewModel, propertyExp, "Clé invalide");
            }
        }

        /// <summary>
        /// Returns true for None, so a missing operation is reported once, by IsRequired. Otherwise
        /// the operation must be one of the pair allowed for the intervention: BranchementNeuf with
        /// BranchementAvecMade or BranchementHorsMade, BranchementProvisoire with PoseBp or
        /// DeposeBp, ModificationDeBranchement with ChangementCompteurSurExistant or
        /// DeposeDefinitive.
        /// </summary>
        private bool TestCoherenceTypeOperation(IInformationGeneraleViewModel model)
        {
            if (model.TypeOperation == TypeOperation.None)
            {
                return true;
            }

            if (model.TypeIntervention.HasValue)
            {
                switch (model.TypeIntervention.Value)
                {
                    case TypeIntervention.BranchementNeuf:
                        return model.TypeOperation.IsOneOf(TypeOperation.BranchementAvecMade, TypeOperation.BranchementHorsMade);
                    case TypeIntervention.BranchementProvisoire:
                        return model.TypeOperation.IsOneOf(TypeOperation.PoseBp, TypeOperation.DeposeBp);
                    case TypeIntervention.ModificationDeBranchement:
                        return model.TypeOperation.IsOneOf(TypeOperation.ChangementCompteurSurExistant, TypeOperation.DeposeDefinitive);
                }
            }
            // A null TypeIntervention, or an intervention not handled above, makes every operation
            // other than None incompatible.
            return false;
        }

        /// <summary>
        /// Hook for derived classes; the base accepts every constructor code, including null.
        /// </summary>
        protected virtual bool IsValidConstructeurDisjoncteur(string constructeur)
        {
            return true;
        }

        /// <summary>
        /// Hook for derived classes; the base accepts every id, including null.
        /// </summary>
        protected virtual bool IsValidTypeCompteur(int? idTypeCompteur)
        {
            return true;
        }
    }
}
