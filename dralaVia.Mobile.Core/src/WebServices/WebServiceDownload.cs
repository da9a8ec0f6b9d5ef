/*
 * Builds download links for the Download controller without sending any request itself. Each
 * method fills an ApiRequestParameters and returns the string form of the inherited BuildUrl
 * result, for the caller to open later. Only the attachment link carries a token, which is derived
 * from the user's API token.
 */
using System.Collections.Generic;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Helpers;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceDownload : WebServiceBase, IWebServiceDownload
    {
        protected override string Controller => "Download";

        public WebServiceDownload(ILifetimeScope scope) : base(scope)
        {
        }

        public virtual string GeneratePieceJointeDownloadUri(int id)
        {
            // IApiUserProvider is resolved from the scope on every call, so the token is built
            // from the API token held at that moment. The token is also tied to the Download
            // purpose and to this attachment id.
            var token = TokenValidationHelper.CreateToken(Scope.Resolve<IApiUserProvider>().ApiToken, TokenValidationEnum.Download, id);
            var request = new ApiRequestParameters
            {
                Action = "PieceJointe",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "idPj", id },
                    { "token", token }
                }
            };

            return BuildUrl(request).ToString();
        }

        public virtual string GenerateAffaireFileDownloadUri(int id)
        {
            var request = new ApiRequestParameters
            {
                Action = "Fichier",
                Segments = new object[] { id.ToString() }
            };

            return BuildUrl(request).ToString();
        }

        public string GenerateCoordinationSecuriteFileDownloadUri(int id, int type)
        {
            // id and type both go in as query values. Unlike the attachment link, this URL gets no
            // token.
            var request = new ApiRequestParameters
            {
                Action = "DocumentCoordinationSecurite",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "id", id },
                    { "type", type }
                }
            };

            return BuildUrl(request).ToString();
        }

        public string GenerateBranchementPjFileDownloadUri(string ogedId, int typeCodeDoc, int affaireId)
        {
            // ogedId is a string placed in the query as given, next to the two int values.
            var request = new ApiRequestParameters
            {
                Action = "DocumentBranchement",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "ogedId", ogedId },
                    { "typeCodeDoc", typeCodeDoc },
                    { "affaireId", affaireId }
                }
            };

            return BuildUrl(request).ToString();
        }
    }
}
