/*
 * Builds, sends and checks HTTP calls to a versioned REST API for the service classes that derive
 * from it. A call starts as an ApiRequestParameters value. BuildUrl joins the URL parts, Request
 * adds the token and Accept settings, and the generic path attaches a JSON, protobuf or multipart
 * body before sending through a new HttpClient. EnsureSuccessStatusCode turns failure codes into
 * typed exceptions, and HandleGeneralApiException maps whatever is thrown. The constructor's scope
 * supplies the token provider, the file system and an optional protobuf serializer.
 */
using belvaRix.Contracts;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Serialization;
using dralaVia.Mobile.Core.Storage;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using Flurl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;

namespace dralaVia.Mobile.Core.WebServices
{
	abstract class WebServiceBase
	{
		protected string Version { get; set; } = "0";
		protected abstract string Controller { get; }
		protected ILifetimeScope Scope { get; }
		protected IApiUserProvider ApiUserProvider { get; }
		/// <summary>
		/// Resolved with ResolveOptional, so it can be null; the multipart builder checks for null
		/// and falls back to JSON, while the other callers pass it on unchanged.
		/// </summary>
		protected IProtobufSerializer? ProtobufSerializer { get; }
		protected IFileSystem FileSystem { get; }

		protected WebServiceBase(ILifetimeScope scope)
		{
			Scope = scope;
			ApiUserProvider = scope.Resolve<IApiUserProvider>();
			ProtobufSerializer = scope.ResolveOptional<IProtobufSerializer>();
			FileSystem = scope.Resolve<IFileSystem>();
		}

		/// <summary>
		/// Url.Combine joins the parts with one slash between each, in this fixed order. For
		/// example, Version "0", Controller "Contact", Action "Affaire" and Segments { 12 } give
		/// BaseUrl/0/Contact/Affaire/12; extra segments are turned into text with ToString.
		/// </summary>
		protected Uri BuildUrl(ApiRequestParameters parameters)
		{
			var segments = new List<string?>{
					ApiRequestBuilder.BaseUrl,
					Version,
					Controller,
					parameters.Action,
				};

			if (parameters.Segments != null)
			{
				segments.AddRange(parameters.Segments.Select(b => b?.ToString()));
			}

			var url = new Url(Url.Combine(segments.ToArray()));

			if (parameters.UrlQueryParams?.Any() == true)
			{
				foreach (var param in parameters.UrlQueryParams)
				{
					// NameOnly makes a parameter whose value is null appear as its bare name, with
					// no "=value".
					url.SetQueryParam(param.Key, param.Value, Flurl.NullValueHandling.NameOnly);
				}
			}

			return url.ToUri();
		}

		/// <summary>
		/// This is the first step of both SendRequestAsync overloads: it fixes the URL, method,
		/// token and Accept settings, and SetData adds any body afterwards.
		/// </summary>
		private ApiRequestBuilder Request(ApiRequestParameters parameters)
		{
			var uri = BuildUrl(parameters);

			var requestBuilder = new ApiRequestBuilder(parameters.Method, uri);

			if (!parameters.IsAnonymeRequest)
			{
				requestBuilder.ApiToken(ApiUserProvider.ApiToken);
			}
			
			SetAcceptedReturnType(requestBuilder, parameters);

			return requestBuilder;
		}

		/// <summary>
		/// A TypeData value not listed here leaves the request without a body; only the multipart
		/// cases await, because they open attachment files.
		/// </summary>
		private async Task SetData<TData>(ApiRequestBuilder requestBuilder, ApiRequestParameters<TData> parameters)
		{
			switch (parameters.TypeData)
			{
				case TypeData.Json:
					requestBuilder.JsonData(parameters.Data);
					break;
				case TypeData.Proto:
					requestBuilder.ProtoData(parameters.Data, ProtobufSerializer);
					break;
				case TypeData.JsonOrProto:
					requestBuilder.ProtoOrJsonData(parameters.Data, ProtobufSerializer);
					break;
				case TypeData.Multipart:
					await BuildMultipartFileRequestContent<TData>(requestBuilder, parameters);
					break;
				case TypeData.MultipartWithProto:
					await BuildMultipartFileRequestContent<TData>(requestBuilder, parameters, withProto: true);
					break;
			}
		}

		/// <summary>
		/// Only ProtoIfAvailable changes the request; any other value leaves the builder as it is.
		/// </summary>
		private void SetAcceptedReturnType(ApiRequestBuilder requestBuilder, ApiRequestParameters parameters)
		{
			switch (parameters.AcceptedReturnType)
			{
				case AcceptedReturnType.ProtoIfAvailable:
					requestBuilder.AcceptProtoIfAvailable(ProtobufSerializer);
					break;
			}
		}

		/// <summary>
		/// The first form part holds Data: as protobuf when withProto is set and a serializer
		/// exists, otherwise as UTF-8 JSON without a byte order mark.
		/// </summary>
		private async Task BuildMultipartFileRequestContent<TData>(ApiRequestBuilder requestBuilder, ApiRequestParameters<TData> parameters, bool withProto=false)
		{
			HttpContent postData;
			if (withProto && ProtobufSerializer != null)
			{
				postData = ProtobufCapturedContent.GetContent<TData>(ProtobufSerializer, parameters.Data);
			}
			else
			{
				postData = new StringContent(JsonConvert.SerializeObject(parameters.Data), MobileEncoding.UTF8NoBOM, "application/json");
			}
			var content = new MultipartFormDataContent
			{
				postData,
			};

			// The form is attached before the files are added, but the parts added below are still
			// sent because they go into this same MultipartFormDataContent instance.
			requestBuilder.WithContent(content);

			if (parameters.PiecesJointes is null || !parameters.PiecesJointes.Any())
			{
				return;
			}

			foreach (var pj in parameters.PiecesJointes)
			{
				// Files are opened with CancellationToken.None, so the request's token does not
				// stop this step; each file becomes a part named "files" whose file name is the
				// dictionary key.
				var fObj = await FileSystem.GetFileFromPathAsync(pj.Value.Path, CancellationToken.None);
				var file = await fObj.OpenAsync(FileAccess.Read, CancellationToken.None);
				var postFile = new StreamContent(file);
				content.Add(postFile, "files", pj.Key);
			}
		}

		/// <summary>
		/// Returns a 2xx response untouched. Otherwise it reads the body, disposes the content and
		/// then throws; the read must come first, and a failing read leaves BodyString null.
		/// </summary>
		private HttpResponseMessage EnsureSuccessStatusCode(HttpResponseMessage res)
		{
			if (res.IsSuccessStatusCode)
			{
				return res;
			}

			string? text = null;

			try
			{
				text = res.Content?.ReadAsStringAsync().Result;
			}
			catch (Exception)
			{
			}

			try
			{
				res.Content?.Dispose();
			}
			catch
			{
				//Ignore
			}

			// Six status codes get their own exception type; any other failure code throws a plain
			// ApiException without the body text.
			switch (res.StatusCode)
			{
				case HttpStatusCode.InternalServerError:
					throw new ApiException("Erreur interne du serveur")
					{
						BodyString = text
					};
				case HttpStatusCode.Unauthorized:
					throw new ApiUnauthorizedException("Le serveur a refusé l'autorisation de la requête")
					{
						BodyString = text
					};
				case HttpStatusCode.Forbidden:
					throw new ApiForbiddenException("Le serveur a refusé l'autorisation de la resource")
					{
						BodyString = text
					};
				case HttpStatusCode.NotFound:
					throw new ApiNotFoundException("Le serveur n'a pas trouvé la resource distante")
					{
						BodyString = text
					};
				case HttpStatusCode.Conflict:
					throw new ApiConflictException("Le serveur a refusé de traiter la requête en raison d'un conflit")
					{
						BodyString = text
					};
				case HttpStatusCode.ServiceUnavailable:
					throw new ApiUnavailableException("Le serveur indique que l'API n'est pas disponible")
					{
						BodyString = text
					};
				default:
					throw new ApiException("Une erreur non spécifiée est survenue");
			}
		}

		/// <summary>
		/// By default each key is the file name, or an empty string when that is null.
		/// Dictionary.Add throws on a repeated key, so two attachments with the same name make this
		/// throw. A null list gives an empty dictionary.
		/// </summary>
		protected IDictionary<string, IUploadPieceJointe> BuildPieceJointeDictionary(IEnumerable<IUploadPieceJointe> pjs, Func<IUploadPieceJointe, string>? nameFormat = null)
		{
			var ret = new Dictionary<string, IUploadPieceJointe>();
			if (pjs == null)
			{
				return ret;
			}

			if (nameFormat == null)
			{
				nameFormat = (pj) => pj.Filename ?? "";
			}
			foreach (var pj in pjs)
			{
				ret.Add(nameFormat(pj), pj);
			}
			return ret;
		}

		/// <summary>
		/// Flattens grouped attachments. The default key is "key#filename", so group 3 with
		/// photo.jpg gives "3#photo.jpg"; a name repeated within one group still makes Add throw.
		/// </summary>
		protected IDictionary<string, IUploadPieceJointe> BuildPieceJointeDictionary(IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, Func<int, IUploadPieceJointe, string>? nameFormat = null)
		{
			var ret = new Dictionary<string, IUploadPieceJointe>();
			if (pjs == null)
			{
				return ret;
			}

			if (nameFormat == null)
			{
				nameFormat = (key, pj) => $"{key}#{pj.Filename}";
			}
			foreach (var pjList in pjs)
			{
				foreach (var pj in pjList.Value)
				{
					ret.Add(nameFormat(pjList.Key, pj), pj);
				}
			}
			return ret;
		}

		/// <summary>
		/// A new HttpClient is created for each call and disposed when this method returns.
		/// </summary>
		protected async Task<HttpResponseMessage> SendRequestAsync(ApiRequestParameters parameters, CancellationToken ctk)
		{
			using var client = new HttpClient();
			return await Request(parameters).SendAsync(client, ctk);
		}

		protected async Task<HttpResponseMessage> SendRequestAsync<TData>(ApiRequestParameters<TData> parameters, CancellationToken ctk)
		{
			var request = Request(parameters);

			await SetData(request, parameters);

			using var client = new HttpClient();
			return await request.SendAsync(client, ctk);
		}

		/// <summary>
		/// EnsureSuccessStatusCode throws on any failure code, so this returns true whenever it
		/// returns at all.
		/// </summary>
		protected async Task<bool> GetContentRequestAsync(ApiRequestParameters parameters, CancellationToken ctk = default)
		{
			try
			{
				using var res = await SendRequestAsync(parameters, ctk);
				EnsureSuccessStatusCode(res);

				return res.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				throw HandleGeneralApiException(ex, ctk);
			}
		}

		protected async Task<bool> GetContentRequestAsync<TData>(ApiRequestParameters<TData> parameters, CancellationToken ctk)
		{
			try
			{
				using var res = await SendRequestAsync(parameters, ctk);
				EnsureSuccessStatusCode(res);

				return res.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				throw HandleGeneralApiException(ex, ctk);
			}
		}

		/// <summary>
		/// The body is read with ReadObjectValue, which is given the optional serializer; the
		/// response and its content are disposed after the read.
		/// </summary>
		protected async Task<TResult> GetDataWithRequestAsync<TResult>(ApiRequestParameters parameters, CancellationToken ctk)
		{
			try
			{
				using var res = await SendRequestAsync(parameters, ctk);
				using var ctn = EnsureSuccessStatusCode(res).Content;

				return await ctn.ReadObjectValue<TResult>(ProtobufSerializer);
			}
			catch (Exception ex)
			{
				throw HandleGeneralApiException(ex, ctk);
			}
		}

		protected async Task<TResult> GetDataWithRequestAsync<TResult, TData>(ApiRequestParameters<TData> parameters, CancellationToken ctk)
		{
			try
			{
				using var res = await SendRequestAsync(parameters, ctk);
				using var ctn = EnsureSuccessStatusCode(res).Content;

				return await ctn.ReadObjectValue<TResult>(ProtobufSerializer);
			}
			catch (Exception ex)
			{
				throw HandleGeneralApiException(ex, ctk);
			}
		}

		/// <summary>
		/// ApiException and its derived types pass through unchanged. A TaskCanceledException while
		/// the caller's token is not cancelled becomes ApiTimeoutException, because that is how
		/// HttpClient reports its timeout; if the token was cancelled, the original exception is
		/// kept. Any other exception is wrapped in an ApiException.
		/// </summary>
		protected Exception HandleGeneralApiException(Exception ex, CancellationToken ctk)
		{
			if (ex is ApiException)
			{
				return ex;
			}
			else if (ex is TaskCanceledException)
			{
				if (!ctk.IsCancellationRequested)
				{
					return new ApiTimeoutException("Le délai d'attente est dépassé", ex);
				}
				else
				{
					return ex;
				}
			}
			else
			{
				return new ApiException("Une erreur non spécifiée est survenue", ex);
			}
		}
	}
}
