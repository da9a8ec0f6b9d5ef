/*
 * Client for the server's AttestationAchevementTravaux controller. Each public method fills an
 * ApiRequestParameters with an action name and its arguments, then hands it to the inherited
 * GetDataWithRequestAsync. That call reads the reply as the concrete model type in its type
 * argument, and the method returns it through the matching interface. Reads ask for protobuf where
 * available, and saving is the one POST.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.AAT;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceAttestationAchevementTravaux : WebServiceBase, IWebServiceAttestationAchevementTravaux
    {
        /// <summary>
        /// Controller name handed to WebServiceBase for the requests built here.
        /// </summary>
        protected override string Controller { get { return "AttestationAchevementTravaux"; } }

        public WebServiceAttestationAchevementTravaux(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IAttestationAchevementTravaux>> AttestationAchevementTravauxByAffaire(int idAffaire, CancellationToken ctk = default(CancellationToken))
        {
            // nameof(idAffaire) makes the query key the text idAffaire, so renaming the parameter
            // changes what the server receives.
            var data = new ApiRequestParameters
            {
                Action = "ByAffaire",
                UrlQueryParams = new Dictionary<string, object> { { nameof(idAffaire), idAffaire } },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };
            return await this.GetDataWithRequestAsync<IEnumerable<AttestationAchevementTravaux>>(data, ctk);
        }

        public async Task<IAttestationAchevementTravaux> GetAttestationAchevementTravaux(int idAat, CancellationToken ctk = default(CancellationToken))
        {
            // The key here is the literal id, so the parameter name idAat can change without
            // touching the request.
            var data = new ApiRequestParameters
            {
                Action = "One",
                UrlQueryParams = new Dictionary<string, object> { { "id", idAat } },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };
            return await this.GetDataWithRequestAsync<AttestationAchevementTravaux>(data, ctk);
        }

        public async Task<Dictionary<int, string>> StarterTranches(int idAffaire, CancellationToken ctk = default(CancellationToken))
        {
            // Both the action and the query key come from nameof, giving StarterTranches and
            // idAffaire, so renaming this method or its parameter changes the request.
            var data = new ApiRequestParameters
            {
                Action = nameof(this.StarterTranches),
                UrlQueryParams = new Dictionary<string, object> { { nameof(idAffaire), idAffaire } },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };
            return await this.GetDataWithRequestAsync<Dictionary<int, string>>(data, ctk);
        }

        public async Task<IEnumerable<IAttestationAchevementTravauxFile>> AttestationAchevementTravauxFiles(int id, CancellationToken ctk = default)
        {
            // The id goes in the URL path rather than the query string. It is formatted with the
            // invariant culture so the segment does not depend on device settings, and no protobuf
            // preference is set.
            var data = new ApiRequestParameters
            {
                Action = "Files",
                Segments = new object[] { id.ToString(CultureInfo.InvariantCulture) }
            };
            return await this.GetDataWithRequestAsync<IEnumerable<AttestationAchevementTravauxFile>>(data, ctk);
        }

        public async Task<IAttestationAchevementTravaux> SaveAttestationAchevementTravaux(IAttestationAchevementTravaux aat, CancellationToken ctk = default(CancellationToken))
        {
            // Multipart POST with aat as its data and an attachment dictionary built from an empty
            // upload list; the reply is read as a concrete AttestationAchevementTravaux.
            var parameters = new ApiRequestParameters<IAttestationAchevementTravaux>
            {
                Method = HttpMethod.Post,
                Action = "Save",
                TypeData = TypeData.Multipart,
                Data = aat,
                PiecesJointes = this.BuildPieceJointeDictionary(new List<IUploadPieceJointe>()),
            };
            return await this.GetDataWithRequestAsync<AttestationAchevementTravaux, IAttestationAchevementTravaux>(parameters, ctk);
        }

        public async Task<IEnumerable<IPieceJointeDemandeeAat>> ListePiecesJointes(int idAffaire, CancellationToken ctk = default)
        {
            // The action comes from nameof and reads ListePiecesJointes.
            var data = new ApiRequestParameters
            {
                Action = nameof(this.ListePiecesJointes),
                UrlQueryParams = new Dictionary<string, object> { { nameof(idAffaire), idAffaire } },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };
            return await this.GetDataWithRequestAsync<IEnumerable<PieceJointeDemandeeAat>>(data, ctk);
        }
    }
}
