/*
 * Wraps the "ControleChantier" controller. It lists the user's controls, those still to do or
 * those of an affaire, reads one control or its configuration, and deletes or saves controls as a
 * draft or as final with grouped attachments. It also lists validators. Reads and deletes pass the
 * id as a path segment; the validator list instead uses a query parameter and may ask for
 * protobuf.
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
	class WebServiceControleChantiers : WebServiceBase, IWebServiceControleChantiers
	{
		protected override string Controller
		{
			get
			{
				return "ControleChantier";
			}
		}

		public WebServiceControleChantiers(ILifetimeScope scope) : base(scope)
		{
		}

		/// <summary>
		/// No id or query parameter is sent; the request carries only what the base class adds,
		/// including the API token unless it is marked anonymous.
		/// </summary>
		public async Task<IEnumerable<IControleChantierControle>> ControleChantiersMe(CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Me",
			};

			return await GetDataWithRequestAsync<IEnumerable<ControleChantierControle>>(param, ctk);
		}

		public async Task<IEnumerable<IControleChantierControle>> ControleChantiersTodo(CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "ToDo",
			};

			return await GetDataWithRequestAsync<IEnumerable<ControleChantierControle>>(param, ctk);
		}

		/// <summary>
		/// Path-segment form: id 42 gives .../ControleChantier/Affaire/42. Configuration, One and
		/// Delete build their URLs the same way.
		/// </summary>
		public async Task<IEnumerable<IControleChantierControle>> ControleChantiersAffaire(int id, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Affaire",
				Segments = new object[] { id }
			};

			return await GetDataWithRequestAsync<IEnumerable<ControleChantierControle>>(param, ctk);
		}

		public async Task<IControleChantierConfigurationResult> ControleChantiersConfiguration(int id, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Configuration",
				Segments = new object[] { id }
			};

			return await GetDataWithRequestAsync<ControleChantierConfigurationResult>(param, ctk);
		}

		public async Task<IControleChantierControle> ControleChantiersOne(int id, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "One",
				Segments = new object[] { id }
			};

			return await GetDataWithRequestAsync<ControleChantierControle>(param, ctk);
		}

		/// <summary>
		/// Uses GetContentRequestAsync because no body is read back; its result is discarded, and a
		/// failed delete surfaces as an exception.
		/// </summary>
		public async Task ControleChantiersDelete(int id, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Method = HttpMethod.Delete,
				Action = "Delete",
				Segments = new object[] { id }
			};

			await GetContentRequestAsync(param, ctk);
		}

		/// <summary>
		/// Draft save: a multipart POST whose files come from the grouped dictionary, flattened to
		/// keys such as "3#photo.jpg" for group 3. Files with the same name in different groups
		/// therefore stay apart.
		/// </summary>
		public async Task<IControleChantierControle> ControleChantiersSaveBrouillon(IControleChantierControle data, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters<IControleChantierControle>
			{
				Method = HttpMethod.Post,
				Action = "SendBrouillonMultipart",
				TypeData = TypeData.Multipart,
				Data = data,
				PiecesJointes = BuildPieceJointeDictionary(pjs)
			};

			return await GetDataWithRequestAsync<ControleChantierControle, IControleChantierControle>(param, ctk);
		}

		/// <summary>
		/// Same request as the draft save, except that it uses the SendMultipart action.
		/// </summary>
		public async Task<IControleChantierControle> ControleChantiersSave(IControleChantierControle data, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters<IControleChantierControle>
			{
				Method = HttpMethod.Post,
				Action = "SendMultipart",
				TypeData = TypeData.Multipart,
				Data = data,
				PiecesJointes = BuildPieceJointeDictionary(pjs)
			};

			return await GetDataWithRequestAsync<ControleChantierControle, IControleChantierControle>(param, ctk);
		}

		/// <summary>
		/// Asks for protobuf when available by passing the optional serializer to the Accept step;
		/// the affaire id goes into the query string under the name id.
		/// </summary>
		public async Task<IEnumerable<Tuple<Guid, string>>> ControleValideurs(int affaireId, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "ListeValideur",
				UrlQueryParams = new Dictionary<string, object?>
				{
					["id"] = affaireId
				},
				AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
			};
			return await GetDataWithRequestAsync<IEnumerable<Tuple<Guid, string>>>(param, ctk);
		}
	}
}
