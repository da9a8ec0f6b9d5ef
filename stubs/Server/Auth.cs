// Part of the stand-in for the app's REST server (see Program.cs): the JSON web token the app
// decodes into ApiUser (004 Models/ApiUser.cs), the users' rights, and the sign-in page that stands
// in for the identity provider (/Saml2/SignIn).
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using belvaRix.Contracts.Enum;

namespace belvaRix.StubServer;

sealed class Auth(byte[] key, TimeSpan lifetime, string issuer)
{
	// The claims ApiUser reads, copied from the user of the data file (exp, iat and iss are added).
	static readonly string[] Claims = { "Id", "ParentId", "Nom", "Prenom", "Mail", "Mobile", "Nni", "IsInterne", "Plaques",
		"CanSubmitFicheComptageByPlaque", "Roles", "AuthorizedFeatures", "TypeInterVALNODEX", "TypeInterER", "TypeInterBrcht" };

	public const string CallbackScheme = "e-plans-login://";

	public static HabilitationsFlags Rights(JsonObject user) => user["HabilitationsFlags"] switch
	{
		JsonArray names => names.Aggregate((HabilitationsFlags)0, (acc, n) => acc | Enum.Parse<HabilitationsFlags>((string)n, true)),
		JsonValue v when v.TryGetValue(out string s) => Enum.Parse<HabilitationsFlags>(s, true),
		JsonValue v => (HabilitationsFlags)v.GetValue<int>(),
		_ => 0,
	};

	public static bool Has(JsonObject user, HabilitationsFlags right) => (Rights(user) & right) == right;

	public static JsonObject FindUser(Store store, string login, string password) =>
		store.Set("Users").FirstOrDefault(u => string.Equals(J.Str(u, "Login"), login?.Trim(), StringComparison.OrdinalIgnoreCase)
			&& J.Str(u, "Password") == password);

	/// <summary>The login result the app reads (IApiLoginResults).</summary>
	public JsonObject LoginResult(JsonObject user) => new() { ["JsonWebToken"] = Issue(user), ["NeedPhoneValidation"] = false };

	public string Issue(JsonObject user)
	{
		var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		var payload = new JsonObject();
		foreach (var c in Claims)
			payload[c] = user[c]?.DeepClone();
		payload["HabilitationsFlags"] = (int)Rights(user);
		payload["iss"] = issuer;
		payload["iat"] = now;
		payload["exp"] = now + (long)lifetime.TotalSeconds;
		var head = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
		var body = B64(Encoding.UTF8.GetBytes(payload.ToJsonString()));
		return head + "." + body + "." + B64(HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(head + "." + body)));
	}

	/// <summary>The payload of a token signed with the key and not expired, else null.</summary>
	public JsonObject Validate(string jwt)
	{
		var parts = jwt?.Split('.');
		if (parts is not { Length: 3 })
			return null;
		try
		{
			var sig = HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
			if (!CryptographicOperations.FixedTimeEquals(sig, UnB64(parts[2])))
				return null;
			var payload = JsonNode.Parse(UnB64(parts[1])) as JsonObject;
			return payload != null && J.Long(payload, "exp") > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? payload : null;
		}
		catch (Exception) { return null; }
	}

	/// <summary>The bearer token of the request, if any.</summary>
	public static string Bearer(HttpRequest request)
	{
		var h = request.Headers.Authorization.ToString();
		return h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h[7..].Trim() : null;
	}

	/// <summary>The user of the data file that a valid bearer token names.</summary>
	public JsonObject UserOf(HttpRequest request, Store store)
	{
		var payload = Validate(Bearer(request));
		var id = payload == null ? null : J.Str(payload, "Id");
		return id == null ? null : store.Set("Users").FirstOrDefault(u => string.Equals(J.Str(u, "Id"), id, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>Where the sign-in page sends the browser back to the app: the url-encoded login result,
	/// or "logoutunauthorized" for a user without the app's right.</summary>
	public string CallbackFor(JsonObject user) => CallbackScheme + "?token=" +
		(Has(user, HabilitationsFlags.CanUseBelvarixMobile) ? WebUtility.UrlEncode(LoginResult(user).ToJsonString()) : "logoutunauthorized");

	/// <summary>The sign-in form of the identity provider stand-in.</summary>
	public static string SignInPage(string idp, string login, string error) =>
		"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>Connexion</title></head><body>" +
		"<h3>Connexion e-Plans</h3>" + (error == null ? "" : "<p style=\"color:#c00\">" + WebUtility.HtmlEncode(error) + "</p>") +
		"<form method=\"post\" action=\"/Saml2/SignIn\"><input type=\"hidden\" name=\"idp\" value=\"" + WebUtility.HtmlEncode(idp ?? "") + "\">" +
		"<p><label>Identifiant <input name=\"username\" value=\"" + WebUtility.HtmlEncode(login ?? "") + "\" autocomplete=\"username\"></label></p>" +
		"<p><label>Mot de passe <input name=\"password\" type=\"password\" autocomplete=\"current-password\"></label></p>" +
		"<p><button type=\"submit\">Se connecter</button></p></form></body></html>";

	static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

	static byte[] UnB64(string s)
	{
		s = s.Replace('-', '+').Replace('_', '/');
		return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
	}
}
