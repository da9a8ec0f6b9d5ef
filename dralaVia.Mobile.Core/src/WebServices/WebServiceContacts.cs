/*
 * Wraps the "Contact" controller. It reads the user's own contacts or those of an affaire, posts
 * new contacts and replies with attachments, and reads mail and workflow configuration. Each
 * method fills ApiRequestParameters and asks the base class for a concrete model type, which it
 * returns through the matching interface.
 */
using belvaRix.Contracts;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Serialization;
using dralaVia.Mobile.Core.Storage;
using Flurl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autofac;

namespace dralaVia.Mobile.Core.WebServices
{
	class WebServiceContacts : WebServiceBase, IWebServiceContacts
	{
		protected override string Controller
		{
			get
			{
				return "Contact";
			}
		}

		public WebServiceContacts(ILifetimeScope scope) : base(scope)
		{
		}

		public async Task<IEnumerable<IContact>> ContactMe(CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Me",
			};

			return await GetDataWithRequestAsync<IEnumerable<Contact>>(param, ctk);
		}

		/// <summary>
		/// New contact: a multipart POST whose JSON part is the contact and whose files are keyed
		/// by file name. Two attachments with the same name make the dictionary build throw before
		/// anything is sent.
		/// </summary>
		public async Task<IContact> ContactDepose(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters<IContact>
			{
				Method = HttpMethod.Post,
				Action = "DeposeMultipart",
				TypeData = TypeData.Multipart,
				Data = contact,
				PiecesJointes = BuildPieceJointeDictionary(piecesJointes)
			};

			return await GetDataWithRequestAsync<Contact, IContact>(param, ctk);
		}
		/// <summary>
		/// Same multipart layout as ContactDepose, but sent as a PUT to ReplyMultipart.
		/// </summary>
		public async Task<IContact> ContactReply(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters<IContact>
			{
				Method = HttpMethod.Put,
				Action = "ReplyMultipart",
				TypeData = TypeData.Multipart,
				Data = contact,
				PiecesJointes = BuildPieceJointeDictionary(piecesJointes)
			};

			return await GetDataWithRequestAsync<Contact, IContact>(param, ctk);
		}

		/// <summary>
		/// The id is a path segment: id 42 gives .../Contact/Affaire/42.
		/// </summary>
		public async Task<IEnumerable<IContact>> ContactAffaire(int id, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Affaire",
				Segments = new object[] { id }
			};

			return await GetDataWithRequestAsync<IEnumerable<Contact>>(param, ctk);
		}

		/// <summary>
		/// Uses both URL forms: id 42 and typeLiaison 1 give
		/// .../Contact/Configuration/42?typeLiaison=1.
		/// </summary>
		public async Task<IEnumerable<IMailResolverResult>> ContactConfiguration(int id, int typeLiaison, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Configuration",
				Segments = new object[] { id },
				UrlQueryParams = new Dictionary<string, object?>
				{
					["typeLiaison"] = typeLiaison
				}
			};

			return await GetDataWithRequestAsync<IEnumerable<ApiMailResolverResult>>(param, ctk);
		}

		/// <summary>
		/// Same path form as ContactConfiguration, but without the typeLiaison query parameter.
		/// </summary>
		public async Task<IEnumerable<IPrestationMailResolverResult>> ContactConfigurationAllAffaire(int id, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "ConfigurationAllAffaire",
				Segments = new object[] { id }
			};

			return await GetDataWithRequestAsync<IEnumerable<PrestationMailResolverResult>>(param, ctk);
		}

		/// <summary>
		/// This call and the next one send every id as a query parameter rather than a path
		/// segment.
		/// </summary>
		public async Task<IEnumerable<IAffaireWorkflowConfiguration>> GetAffaireWorkflowConfigurationContact(int affaireId, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "GetAffaireWorkflowConfigurationContact",
				UrlQueryParams = new Dictionary<string, object?>
				{
					["affaireId"] = affaireId
				}
			};

			return await GetDataWithRequestAsync<IEnumerable<AffaireWorkflowConfiguration>>(param, ctk);
		}

		/// <summary>
		/// All three ids are plain int values, so each one is always written into the query string.
		/// </summary>
		public async Task<IEnumerable<IAffaireWorkflowConfigurationMail>> GetAffaireWorkflowConfigurationMailContact(int affaireId, int affaireEtapeId, int workflowEtapeId, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "GetAffaireWorkflowConfigurationMail",
				UrlQueryParams = new Dictionary<string, object?>
				{
					["affaireId"] = affaireId,
					["affaireEtapeId"] = affaireEtapeId,
					["workflowEtapeId"] = workflowEtapeId
				}
			};

			return await GetDataWithRequestAsync<IEnumerable<AffaireWorkflowConfigurationMail>>(param, ctk);
		}
	}
}
