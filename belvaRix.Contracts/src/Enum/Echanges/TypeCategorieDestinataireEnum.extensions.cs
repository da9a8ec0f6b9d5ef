/*
 * Reads display metadata from attributes on `TypeCategorieDestinataireEnum` fields by reflection.
 * It returns a description, a family, and a CSS class derived from that family, with an empty or
 * `None` fallback at each step where the field or attribute is missing.
 */
using belvaRix.Contracts.Attributes;
using System;
using System.Linq;
using System.Reflection;

namespace belvaRix.Contracts.Enum.Echanges
{
	public static class TypeCategorieDestinataireEnumExtension
	{
		public static string Description(this TypeCategorieDestinataireEnum? typeDestinataire)
		{
			// Only the nullable form has a description, and null yields an empty string.
			if (!typeDestinataire.HasValue) return string.Empty;

			// Undefined or combined values print as numbers or comma lists that name no field, so
			// `field` is null.
			var field = typeof(TypeCategorieDestinataireEnum).GetField(typeDestinataire.ToString());

			if (field is null) return string.Empty;

			if (field.IsDefined(typeof(EnumDisplayNameAttribute), false))
			{
				return ((EnumDisplayNameAttribute)field.GetCustomAttributes(typeof(EnumDisplayNameAttribute), false).First()).Description;
			}

			return string.Empty;
		}

		/// <summary>
		/// The first `FamilleDestinataireAttribute` wins. Without one, the result is `None`.
		/// </summary>
		public static FamilleDestinataireEnum GetFamille(this TypeCategorieDestinataireEnum typeDestinataire)
		{
			var field = typeof(TypeCategorieDestinataireEnum).GetField(typeDestinataire.ToString());

			if (field is null) return FamilleDestinataireEnum.None;

			if (field.IsDefined(typeof(FamilleDestinataireAttribute), false))
			{ 
				return ((FamilleDestinataireAttribute)field.GetCustomAttributes(typeof(FamilleDestinataireAttribute), false).First()).Famille;
			}

			return FamilleDestinataireEnum.None;
		}

		/// <summary>
		/// `Interne` and `Externe` map to class names. `None` and any other family give an empty
		/// string.
		/// </summary>
		public static string GetFamilleClassCss(this TypeCategorieDestinataireEnum typeDestinataire)
		{
			FamilleDestinataireEnum famille = typeDestinataire.GetFamille();
			switch (famille)
			{
				case FamilleDestinataireEnum.Interne:
					return "interne";
				case FamilleDestinataireEnum.Externe:
					return "externe";
				default:
					return string.Empty;
			}
		}
	}
}
