/*
 * Persists a resolved mail configuration for a contact by reusing the fields copied by
 * Table_EchangeConfigurationBase and adding TypeString.
 */
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("ContactConfiguration")]
	public class Table_ContactConfiguration : Table_EchangeConfigurationBase
	{
		public Table_ContactConfiguration()
		{
		}

		public Table_ContactConfiguration(IPrestationMailResolverResult other) : base(other)
		{
		}

		/// <summary>
		/// Only this overload fills TypeString, read from ForTypeString after a cast to
		/// ApiMailResolverResult. The interface overload leaves it null.
		/// </summary>
		public Table_ContactConfiguration(PrestationMailResolverResult other) : base(other)
		{
			TypeString = ((ApiMailResolverResult) other).ForTypeString;
		}

		public string TypeString { get; set; }
	}
}
