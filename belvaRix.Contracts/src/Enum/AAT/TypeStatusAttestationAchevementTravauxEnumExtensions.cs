/*
 * Maps completion-certificate statuses to French display labels and color names.
 */
using System;

namespace belvaRix.Contracts.Enum.AAT
{
	public static class TypeStatusAttestationAchevementTravauxEnumExtensions
	{
		public static string GetString(this TypeStatusAttestationAchevementTravauxEnum status)
		{
			switch (status)
			{
				case TypeStatusAttestationAchevementTravauxEnum.Valid:
					return "Validée";

				case TypeStatusAttestationAchevementTravauxEnum.ToValid:
					return "A valider";

				case TypeStatusAttestationAchevementTravauxEnum.Brouillon:
					return "Brouillon";
			}

			// Any status not listed above yields an empty label.
			return string.Empty;
		}

		public static string GetColor(this TypeStatusAttestationAchevementTravauxEnum status)
		{
			switch (status)
			{
				case TypeStatusAttestationAchevementTravauxEnum.Valid:
					return "GreenSolrenor";

				case TypeStatusAttestationAchevementTravauxEnum.ToValid:
					return "RedTextColor";

				case TypeStatusAttestationAchevementTravauxEnum.Brouillon:
					return "AffaireTagTextColor";
			}
			// An unlisted status falls back to the same color as `ToValid`.
			return "RedTextColor";
		}
	}
}
