/*
 * Stores one intervenant's configuration for site controls as a local row. The two collections are
 * flattened into text columns: Tranches becomes a JSON dictionary and the available gammes become
 * a semicolon-separated list of integers. Both are parsed back on read, and bad content is
 * skipped. The database generates its own integer Id, so the intervenant's string id is kept apart
 * in IdEntreprise and returned as IIntervenantAffaire.Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("ControleChantierConfiguration_R0")]
	public class Table_ControleChantierConfiguration : IControleChantierConfiguration
	{
		public Table_ControleChantierConfiguration() { }

		public Table_ControleChantierConfiguration(IControleChantierConfiguration other)
		{
			// The source's Id is the string intervenant id. It goes into IdEntreprise because the
			// int Id on this row is the database identity.
			IdEntreprise = other.Id;
			Entreprise = other.Entreprise;
			NomPrenom = other.NomPrenom;
			Telephone = other.Telephone;
			Email = other.Email;
			GroupId = other.GroupId;
			RoleId = other.RoleId;
			MaskDroit = other.MaskDroit;
			TypeLiaison = other.TypeLiaison;
			MailContrat = other.MailContrat;
			// JSON is written only when there is at least one tranche. A null or empty dictionary
			// leaves the column null, and the getter then returns an empty dictionary.
			if (other.Tranches?.Any() == true) Tranches = JsonConvert.SerializeObject(other.Tranches);
			// Gammes are joined with ';' using the invariant culture. For example, gammes 3 and 12
			// become "3;12", which GetAvailableGammes parses back.
			AvailablesGammes = string.Join(";", 
				other.GetAvailableGammes().Select(b => b.ToString(System.Globalization.CultureInfo.InvariantCulture)));
		}

		public string IdEntreprise { get; set; }
		string IIntervenantAffaire.Id => IdEntreprise;
		/// <summary>
		/// Identity key: the database assigns it on insert, and it is separate from the
		/// intervenant's IdEntreprise.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }
		public int FkIdAffaire { get; set; }
		public string NomPrenom { get; set; }
		public string Telephone { get; set; }
		public string Email { get; set; }
		public int GroupId { get; set; }
		public int RoleId { get; set; }
		public int MaskDroit { get; set; }
		public int TypeLiaison { get; set; }
		public string MailContrat { get; set; }
		public string Entreprise { get; set; }
		/// <summary>
		/// No interlocutor is stored, so this always returns null.
		/// </summary>
		public IIntervenantAffaire Interlocuteur => null;
		public string Tranches { get; set; }
		public string AvailablesGammes { get; set; }

		IDictionary<int, string> IControleChantierConfiguration.Tranches
		{
			get
			{
				// A null or empty column yields an empty dictionary. JSON that fails to
				// deserialize is swallowed by the catch and also yields an empty dictionary, so
				// callers never see an exception from this getter.
				if (string.IsNullOrEmpty(Tranches))
					return new Dictionary<int, string>();
				try
				{
					return JsonConvert.DeserializeObject<IDictionary<int, string>>(Tranches);
				}
				catch
				{
					// ignored
				}
				return new Dictionary<int, string>();
			}
		}

		/// <summary>
		/// Splits on ';', drops empty entries and any piece that is not an integer, and removes
		/// duplicates through the HashSet. For example, "3;;x;12;3" gives 3 and 12. The order of
		/// the result is not guaranteed.
		/// </summary>
		public IReadOnlyList<int> GetAvailableGammes()
		{
			if (string.IsNullOrEmpty(AvailablesGammes)) return new int[0];
			var gammes = new HashSet<int>();
			foreach (var s in AvailablesGammes.Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries))
			{
				// ReSharper disable once InvertIf
				if (int.TryParse(s, out var g))
				{
					gammes.Add(g);
				}
			}
			return gammes.ToArray();
		}
	}
}
