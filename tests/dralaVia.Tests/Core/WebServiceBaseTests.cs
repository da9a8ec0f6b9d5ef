using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using Xunit;

namespace dralaVia.Tests.Core
{
    /// <summary>
    /// What the web service clients put on the wire, seen by a loopback listener that answers
    /// with a chosen status and body.
    /// </summary>
    [Collection("Core")]
    public class WebServiceBaseTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly CoreHost _host = new CoreHost(connected: true);
        private readonly List<(string Method, string Url, string Authorization, string ContentType, byte[] Body)> _requests = new List<(string, string, string, string, byte[])>();
        private int _status = 200;
        private string _reply = "[]";

        public WebServiceBaseTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(url);
            _listener.Start();
            Task.Run(Serve);
            ApiRequestBuilder.OverrideUrl(url.TrimEnd('/'));
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await _listener.GetContextAsync(); } catch (Exception) { return; }
                using var body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                lock (_requests)
                    _requests.Add((c.Request.HttpMethod, c.Request.Url.PathAndQuery, c.Request.Headers["Authorization"], c.Request.ContentType, body.ToArray()));
                c.Response.StatusCode = _status;
                c.Response.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(_reply);
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
            _host.Dispose();
        }

        [Fact]
        public async Task Requests_carry_url_query_token_and_json_body()
        {
            await _host.Device.SetIdentifyFromJwt("jeton");
            var affaires = _host.Get<IWebServiceAffaires>();

            _reply = "[{\"Id\":5,\"NumAffaire\":\"DA-5\"}]";
            var seen = await affaires.LastSeenAffaires(null);
            await affaires.AffaireUpdatePosition(5, new ApiLatLng(46.5, -1.25));
            _reply = "{\"JsonWebToken\":\"nouveau\"}";
            await _host.Get<IWebServiceAuthentification>().AuthLoginNew("jdupont", "secret");

            Assert.Equal("DA-5", seen.Single().NumAffaire);
            Assert.Equal(("GET", "/0/Affaire/LastSeen?max", "Bearer jeton"), (_requests[0].Method, _requests[0].Url, _requests[0].Authorization));
            Assert.Equal(("POST", "/0/Affaire/UpdatePosition/5"), (_requests[1].Method, _requests[1].Url));
            Assert.StartsWith("application/json", _requests[1].ContentType);
            Assert.Equal("{\"Latitude\":46.5,\"Longitude\":-1.25}", Encoding.UTF8.GetString(_requests[1].Body));
            Assert.Equal(("/0/Auth/LoginNew", null), (_requests[2].Url, _requests[2].Authorization));
            Assert.Contains("\"Username\":\"jdupont\"", Encoding.UTF8.GetString(_requests[2].Body));
            Assert.Equal("nouveau", _host.Device.ApiToken);
        }

        [Theory]
        [InlineData(401, typeof(ApiUnauthorizedException))]
        [InlineData(403, typeof(ApiForbiddenException))]
        [InlineData(404, typeof(ApiNotFoundException))]
        [InlineData(409, typeof(ApiConflictException))]
        [InlineData(500, typeof(ApiException))]
        [InlineData(503, typeof(ApiUnavailableException))]
        [InlineData(418, typeof(ApiException))]
        public async Task Error_status_gives_its_exception_kind(int status, Type kind)
        {
            _status = status;
            _reply = "{\"Message\":\"refus\"}";

            var e = await Assert.ThrowsAnyAsync<ApiException>(() => _host.Get<IWebServiceAffaires>().AffairesOne(7));

            Assert.Equal(kind, e.GetType());
            // Only the listed statuses keep the body.
            Assert.Equal(status == 418 ? null : _reply, e.BodyString);
        }

        [Fact]
        public async Task Cancelled_by_the_caller_stays_a_cancellation()
        {
            using var cts = new CancellationTokenSource();
            cts.Cancel();

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => _host.Get<IWebServiceAffaires>().AffairesOne(7, cts.Token));
        }

        [Fact]
        public async Task Multipart_sends_the_data_first_then_each_file_under_files()
        {
            var path = Path.Combine(_host.Dir, "photo.jpg");
            File.WriteAllText(path, "JPEGDATA");
            _reply = "{\"Id\":12}";

            var saved = await _host.Get<IWebServiceMarquagePiquetage>().Save(new MarquagePiquetage { Lieu = "rue des Lilas" },
                new IUploadPieceJointe[] { new UploadPieceJointe("photo.jpg", path, null) });

            Assert.Equal(12, saved.Id);
            var request = _requests.Single();
            Assert.Equal(("POST", "/0/MarquagePiquetage/SaveMultipart"), (request.Method, request.Url));
            Assert.StartsWith("multipart/form-data", request.ContentType);
            var body = Encoding.UTF8.GetString(request.Body);
            var data = body.IndexOf("\"Lieu\":\"rue des Lilas\"", StringComparison.Ordinal);
            var file = body.IndexOf("name=files; filename=photo.jpg", StringComparison.Ordinal);
            Assert.True(data > 0 && file > data, body);
            Assert.Contains("JPEGDATA", body);
        }
    }
}
