/*
 * Calls the "Branchement" controller to upload and delete attachment records, read one affaire or
 * a paged list filtered by date and contract number, and fetch document results. Each method only
 * fills ApiRequestParameters and hands them to the base class helpers.
 */
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Storage;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;

namespace dralaVia.Mobile.Core.WebServices
{
	class WebServiceBranchement : WebServiceBase, IWebServiceBranchement
	{
		protected override string Controller
		{
			get
			{
				return "Branchement";
			}
		}

		public WebServiceBranchement(ILifetimeScope scope) : base(scope)
		{
		}

		/// <summary>
		/// Multipart POST whose first part is pjApi as JSON and whose single file part is named
		/// after pj's file name; the reply is read as a string.
		/// </summary>
		public async Task<string> DeposePieceJointeBranchementMultipart(OgedPieceJointePpOsrApi pjApi, IUploadPieceJointe pj, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters<OgedPieceJointePpOsrApi>
			{
				Method = HttpMethod.Post,
				Action = "UploadPieceJointePpOsrApi",
				TypeData = TypeData.Multipart,
				Data = pjApi,
				PiecesJointes = BuildPieceJointeDictionary(new List<IUploadPieceJointe> { pj })
			};
			return await GetDataWithRequestAsync<string, OgedPieceJointePpOsrApi>(param, ctk);
		}

		/// <summary>
		/// Paged query: skip and take go into the query string, and the date is written as
		/// yyyy-MM-dd, so its time part is dropped.
		/// </summary>
		public async Task<IEnumerable<AffaireJalons>> Branchement(DateTime date, string numContrat, int skip, int take, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "ByDateAndContrat",
				UrlQueryParams = new Dictionary<string, object>
				{
					["skip"] = skip,
					["take"] = take,
					["date"] = date.ToString("yyyy-MM-dd"),
					["numContrat"] = numContrat
				}
			};

			return await GetDataWithRequestAsync<IEnumerable<AffaireJalons>>(param, ctk);
		}

		/// <summary>
		/// The id travels as a query parameter rather than a path segment, giving
		/// .../Branchement/One?id=affaireId.
		/// </summary>
		public async Task<AffaireJalons> Branchement(int affaireId, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "One",
				UrlQueryParams = new Dictionary<string, object>
				{
					["id"] = affaireId,
				}
			};

			return await GetDataWithRequestAsync<AffaireJalons>(param, ctk);
		}

		public async Task<OgedPieceJointeResultApi> OgedDocuments(int affaireId, belvaRix.Contracts.Enum.TypeModeleDocumentOgedEnum typeModeleDoc, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters
			{
				Action = "Documents",
				UrlQueryParams = new Dictionary<string, object>
				{
					["id"] = affaireId,
					["typeModeleDoc"] = typeModeleDoc,
				}
			};

			return await GetDataWithRequestAsync<OgedPieceJointeResultApi>(param, ctk);
		}

		/// <summary>
		/// A DELETE that carries the file description as a JSON body instead of putting an id in
		/// the URL.
		/// </summary>
		public async Task<ResponseValidity> DeletePieceJointeBranchement(OgedPieceJointePpOsrApi fileInfo, CancellationToken ctk = default(CancellationToken))
		{
			var param = new ApiRequestParameters<OgedPieceJointePpOsrApi>
			{
				Method = HttpMethod.Delete,
				Action = "DeletePieceJointe",
				TypeData = TypeData.Json,
				Data = fileInfo
			};

			return await GetDataWithRequestAsync<ResponseValidity, OgedPieceJointePpOsrApi>(param, ctk);
		}
	}
}
