using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Service.FicheComptage;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.Helpers.Specific
{
	/// <summary>
	/// Builds picker lists, status colours and scan results for metering sheets, and decides
	/// whether a sheet may be submitted.
	/// </summary>
	public static class FicheComptageHelper
	{
		#region Constantes

		public const string InvalidIdLength = "Longueur d'identifiant invalide.";
		public const string IdNotFound = "Identifiant introuvable";
		public const string DisjGenElecWarning = "Disjoncteur General Electric construit avant 2018 : veuillez saisir la clé manuellement.";
		public const string KeyNotFound = "Impossible de déterminer la clé associée à l'identifiant.";

		#endregion Constantes

		#region Methods

		public static ICollection<PickerItem<int>> GetListTypeCompteur(string codeConstructeur, TypeTechnologieCompteur technoCompteur, TypePuissanceSoutirageEnum nbFils, IEnumerable<Table_TypeCompteur> typesCompteurs,
			bool addEmpty = false)
		{
			var pickerItems = new List<PickerItem<int>>();

			// Despite its name, techEmpty is true when a technology IS selected; with no
			// technology the list holds only the "--" placeholder.
			bool techEmpty = technoCompteur != TypeTechnologieCompteur.Empty;
			if (techEmpty)
			{
				typesCompteurs = typesCompteurs.Where((a) => a.TypeTechnologieCompteur == (short)technoCompteur);
				if (nbFils != TypePuissanceSoutirageEnum.None)
				{
					typesCompteurs = typesCompteurs.Where((a) => a.TypeNombrePole == (short)nbFils);
				}

				if (!string.IsNullOrEmpty(codeConstructeur))
				{
					// Maker codes are compared ignoring case, so "abc" matches a ConstructeurCode
					// of "ABC".
					typesCompteurs = typesCompteurs.Where((a) => codeConstructeur.Equals(a.ConstructeurCode, StringComparison.InvariantCultureIgnoreCase));
				}

				pickerItems = typesCompteurs
					.Select((a) => new PickerItem<int>
					{
						Key = a.Id,
						DisplayValue = a.Libelle,
						Subtitle = a.ConstructeurNom
					})
					.ToList();
			}

			// The "--" entry with key 0 is always added when no technology is chosen, so the
			// picker is never empty.
			if (addEmpty || !techEmpty)
			{
				pickerItems.Insert(0, new PickerItem<int>(0, "--"));
			}

			return pickerItems.ToArray();
		}

		public static ICollection<PickerItem<string>> GetListConstructeurDisjoncteur(IEnumerable<Table_ConstructeurDisjoncteur> constructeurs, bool addEmpty = false)
		{
			var result = constructeurs
				.Select((a) => new PickerItem<string> { DisplayValue = a.Nom, Key = a.CodeGinko })
				.ToList();

			if (addEmpty)
			{
				result.Insert(0, new PickerItem<string>("0", "--"));
			}

			return result;
		}

		public static string GetStatusColor(TypeStatutFicheComptage status)
		{
			switch (status)
			{
				case TypeStatutFicheComptage.EnCours:
					return "RedTextColor";

				case TypeStatutFicheComptage.Brouillon:
					return "AffaireTagTextColor";

				case TypeStatutFicheComptage.EnErreur:
					return "GreenSolrenor";

				case TypeStatutFicheComptage.Soumise:
					return "StepButtonTextColorActive";

				default:
					// Any status outside the four handled values throws instead of falling back to
					// a colour.
					throw new ArgumentOutOfRangeException(nameof(status), status, null);
			}
		}

		/// <summary>
		/// Returns false only when the field that applies is explicitly Empty: the grid for Linky,
		/// the tariff option otherwise. A null value counts as set.
		/// </summary>
		public static bool SetHasGrilleOrOption(bool isLinky, TypeGrilleDistributeurEnum? grilleDistri, TypeOptionTarifaireEnum? optionTarif)
		{
			if ((isLinky && (grilleDistri == TypeGrilleDistributeurEnum.Empty))
				|| (!isLinky && (optionTarif == TypeOptionTarifaireEnum.Empty)))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns (id, key), or null when the scan is empty or its length is unusable; in both
		/// null cases an alert is raised first.
		/// </summary>
		public static Tuple<string, string> HandleScanResult(string textValue, EventHandler<string> scanAlert, IDisjoncteurViewModel disjVm)
		{
			if (string.IsNullOrEmpty(textValue))
			{
				scanAlert?.Invoke(disjVm, IdNotFound);
				return null;
			}

			// Only spaces are removed, so "1234 5678 9012" becomes a 12-character id.
			string cleanedId = textValue.Replace(" ", string.Empty);

			if (ScannedIdHasExploitableLength(cleanedId))
			{
				return CalcultateKeyFromCorrectId(cleanedId, scanAlert, disjVm);
			}

			scanAlert?.Invoke(disjVm, InvalidIdLength);
			return null;
		}

		private static bool ScannedIdHasExploitableLength(string cleanedId)
		{
			// 12 characters is a bare id; 14 is the id followed by a 2-character check key.
			return cleanedId.Length == 12 || cleanedId.Length == 14;
		}

		private static Tuple<string, string> CalcultateKeyFromCorrectId(string cleanedId, EventHandler<string> scanAlert, IDisjoncteurViewModel disjVm)
		{
			string key = null;
			// The first 12 characters are always the id, whatever the scanned length.
			string idDc = cleanedId.Substring(0, 12);

			string newId = idDc;

			var keyValidator = new KeyFicheComptageValidator();

			// When validation is bypassed the key stays null and the user is told to enter it by
			// hand.
			if (keyValidator.BypassKeyValidation(disjVm, idDc))
			{
				scanAlert?.Invoke(disjVm, DisjGenElecWarning);
			}
			else
			{
				string keyCalculate = keyValidator.GetKey(idDc);

				// A 12-character scan takes the calculated key as is; a 14-character scan keeps it
				// only if its last 2 characters match.
				if (cleanedId.Length == 12 || (!string.IsNullOrEmpty(keyCalculate) && keyCalculate.Equals(cleanedId.Substring(12, 2))))
				{
					key = keyCalculate;
				}

				if (key == null)
				{
					scanAlert?.Invoke(disjVm, KeyNotFound);
				}
			}

			// The id is returned even when the key is null, so the caller can fill in the id
			// alone.
			return new Tuple<string, string>(newId, key);
		}

		/// <summary>
		/// Only EnCours may be submitted; every other status returns false with a message for the
		/// user.
		/// </summary>
		public static bool CanSubmitFromStatutFc(TypeStatutFicheComptage typeStatut, out string msgFromStatutFc)
		{
			msgFromStatutFc = string.Empty;

			switch (typeStatut)
			{
				case TypeStatutFicheComptage.EnCours:
					return true;

				case TypeStatutFicheComptage.Brouillon:
					msgFromStatutFc = "Impossible de soumettre une fiche comptage non complétée.";
					return false;

				case TypeStatutFicheComptage.EnErreur:
				case TypeStatutFicheComptage.Soumise:
					msgFromStatutFc = "Fiche comptage déja validée.";
					return false;

				default:
					msgFromStatutFc = "Le statut de cette fiche comptage ne permet pas de la soumettre.";
					return false;
			}
		}

		public static bool CanSubmitFromStatutFcAndSynchro(TypeStatutFicheComptage typeStatut, SyncStatus syncStatutFc, out string msgFromStatutFcAndSynchro)
		{
			msgFromStatutFcAndSynchro = string.Empty;

			// The status check runs first, so its message wins over the sync message.
			if (!CanSubmitFromStatutFc(typeStatut, out string msgFromStatut))
			{
				msgFromStatutFcAndSynchro = msgFromStatut;
				return false;
			}

			if (syncStatutFc == SyncStatus.Synchronized)
			{
				return true;
			}

			msgFromStatutFcAndSynchro = "Cette fiche n'est pas synchronisée, veuillez vous connecter et rafraîchir la page.";
			return false;
		}

		public static bool UserHasRightsToSubmit(int fkIdPlaque)
		{
			// Submission rights are granted per plaque through the ids held in the current
			// settings.
			return Settings.Current.CanSubmitFicheComptageByPlaque.Contains(fkIdPlaque);
		}

		#endregion Methods
	}
}
