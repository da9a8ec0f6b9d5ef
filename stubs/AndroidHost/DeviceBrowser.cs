// Part of the host (stubs/AndroidHost), standing in for the device's web browser, which
// WebAuthenticator opens on the sign-in page: it fetches the page, shows its title, texts and form
// fields on the screen, posts what is typed (with the device's cookies, Android.Webkit.CookieManager),
// follows web redirects, and hands a redirect to another scheme (e-plans-login://...) back to Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Webkit;

namespace dralaVia.AndroidHost
{
    sealed class DeviceBrowser
    {
        static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });

        sealed class Field
        {
            public string Name, Type, Value, Label;
        }

        readonly Action<string> _toApp;
        Uri _url, _action;
        string _title, _method;
        List<string> _texts = new List<string>();
        List<Field> _fields = new List<Field>();
        List<string> _buttons = new List<string>();

        /// <summary>The pages the browser shows on the screen: the sign-in page.</summary>
        public static bool Shows(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var u) && (u.Scheme == Uri.UriSchemeHttp || u.Scheme == Uri.UriSchemeHttps)
                                                            && u.AbsolutePath.EndsWith("/Saml2/SignIn", StringComparison.OrdinalIgnoreCase);

        public DeviceBrowser(Uri url, Action<string> toApp)
        {
            _toApp = toApp;
            Go(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public void Render(StringBuilder sb, Func<string, Action, Action<string>, string> add)
        {
            sb.AppendLine($"== browser: {_title} ==").AppendLine(_url.ToString());
            foreach (var t in _texts)
                sb.AppendLine(t);
            foreach (var f in _fields.Where(f => f.Type != "hidden" && f.Type != "submit"))
                sb.AppendLine(add($"{f.Label}: \"{(f.Type == "password" && f.Value.Length > 0 ? "****" : f.Value)}\"", null, v => f.Value = v));
            foreach (var b in _buttons)
                sb.AppendLine(add(b, Submit, null));
        }

        void Submit()
        {
            var form = _fields.Where(f => f.Name != null && f.Type != "submit").Select(f => new KeyValuePair<string, string>(f.Name, f.Value));
            var request = new HttpRequestMessage(_method == "post" ? HttpMethod.Post : HttpMethod.Get, _action);
            if (_method == "post")
                request.Content = new FormUrlEncodedContent(form);
            else
                request.RequestUri = new UriBuilder(_action) { Query = new FormUrlEncodedContent(form).ReadAsStringAsync().Result }.Uri;
            Go(request);
        }

        /// <summary>Sends the request and shows the answer; a redirect out of the web goes to the app.</summary>
        void Go(HttpRequestMessage request)
        {
            for (var hops = 0; hops < 10; hops++)
            {
                var url = request.RequestUri;
                var cookie = CookieManager.Instance.GetCookie(url.ToString());
                if (cookie != null)
                    request.Headers.Add("Cookie", cookie);
                HttpResponseMessage response;
                try
                {
                    response = Task.Run(() => Http.SendAsync(request)).GetAwaiter().GetResult();
                }
                catch (HttpRequestException e)
                {
                    Show(url, "<title>Page inaccessible</title><p>" + WebUtility.HtmlEncode(e.Message) + "</p>");
                    return;
                }
                if (response.Headers.TryGetValues("Set-Cookie", out var cookies))
                    foreach (var c in cookies)
                        CookieManager.Instance.SetCookie(url.ToString(), c);
                var location = response.Headers.Location;
                if ((int)response.StatusCode / 100 != 3 || location == null)
                {
                    Show(url, response.Content.ReadAsStringAsync().Result);
                    return;
                }
                location = location.IsAbsoluteUri ? location : new Uri(url, location);
                if (location.Scheme != Uri.UriSchemeHttp && location.Scheme != Uri.UriSchemeHttps)
                {
                    _toApp(location.OriginalString);
                    return;
                }
                request = new HttpRequestMessage(HttpMethod.Get, location);
            }
            throw new ScreenException("Too many redirects.");
        }

        void Show(Uri url, string html)
        {
            _url = url;
            _title = Screen.Clean(Screen.StripTags(Regex.Match(html, @"<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value)) ?? url.Host;
            var body = Regex.Match(html, @"<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase) is { Success: true } m ? m.Groups[1].Value : html;
            _texts = Regex.Matches(body, @"<(h\d|p|div)\b[^>]*>(.*?)</\1>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(x => x.Groups[2].Value).Where(x => !Regex.IsMatch(x, "<(input|button|select|textarea|label)\\b", RegexOptions.IgnoreCase))
                .Select(x => Screen.Clean(Screen.StripTags(x))).Where(x => x != null).ToList();
            var form = Regex.Match(body, @"<form\b([^>]*)>", RegexOptions.IgnoreCase);
            _action = new Uri(url, WebUtility.HtmlDecode(Attr(form.Groups[1].Value, "action") ?? url.ToString()));
            _method = (Attr(form.Groups[1].Value, "method") ?? "get").ToLowerInvariant();
            _fields = Regex.Matches(body, @"<input\b([^>]*)>", RegexOptions.IgnoreCase).Select(x =>
            {
                var a = x.Groups[1].Value;
                var before = body.Substring(0, x.Index);
                var label = before.LastIndexOf("<label", StringComparison.OrdinalIgnoreCase);
                return new Field
                {
                    Name = Attr(a, "name"),
                    Type = (Attr(a, "type") ?? "text").ToLowerInvariant(),
                    Value = WebUtility.HtmlDecode(Attr(a, "value") ?? ""),
                    Label = label > before.LastIndexOf("</label", StringComparison.OrdinalIgnoreCase)
                        ? Screen.Clean(Screen.StripTags(before.Substring(label))) ?? Attr(a, "name")
                        : Attr(a, "placeholder") ?? Attr(a, "name"),
                };
            }).ToList();
            _buttons = Regex.Matches(body, @"<button\b[^>]*>(.*?)</button>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(x => Screen.Clean(Screen.StripTags(x.Groups[1].Value)) ?? "submit")
                .Concat(_fields.Where(f => f.Type == "submit").Select(f => f.Value)).ToList();
        }

        static string Attr(string attributes, string name)
        {
            var m = Regex.Match(attributes, $@"\b{name}\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value) : null;
        }
    }
}
