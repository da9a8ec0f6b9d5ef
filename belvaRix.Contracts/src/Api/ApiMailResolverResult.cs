using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class ApiMailResolverResult : IMailResolverResult
	{
		public ApiMailResolverResult()
		{ }
		/// <summary>
		/// Trims Mail and NomComplet when converting from the interface; ForTypeString is not part
		/// of the interface and stays null.
		/// </summary>
		public ApiMailResolverResult(IMailResolverResult source)
		{
			Id = source.Id;
			ForType = source.ForType;
			Mail = source.Mail?.Trim();
			NomComplet = source.NomComplet?.Trim();
			IsFallback = source.IsFallback;
			InitialTypeIntervenantString = source.InitialTypeIntervenantString;
		}
		/// <summary>
		/// Copy constructor: unlike the interface overload it keeps ForTypeString and does no
		/// trimming.
		/// </summary>
		public ApiMailResolverResult(ApiMailResolverResult other)
		{
			ForTypeString = other.ForTypeString;
			Id = other.Id;
			ForType = other.ForType;
			Mail = other.Mail;
			NomComplet = other.NomComplet;
			IsFallback = other.IsFallback;
			InitialTypeIntervenantString = other.InitialTypeIntervenantString;
		}

		/// <summary>
		/// Id du rôle selon la source.
		/// Pour le SAP c'est un type intervenant. Ex H-ID
		/// Pour le geo c'est un web role. Ex 'ec'
		/// </summary>
		[DataMember]
		public string ForTypeString { get; set; }

		/// <summary>
		/// The mail id
		/// Can be an internal id from the mail database
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// No Order set, so these members serialize in the serializer's default order.
		/// </summary>
		[DataMember]
		public int ForType { get; set; }


		/// <summary>
		/// The exact mail
		/// </summary>
		[DataMember]
		public string Mail { get; set; }

		/// <summary>
		/// The complete name
		/// </summary>
		[DataMember]
		public string NomComplet { get; set; }

		/// <summary>
		/// Defines if the mail is a fallback mail when it's not found in the mail database
		/// True will say the mail is probably wrong
		/// </summary>
		[DataMember]
		public bool IsFallback { get; set; }

		/// <summary>
		/// The initial value that has been set with <see cref="TypeIntervenantStringExtensions.WithSuppliedInitialValue(string)" />
		/// </summary>
		[DataMember]
		public string InitialTypeIntervenantString { get; set; }

	}

	public static class MailResolverResultExtensions
	{
		/// <summary>
		/// Gives null for any implementation other than ApiMailResolverResult, since only that
		/// class carries ForTypeString.
		/// </summary>
		public static string ForTypeString(this IMailResolverResult i)
		{
			return (i as ApiMailResolverResult)?.ForTypeString;
		}
	}
}
