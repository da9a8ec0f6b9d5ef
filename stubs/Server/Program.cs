// Stand-in for the app's REST server (the belvaRix API, which can't be had): a small working
// replacement serving every call that the web service clients of 004 (WebServices/*.cs) make, at
// {url}/0/{Controller}/{Action}, plus the sign-in page standing in for the identity provider
// (/Saml2/SignIn). It loads its data from data.json beside the program, stores what the app sends
// and answers from what it holds (Store.cs); tokens and rights are in Auth.cs.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
// Settings (command line --Key=value or environment variables, e.g. Server__JwtKey):
//   urls (or ASPNETCORE_URLS)  listening address, default http://127.0.0.1:5080
//   Server:DataFile            data file, default data.json beside the program
//   Server:FilesDir            where files are kept, default files/ beside the program
//   Server:JwtKey              HS256 signing key of the tokens; Server:TokenHours (8); Server:Issuer
// Errors are JSON {"Message": ...}: 401 without a valid token, 403 not allowed, 404 unknown, 409 the
// stored state forbids the change. The sign-in page answers 401 with the form again on a wrong login.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.AAT;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Enum.Filter;
using belvaRix.Contracts.Helpers;
using belvaRix.StubServer;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
	builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var cfg = builder.Configuration;
var store = new Store(cfg["Server:DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"),
	cfg["Server:FilesDir"] ?? Path.Combine(AppContext.BaseDirectory, "files"));
var auth = new Auth(Encoding.UTF8.GetBytes(cfg["Server:JwtKey"] ?? "stub-server-signing-key-not-a-secret-0123456789"),
	TimeSpan.FromHours(double.Parse(cfg["Server:TokenHours"] ?? "8", CultureInfo.InvariantCulture)), cfg["Server:Issuer"] ?? "belvaRix-stub");
var api = new Api(store);
var json = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var app = builder.Build();
var gate = new SemaphoreSlim(1);

// One request at a time (the held data is plain lists); /0/ calls need a valid bearer token.
app.Use(async (c, next) =>
{
	await gate.WaitAsync();
	try
	{
		var path = c.Request.Path;
		if (path.StartsWithSegments("/0") && !path.Equals("/0/Auth/LoginNew", StringComparison.OrdinalIgnoreCase))
			c.Items["user"] = auth.UserOf(c.Request, store) ?? throw new ApiError(401, "Jeton absent, invalide ou expiré");
		await next();
	}
	catch (Exception e) when (!c.Response.HasStarted)
	{
		if (e is not ApiError)
			Console.WriteLine(e);
		c.Response.Clear();
		await Results.Json(new JsonObject { ["Message"] = e.Message }, json, statusCode: (e as ApiError)?.Status ?? 500).ExecuteAsync(c);
	}
	finally
	{
		gate.Release();
		Console.WriteLine($"{DateTime.Now:HH:mm:ss} {c.Request.Method} {c.Request.Path}{c.Request.QueryString} -> {c.Response.StatusCode}");
	}
});

void On(string verbs, string pattern, Func<HttpContext, Task<object>> handler) =>
	app.MapMethods(pattern, verbs.Split(','), (RequestDelegate)(async c =>
	{
		var r = await handler(c);
		await (r switch
		{
			IResult i => i.ExecuteAsync(c),
			null => Task.CompletedTask,
			Task => throw new InvalidOperationException("handler result not awaited"),
			_ => Results.Json(r, json).ExecuteAsync(c),
		});
	}));
void Get(string pattern, Func<HttpContext, object> h) => On("GET", pattern, c => Task.FromResult(h(c)));
void Post(string pattern, Func<HttpContext, Task<object>> h) => On("POST", pattern, h);

static int Id(HttpContext c) => int.TryParse((string)c.GetRouteValue("id"), out var i) ? i : throw new ApiError(400, "identifiant numérique attendu");
static string Q(HttpContext c, string name) => c.Request.Query[name].FirstOrDefault();
static int QI(HttpContext c, string name) => int.TryParse(Q(c, name), out var i) ? i : throw new ApiError(400, "paramètre " + name + " attendu");
static JsonObject U(HttpContext c) => (JsonObject)c.Items["user"];
static async Task<JsonNode> Body(HttpContext c) => await JsonNode.ParseAsync(c.Request.Body) ?? throw new ApiError(400, "corps JSON attendu");

// ---- Sign-in page (identity provider stand-in) and authentication ----
app.MapGet("/Saml2/SignIn", (HttpContext c) => Results.Content(Auth.SignInPage(Q(c, "idp"), null, null), "text/html; charset=utf-8"));
app.MapPost("/Saml2/SignIn", async (HttpContext c) =>
{
	var form = await c.Request.ReadFormAsync();
	var user = Auth.FindUser(store, form["username"], form["password"]);
	return user == null
		? Results.Content(Auth.SignInPage(form["idp"], form["username"], "Identifiant ou mot de passe incorrect."), "text/html; charset=utf-8", null, 401)
		: Results.Redirect(auth.CallbackFor(user));
});
Post("/0/Auth/LoginNew", async c =>
{
	var body = await Body(c);
	var user = Auth.FindUser(store, J.Str(body, "Username"), J.Str(body, "Password")) ?? throw new ApiError(401, "Identifiant ou mot de passe incorrect");
	if (!Auth.Has(user, HabilitationsFlags.CanUseBelvarixMobile))
		throw new ApiError(403, "Vous n'êtes pas habilité à utiliser l'application");
	return auth.LoginResult(user);
});
Post("/0/Auth/Renew", c => Task.FromResult<object>(auth.LoginResult(U(c))));

// ---- Affaire ----
Post("/0/Affaire/Many", async c => J.Arr((await Body(c)).AsArray().Select(n => store.Find("Affaires", n.GetValue<int>()))
	.Where(a => a != null && api.CanSee(U(c), a)).Select(a => api.Full(U(c), a))));
Get("/0/Affaire/One/{id}", c => api.Full(U(c), api.Seen(U(c), api.Affaire(U(c), Id(c)))));
Get("/0/Affaire/ByNumero", c =>
{
	var a = store.Set("Affaires").FirstOrDefault(a => J.Same(J.Str(a, "NumAffaire"), Q(c, "numeroAffaire")?.Trim()))
		?? throw new ApiError(404, "Affaire " + Q(c, "numeroAffaire") + " introuvable");
	return api.Full(U(c), api.Seen(U(c), api.Affaire(U(c), J.Int(a, "Id"))));
});
Get("/0/Affaire/Etapes/{id}", c => J.Arr(api.OfAffaire("Etapes", "FkIdAffaire", api.Affaire(U(c), Id(c)))));
Post("/0/Affaire/UpdatePosition/{id}", async c =>
{
	var a = api.Affaire(U(c), Id(c));
	var (lat, lng) = Api.LatLng(await Body(c));
	a["Lat"] = lat ?? throw new ApiError(400, "position attendue");
	a["Lng"] = lng;
	return null;
});
Get("/0/Affaire/LastSeen", c => J.Arr((U(c)["LastSeen"] as JsonArray ?? [])
	.Select(n => store.Find("Affaires", n.GetValue<int>())).Where(a => a != null && api.CanSee(U(c), a))
	.Take(int.TryParse(Q(c, "max"), out var max) ? max : 10).Select(a => api.Partial(U(c), a))));
Post("/0/Affaire/DeposePhotoMultipart/{id}", async c =>
{
	var a = api.Affaire(U(c), Id(c));
	var (data, files) = await Store.ReadMultipart(c.Request);
	if (files.Count == 0)
		throw new ApiError(400, "photo attendue");
	return store.AddFile("PiecesJointes", J.Str(data, "Filename") ?? files[0].Key, files[0].Bytes,
		new JsonObject { ["Author"] = Api.Name(U(c)), ["FkIdAffaire"] = J.Int(a, "Id") });
});
Get("/0/Affaire/CompteGestion", c => J.Arr(api.Visible(U(c)).Select(a => new JsonObject
{
	["NumeroIEP"] = J.Str(a, "NumAffaire"), ["AffaireId"] = J.Int(a, "Id"), ["NomCA"] = J.Str(a, "NomCP"),
	["NomRIP"] = J.Str(a, "NomRIP"), ["FkIdTypeDossier"] = J.Int(a, "TypeDossier"),
})));
Post("/0/Affaire/Search", async c =>
{
	var body = await Body(c);
	return J.Arr(api.Visible(U(c)).Where(a => api.MatchesSearch(a, body["Model"]) && api.MatchesFilter(U(c), a, body["Filter"]))
		.OrderBy(a => J.Str(a, "NumAffaire")).Skip(QI(c, "skip")).Take(QI(c, "take")).Select(a => api.Partial(U(c), a)));
});
Post("/0/Affaire/Near", async c =>
{
	var filter = await Body(c);
	double lat = double.Parse(Q(c, "lat"), CultureInfo.InvariantCulture), lng = double.Parse(Q(c, "lng"), CultureInfo.InvariantCulture);
	return J.Arr(api.Visible(U(c)).Where(a => J.Dbl(a, "Lat") != null && api.MatchesFilter(U(c), a, filter))
		.Select(a => (a, d: Api.Km(lat, lng, J.Dbl(a, "Lat").Value, J.Dbl(a, "Lng") ?? 0))).Where(x => x.d <= Api.NearKm)
		.OrderBy(x => x.d).Take(50).Select(x => api.Partial(U(c), x.a)));
});
Post("/0/Affaire/AroundClustered", async c =>
{
	var body = await Body(c);
	return api.Clusters(U(c), body["Parameters"], body["Filter"]);
});
Get("/0/Affaire/Commandes/{id}", c =>
{
	var a = api.Affaire(U(c), Id(c));
	if (!Auth.Has(U(c), HabilitationsFlags.CanDisplayCommandes))
		throw new ApiError(403, "Vous n'avez pas accès aux commandes");
	return new JsonObject { ["AffaireId"] = Id(c), ["Commandes"] = J.Arr(api.OfAffaire("Commandes", "AffaireId", a)) };
});
Get("/0/Affaire/CommandesInfos/{id}", c => new JsonObject
	{ ["AffaireId"] = Id(c), ["CommandesInfos"] = J.Arr(api.OfAffaire("CommandesInfos", "AffaireId", api.Affaire(U(c), Id(c)))) });
Get("/0/Affaire/CommandesWithRcDematInfos/{id}", c => new JsonObject
{
	["AffaireId"] = Id(c),
	["CommandesInfos"] = J.Arr(api.OfAffaire("CommandesInfos", "AffaireId", api.Affaire(U(c), Id(c))).Where(i => J.Bool(i, "WithRcDemat"))),
});
Get("/0/Affaire/Files/{id}", c => J.Arr(api.OfAffaire("Files", "AffaireId", api.Affaire(U(c), Id(c)))
	.Where(f => f["FkIdMarquagePiquetage"] == null && f["FkIdAAT"] == null)));

// ---- Intervenant ----
Get("/0/Intervenant/ListeValideursMarquagePiquetage", c => J.Arr(api.Valideurs(U(c), HabilitationsFlags.CanValidateMp)));
Get("/0/Intervenant/ListeValideursAttestationAchevementTravaux", c => J.Arr(api.Valideurs(U(c), HabilitationsFlags.CanValidateAat)));

// ---- MarquagePiquetage ----
Get("/0/MarquagePiquetage/ByAffaire", c => J.Arr(api.OfAffaire("MarquagesPiquetages", "FkIdAffaire", api.Affaire(U(c), QI(c, "idAffaire")))));
Get("/0/MarquagePiquetage/Me", c => J.Arr(store.Set("MarquagesPiquetages")
	.Where(m => J.Same(J.Str(m, "FkIdValideur"), J.Str(U(c), "Id")) && J.Int(m, "Status") == Api.MpSoumis)));
Get("/0/MarquagePiquetage/One", c => api.Bound(U(c), store.Get("MarquagesPiquetages", QI(c, "id"), "Marquage piquetage"), "FkIdAffaire"));
Post("/0/MarquagePiquetage/SaveMultipart", async c => api.SaveMarquagePiquetage(U(c), await Store.ReadMultipart(c.Request)));
Get("/0/MarquagePiquetage/Files/{id}", c => J.Arr(store.Set("Files").Where(f => J.Int(f, "FkIdMarquagePiquetage") == Id(c))));
Get("/0/MarquagePiquetage/AffaireFiles/{id}", c => J.Arr(api.OfAffaire("Files", "AffaireId", api.Affaire(U(c), Id(c)))
	.Where(f => f["FkIdMarquagePiquetage"] != null)));
On("DELETE", "/0/MarquagePiquetage/Delete/{id}", c => Task.FromResult<object>(api.DeleteMarquagePiquetage(U(c), Id(c))));

// ---- AttestationAchevementTravaux ----
Get("/0/AttestationAchevementTravaux/ByAffaire", c => J.Arr(api.OfAffaire("Aats", "FkIdAffaire", api.Affaire(U(c), QI(c, "idAffaire")))));
Get("/0/AttestationAchevementTravaux/One", c => api.Bound(U(c), store.Get("Aats", QI(c, "id"), "Attestation"), "FkIdAffaire"));
Get("/0/AttestationAchevementTravaux/StarterTranches", c =>
{
	var a = api.Affaire(U(c), QI(c, "idAffaire"));
	var taken = api.OfAffaire("Aats", "FkIdAffaire", a).Select(t => J.Int(t, "FkIdAffaireEtape")).ToHashSet();
	var result = new JsonObject();
	foreach (var e in api.OfAffaire("Etapes", "FkIdAffaire", a).Where(e => J.Int(e, "Tranche") > 0 && !taken.Contains(J.Int(e, "Id"))))
		result[J.Str(e, "Id")] = J.Str(e, "NomTranche") ?? "Tranche " + J.Int(e, "Tranche");
	return result;
});
Get("/0/AttestationAchevementTravaux/Files/{id}", c => J.Arr(store.Set("Files").Where(f => J.Int(f, "FkIdAAT") == Id(c))));
Post("/0/AttestationAchevementTravaux/Save", async c => api.SaveAat(U(c), await Store.ReadMultipart(c.Request)));
Get("/0/AttestationAchevementTravaux/ListePiecesJointes", c =>
{
	var a = api.Affaire(U(c), QI(c, "idAffaire"));
	return J.Arr(store.Set("PiecesJointesDemandeesAat").Where(p => J.Int(p, "FkIdPlaqueVALNODEX") == J.Int(a, "FkIdPlaqueSolrenor")));
});

// ---- Branchement ----
Post("/0/Branchement/UploadPieceJointePpOsrApi", async c =>
{
	var (data, files) = await Store.ReadMultipart(c.Request);
	api.Right(U(c), HabilitationsFlags.CanAddOrRemovePhotosBranchementMobile);
	var a = api.Affaire(U(c), J.Int(data, "AffaireId"));
	if (files.Count == 0)
		throw new ApiError(400, "fichier attendu");
	var id = api.NewOgedId();
	data["Id"] = id;
	data["Name"] = J.Str(data, "Name") ?? files[0].Key;
	data["NumAffaire"] = J.Str(a, "NumAffaire");
	data["Email"] = J.Str(U(c), "Mail");
	data["Date"] = DateTime.Now;
	data["DateC"] = DateTime.Now;
	data["Size"] = files[0].Bytes.Length;
	store.Set("OgedDocuments").Add(data);
	store.SaveBlob("OgedDocuments", id, files[0].Bytes);
	return id;
});
Get("/0/Branchement/ByDateAndContrat", c =>
{
	var start = DateTime.Parse(Q(c, "date"), CultureInfo.InvariantCulture).Date;
	var contrat = Q(c, "numContrat");
	return J.Arr(api.Visible(U(c)).Where(a => Api.IsBranchement(a) && (string.IsNullOrWhiteSpace(contrat) || J.Same(J.Str(a, "NumContrat"), contrat.Trim()))
			&& api.OfAffaire("Jalons", "FkAffaireId", a).Any(j => J.Date(j, "DatePrevue") is { } d && d >= start && d < start.AddDays(1)))
		.Skip(QI(c, "skip")).Take(QI(c, "take")).Select(a => api.Jalons(U(c), a)));
});
Get("/0/Branchement/One", c => api.Jalons(U(c), api.Affaire(U(c), QI(c, "id"))));
Get("/0/Branchement/Documents", c =>
{
	var a = api.Affaire(U(c), QI(c, "id"));
	var modele = Enum.TryParse<TypeModeleDocumentOgedEnum>(Q(c, "typeModeleDoc"), true, out var m) && Enum.IsDefined(m) && m != TypeModeleDocumentOgedEnum.undefined
		? m.ToString() : null;
	return new JsonObject
	{
		["NumAff"] = J.Str(a, "NumAffaire"), ["Error"] = false, ["ErrorInfo"] = null,
		["PJs"] = J.Arr(api.OfAffaire("OgedDocuments", "AffaireId", a).Where(d => modele == null || J.Same(J.Str(d, "Modele"), modele))),
		["Prestations"] = J.Arr(api.OfAffaire("Prestations", "AffaireId", a)),
	};
});
On("DELETE", "/0/Branchement/DeletePieceJointe", async c =>
{
	var body = await Body(c);
	api.Right(U(c), HabilitationsFlags.CanAddOrRemovePhotosBranchementMobile);
	var doc = store.Set("OgedDocuments").FirstOrDefault(d => J.Str(d, "Id") == J.Str(body, "Id")) ?? throw new ApiError(404, "Pièce jointe introuvable");
	api.Bound(U(c), doc, "AffaireId");
	if (!PiecesJointesTypesHelper.IsDeletablePjType((TypeCodeDocumentOgedEnum)J.Int(doc, "TypeCodeDoc")))
		return Results.Json(Api.Validity(false, "Ce type de pièce jointe ne peut pas être supprimé"), json, statusCode: 409);
	store.Set("OgedDocuments").Remove(doc);
	File.Delete(store.BlobPath("OgedDocuments", J.Str(doc, "Id")));
	return Api.Validity(true, "Pièce jointe supprimée");
});

// ---- Contact ----
Get("/0/Contact/Me", c => J.Arr(store.Set("Contacts").Where(k => k["Closed"] == null && api.IsRecipient(U(c), k)).Select(api.WithPjs)));
Post("/0/Contact/DeposeMultipart", async c => api.SaveContact(U(c), await Store.ReadMultipart(c.Request), reply: false));
On("PUT", "/0/Contact/ReplyMultipart", async c => api.SaveContact(U(c), await Store.ReadMultipart(c.Request), reply: true));
Get("/0/Contact/Affaire/{id}", c => J.Arr(api.OfAffaire("Contacts", "FkIdAffaire", api.Affaire(U(c), Id(c))).Select(api.WithPjs)));
Get("/0/Contact/Configuration/{id}", c => J.Arr(api.OfAffaire("MailResolvers", "FkIdAffaire", api.Affaire(U(c), Id(c)))
	.Where(m => J.Int(m, "ForType") == QI(c, "typeLiaison"))));
Get("/0/Contact/ConfigurationAllAffaire/{id}", c => J.Arr(api.OfAffaire("MailResolvers", "FkIdAffaire", api.Affaire(U(c), Id(c)))));
Get("/0/Contact/GetAffaireWorkflowConfigurationContact", c => J.Arr(api.OfAffaire("WorkflowConfigurations", "AffaireId", api.Affaire(U(c), QI(c, "affaireId")))));
Get("/0/Contact/GetAffaireWorkflowConfigurationMail", c => J.Arr(api.OfAffaire("WorkflowConfigurationMails", "AffaireId", api.Affaire(U(c), QI(c, "affaireId")))
	.Where(m => J.Int(m, "AffaireEtapeId") == QI(c, "affaireEtapeId") && J.Int(m, "WorkflowEtapeId") == QI(c, "workflowEtapeId"))));

// ---- ControleChantier ----
Get("/0/ControleChantier/Me", c => J.Arr(store.Set("Controles").Where(k => J.Same(J.Str(k, "AuthorId"), J.Str(U(c), "Id")))));
Get("/0/ControleChantier/ToDo", c => J.Arr(store.Set("Controles").Where(k => api.IsToDo(U(c), k))));
Get("/0/ControleChantier/Affaire/{id}", c => J.Arr(api.OfAffaire("Controles", "FkIdAffaire", api.Affaire(U(c), Id(c))).Select(k =>
{
	var copy = J.Clone(k);
	foreach (var item in J.Objs(copy, "Items"))
		item.Remove("PiecesJointes");
	return copy;
})));
Get("/0/ControleChantier/Configuration/{id}", c => new JsonObject
	{ ["Items"] = J.Arr(api.OfAffaire("ControleConfigurations", "FkIdAffaire", api.Affaire(U(c), Id(c)))) });
Get("/0/ControleChantier/One/{id}", c => api.Bound(U(c), store.Get("Controles", Id(c), "Contrôle"), "FkIdAffaire"));
On("DELETE", "/0/ControleChantier/Delete/{id}", c =>
{
	var k = api.Bound(U(c), store.Get("Controles", Id(c), "Contrôle"), "FkIdAffaire");
	if (J.Int(k, "Status") != (int)TypeStatusControle.Brouillon)
		throw new ApiError(409, "Seul un contrôle en brouillon peut être supprimé");
	store.Set("Controles").Remove(k);
	return Task.FromResult<object>(null);
});
Post("/0/ControleChantier/SendBrouillonMultipart", async c => api.SaveControle(U(c), await Store.ReadMultipart(c.Request), final: false));
Post("/0/ControleChantier/SendMultipart", async c => api.SaveControle(U(c), await Store.ReadMultipart(c.Request), final: true));
Get("/0/ControleChantier/ListeValideur", c =>
{
	var a = api.Affaire(U(c), QI(c, "id"));
	return J.Arr(store.Set("Users").Where(u => !J.Same(J.Str(u, "Id"), J.Str(U(c), "Id")) && api.CanSee(u, a)
			&& Auth.Has(u, HabilitationsFlags.CanUseBelvarixMobile | HabilitationsFlags.CanDoControleNiveau2))
		.Select(u => new JsonObject { ["Item1"] = J.Str(u, "Id"), ["Item2"] = Api.Name(u) }));
});

// ---- CoordinationSecurite ----
Get("/0/CoordinationSecurite/One/{id}", c => api.WithCoordinationPjs("Icps", api.Bound(U(c), store.Get("Icps", Id(c), "ICP"), "FkIdAffaire")));
Post("/0/CoordinationSecurite/SaveICP", async c => api.SaveCoordination(U(c), "Icps", await Store.ReadMultipart(c.Request)));
Get("/0/CoordinationSecurite/OneFAR/{id}", c => api.WithCoordinationPjs("Fars", api.Bound(U(c), store.Get("Fars", Id(c), "FAR"), "FkIdAffaire")));
Post("/0/CoordinationSecurite/SaveFAR", async c => api.SaveCoordination(U(c), "Fars", await Store.ReadMultipart(c.Request)));
Get("/0/CoordinationSecurite/DocumentsCoordination", c => J.Arr(api.OfAffaire("CoordinationFiles", "IdAffaire", api.Affaire(U(c), QI(c, "idAffaire")))));
On("DELETE", "/0/CoordinationSecurite/DeletePieceJointe/{id}", c =>
{
	var pj = store.Get("PiecesJointes", Id(c), "Pièce jointe");
	if (pj["FkIdRisqueICP"] == null && pj["FkIdConsistancesICP"] == null && pj["FkIdAutresContraintesICP"] == null)
		throw new ApiError(404, "Pièce jointe d'ICP " + Id(c) + " introuvable");
	store.RemoveFile("PiecesJointes", pj);
	return Task.FromResult<object>(null);
});
Get("/0/CoordinationSecurite/GetICPAvailables", c => api.Availables(U(c), "Icps", "DateICP", "ICP", QI(c, "idAffaire")));
Get("/0/CoordinationSecurite/GetFARAvailables", c => api.Availables(U(c), "Fars", "DateFAR", "FAR", QI(c, "idAffaire")));
Get("/0/CoordinationSecurite/GetSousCategoriesAvailables", c => J.Arr(store.Set("SousCategoriesRisque").Where(s => J.Int(s, "FkIdPlaqueERDF") == QI(c, "idplaque"))));
Get("/0/CoordinationSecurite/GetCategoriesAvailables", c => J.Arr(store.Set("CategoriesRisque").Where(s => J.Int(s, "FkIdPlaqueERDF") == QI(c, "idplaque"))));

// ---- EchangePointArret ----
Get("/0/EchangePointArret/ByAffaire", c => J.Arr(api.OfAffaire("PointsArret", "IdAffaire", api.Affaire(U(c), QI(c, "idAffaire"))).Select(api.WithPaPjs)));
Get("/0/EchangePointArret/GetLastPointArrets", c => J.Arr(api.LastPointsArret(U(c), Q(c, "includeBranchement")).Select(api.WithPaPjs)));
Get("/0/EchangePointArret/CountLastPointArrets", c => api.LastPointsArret(U(c), Q(c, "includeBranchement")).Count(p => p["Reponse"] == null));
Get("/0/EchangePointArret/GetAffaireWorkflowConfiguration", c => api.WorkflowGroupes(api.Affaire(U(c), QI(c, "affaireId"))));
Get("/0/EchangePointArret/GetCreatePointArretParameters", c =>
{
	var etape = store.Get("Etapes", QI(c, "affaireEtapeId"), "Etape");
	var a = api.Affaire(U(c), J.Int(etape, "FkIdAffaire"));
	return new JsonObject
	{
		["DestinatairesDefault"] = J.Arr(api.OfAffaire("Intervenants", "FkIdAffaire", a).Where(i => !J.Same(J.Str(i, "Id"), J.Str(U(c), "Id")))
			.Select(i => new JsonObject
			{
				["Intervenant"] = J.Str(i, "Id"), ["Mail"] = J.Str(i, "Email"), ["Role"] = null,
				["IsInterne"] = J.Int(i, "GroupId") == (int)IntervenantAffaireGroups.Interne, ["IsBal"] = false, ["Libelle"] = J.Str(i, "NomPrenom"),
			})),
		["ListObjetsStandard"] = J.Arr(store.Set("ObjetsStandardPointArret").Select(o => (JsonNode)J.Str(o, "Libelle"))),
	};
});
Post("/0/EchangePointArret/Create", async c => api.CreatePointArret(U(c), await Store.ReadMultipart(c.Request)));
Post("/0/EchangePointArret/Reply", async c => api.ReplyPointArret(U(c), await Store.ReadMultipart(c.Request)));
Get("/0/EchangePointArret/GetAffairePrestations", c => J.Arr(api.OfAffaire("PointArretPrestations", "AffaireId", api.Affaire(U(c), QI(c, "affaireId")))));

// ---- FicheComptage ----
Get("/0/FicheComptage/ByAffaire", c => J.Arr(api.OfAffaire("FichesComptage", "FkIdAffaire", api.Affaire(U(c), QI(c, "idAffaire")))
	.Where(f => J.Int(f, "TypeUtilisation") == (int)Api.Utilisation(Q(c, "typeUtilisation")))));
Post("/0/FicheComptage/Save", async c => api.SaveFicheComptage(U(c), (JsonObject)await Body(c), Q(c, "saveType")));
Get("/0/FicheComptage/One", c =>
{
	var fc = J.Clone(api.Bound(U(c), store.Get("FichesComptage", QI(c, "id"), "Fiche comptage"), "FkIdAffaire"));
	if (J.Same(Q(c, "partial"), "true"))
		foreach (var part in new[] { "InformationsGenerales", "Disjoncteurs", "Compteurs", "OrganeCoupure", "Consuels" })
			fc.Remove(part);
	return fc;
});
Get("/0/FicheComptage/GetFicheComptageTemplate", c => api.FicheComptageTemplate(U(c), QI(c, "idAffaire"), Api.Utilisation(Q(c, "typeUtilisation"))));
Get("/0/FicheComptage/GetTypeCompteurListFromLastUpdate", c => J.Arr(Api.ModifiedSince(store.Set("TypeCompteurs"), Q(c, "lastUpdate"))));
Get("/0/FicheComptage/GetConstructeurDisjoncteurListFromLastUpdate", c => J.Arr(Api.ModifiedSince(store.Set("ConstructeursDisjoncteurs"), Q(c, "lastUpdate"))));
Post("/0/FicheComptage/Submit", c => Task.FromResult(api.SubmitFicheComptage(U(c), QI(c, "fcId"))));

// ---- GammeControle, Info, Notification, PushRegistration, RelevesContradictoires, Workflow ----
Get("/0/GammeControle/All", c => J.Arr(store.Set("Gammes").Where(g => J.Bool(g, "IsActive"))));
Get("/0/GammeControle/One/{id}", c => store.Get("Gammes", Id(c), "Gamme de contrôle"));
Get("/0/Info/Me", c => J.Arr(store.Set("Infos").Where(i => !(i["DoneBy"] as JsonArray ?? []).Any(d => J.Same((string)d, J.Str(U(c), "Id"))))));
On("GET,POST", "/0/Info/Done/{id}", c =>
{
	var info = store.Get("Infos", Id(c), "Information");
	if (info["DoneBy"] is not JsonArray done)
		info["DoneBy"] = done = [];
	done.Add(J.Str(U(c), "Id"));
	return Task.FromResult<object>(null);
});
On("GET,POST", "/0/Info/RemindMe/{id}", c =>
{
	// The message stays in Info/Me until the user marks it done.
	store.Get("Infos", Id(c), "Information");
	return Task.FromResult<object>(null);
});
Post("/0/Notification/All", async c => api.Notifications(U(c), await Body(c)));
Post("/0/PushRegistration/Me", c =>
{
	U(c)["PushToken"] = Q(c, "token") ?? throw new ApiError(400, "paramètre token attendu");
	return Task.FromResult<object>(null);
});
Get("/0/RelevesContradictoires/InfoFromCommande", c =>
{
	var info = store.Set("CommandesInfos").FirstOrDefault(i => J.Int(i, "CommandeId") == QI(c, "idCommande")) ?? throw new ApiError(404, "Commande introuvable");
	api.Bound(U(c), info, "AffaireId");
	return new JsonObject
	{
		["IdCommande"] = QI(c, "idCommande"), ["CommandeReceipt"] = info["CommandReceipt"]?.DeepClone(),
		["RelevesContradictoiresInfos"] = J.Arr(store.Set("RelevesContradictoires").Where(r => J.Int(r, "CommandeId") == QI(c, "idCommande"))),
	};
});
Get("/0/Workflow/ByAffaire", c => J.Arr(api.Workflows(api.Affaire(U(c), QI(c, "idAffaire")))));
Get("/0/Workflow/WithFilesByAffaire", c =>
{
	var a = api.Affaire(U(c), QI(c, "idAffaire"));
	return new JsonObject
	{
		["Workflows"] = J.Arr(api.Workflows(a)), ["Etapes"] = J.Arr(api.OfAffaire("Etapes", "FkIdAffaire", a)),
		["Files"] = J.Arr(api.OfAffaire("Files", "AffaireId", a).Where(f => f["FkIdMarquagePiquetage"] == null && f["FkIdAAT"] == null)),
	};
});

// ---- Download ----
Get("/0/Download/PieceJointe", c =>
{
	var pj = store.Get("PiecesJointes", QI(c, "idPj"), "Pièce jointe");
	if (!TokenValidationHelper.IsTokenValid(Auth.Bearer(c.Request), TokenValidationEnum.Download, QI(c, "idPj"), Q(c, "token") ?? ""))
		throw new ApiError(403, "Jeton de téléchargement invalide");
	return api.Serve("PiecesJointes", J.Str(pj, "Id"), J.Str(pj, "Name"));
});
Get("/0/Download/Fichier/{id}", c =>
{
	var f = api.Bound(U(c), store.Get("Files", Id(c), "Fichier"), "AffaireId");
	return api.Serve("Files", J.Str(f, "Id"), J.Str(f, "Name"));
});
Get("/0/Download/DocumentCoordinationSecurite", c =>
{
	var f = store.Set("CoordinationFiles").FirstOrDefault(f => J.Int(f, "IdDocument") == QI(c, "id") && J.Int(f, "TypeFileEnum") == QI(c, "type"))
		?? throw new ApiError(404, "Document introuvable");
	api.Bound(U(c), f, "IdAffaire");
	return api.Serve("CoordinationFiles", J.Str(f, "IdDocument"), J.Str(f, "Name"));
});
Get("/0/Download/DocumentBranchement", c =>
{
	var d = store.Set("OgedDocuments").FirstOrDefault(d => J.Str(d, "Id") == Q(c, "ogedId") && J.Int(d, "AffaireId") == QI(c, "affaireId"))
		?? throw new ApiError(404, "Document introuvable");
	api.Bound(U(c), d, "AffaireId");
	return api.Serve("OgedDocuments", J.Str(d, "Id"), J.Str(d, "Name"));
});

app.MapFallback((HttpContext c) => Results.Json(new JsonObject { ["Message"] = "Route inconnue: " + c.Request.Method + " " + c.Request.Path }, json, statusCode: 404));
app.Run();

/// <summary>The server's rules over what it holds: who sees which affaire, the search filters, and
/// what saving, replying or validating does to the stored items.</summary>
sealed class Api(Store store)
{
	public const double NearKm = 30;
	// Status of a marquage piquetage: TypeStatusMarquagePiquetageEnum (Soumis is EnAttente, the sent one).
	public const int MpBrouillon = (int)global::belvaRix.Contracts.Enum.MarquagePiquetage.TypeStatusMarquagePiquetageEnum.Brouillon,
		MpSoumis = (int)global::belvaRix.Contracts.Enum.MarquagePiquetage.TypeStatusMarquagePiquetageEnum.Soumis,
		MpValide = (int)global::belvaRix.Contracts.Enum.MarquagePiquetage.TypeStatusMarquagePiquetageEnum.Valide;

	public static string Name(JsonObject u) => (J.Str(u, "Prenom") + " " + J.Str(u, "Nom")).Trim();

	static int[] Plaques(JsonObject u) => (u["Plaques"] as JsonArray ?? []).Select(n => n.GetValue<int>()).ToArray();

	public static bool IsBranchement(JsonObject a) => J.Int(a, "TypeDossier") is (int)belvaRix.Models.TypeDossierEnum.BranchementPposr or (int)belvaRix.Models.TypeDossierEnum.VALNODEXBranchement;

	public static JsonObject Validity(bool ok, string message) => new() { ["IsSuccess"] = ok, ["Content"] = new JsonObject { ["Messages"] = new JsonArray(message) } };

	public void Right(JsonObject u, HabilitationsFlags right)
	{
		if (!Auth.Has(u, right))
			throw new ApiError(403, "Droit " + right + " requis");
	}

	public bool IsMine(JsonObject u, int affaireId) => store.Set("Intervenants").Any(i => J.Int(i, "FkIdAffaire") == affaireId && J.Same(J.Str(i, "Id"), J.Str(u, "Id")));

	/// <summary>An affaire is visible to the users of its plaque and to its intervenants.</summary>
	public bool CanSee(JsonObject u, JsonObject a) => Plaques(u).Contains(J.Int(a, "FkIdPlaqueSolrenor")) || IsMine(u, J.Int(a, "Id"));

	public IEnumerable<JsonObject> Visible(JsonObject u) => store.Set("Affaires").Where(a => CanSee(u, a));

	public JsonObject Affaire(JsonObject u, int id)
	{
		var a = store.Get("Affaires", id, "Affaire");
		return CanSee(u, a) ? a : throw new ApiError(403, "Vous n'avez pas accès à cette affaire.");
	}

	/// <summary>An item tied to an affaire (by the given property), once the user may see that affaire.</summary>
	public JsonObject Bound(JsonObject u, JsonObject item, string affaireKey)
	{
		Affaire(u, J.Int(item, affaireKey));
		return item;
	}

	public IEnumerable<JsonObject> OfAffaire(string set, string key, JsonObject a) => store.Set(set).Where(o => J.Int(o, key) == J.Int(a, "Id"));

	public JsonObject Seen(JsonObject u, JsonObject a)
	{
		var seen = (u["LastSeen"] as JsonArray ?? []).Select(n => n.GetValue<int>()).Where(i => i != J.Int(a, "Id")).Prepend(J.Int(a, "Id")).Take(50);
		u["LastSeen"] = new JsonArray(seen.Select(i => (JsonNode)i).ToArray());
		return a;
	}

	public JsonObject Partial(JsonObject u, JsonObject a)
	{
		var p = J.Clone(a);
		p["IsMine"] = IsMine(u, J.Int(a, "Id"));
		return p;
	}

	public JsonObject Full(JsonObject u, JsonObject a)
	{
		var f = Partial(u, a);
		f["IntervenantsAffaire"] = J.Arr(OfAffaire("Intervenants", "FkIdAffaire", a));
		f["PiecesJointesPhotos"] = J.Arr(OfAffaire("PiecesJointes", "FkIdAffaire", a));
		f["InterlocuteursAffaire"] = J.Arr(OfAffaire("Interlocuteurs", "FkIdAffaire", a));
		return f;
	}

	static bool Contains(string text, string part) => string.IsNullOrWhiteSpace(part) ||
		(text != null && CultureInfo.InvariantCulture.CompareInfo.IndexOf(text, part.Trim(), CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0);

	public bool MatchesSearch(JsonObject a, JsonNode m) =>
		Contains(J.Str(a, "NomCP"), J.Str(m, "SearchCp")) && Contains(J.Str(a, "NomRIP"), J.Str(m, "SearchRip"))
		&& Contains(J.Str(a, "NumAffaire"), J.Str(m, "SearchAffaireNum"))
		&& (Contains(J.Str(a, "Libelle"), J.Str(m, "SearchLibelle")) || Contains(J.Str(a, "Commune"), J.Str(m, "SearchLibelle"))
			|| Contains(J.Str(a, "CodePostal"), J.Str(m, "SearchLibelle")) || Contains(J.Str(a, "Adresse"), J.Str(m, "SearchLibelle")));

	/// <summary>IAffaireFilter: type réseau/branchement, "mine" (internal users only), and the further
	/// filters (work progress, urgency, contrôles) for users with CanUseMoreFiltresRechercheAvancee.</summary>
	public bool MatchesFilter(JsonObject u, JsonObject a, JsonNode f)
	{
		if (f == null)
			return true;
		var type = J.Int(f, "Type") & (int)(AffaireFilterType.Reseau | AffaireFilterType.Branchement);
		if (type != 0 && (type & (int)(IsBranchement(a) ? AffaireFilterType.Branchement : AffaireFilterType.Reseau)) == 0)
			return false;
		if (J.Bool(f, "OnlyMine") && J.Bool(u, "IsInterne") && !IsMine(u, J.Int(a, "Id")))
			return false;
		if (!Auth.Has(u, HabilitationsFlags.CanUseMoreFiltresRechercheAvancee))
			return true;
		var progress = J.Int(f, "WorkProgressReseau");
		var state = a["DateFinTravauxRealise"] != null ? WorkProgressReseau.Finished
			: a["DateDebutTravauxRealise"] != null ? WorkProgressReseau.InProgress : WorkProgressReseau.NotStarted;
		if (progress != 0 && !IsBranchement(a) && (progress & (int)state) == 0)
			return false;
		var urgency = J.Int(f, "WorkUrgencyBranchement");
		if (urgency != 0 && IsBranchement(a) && !OfAffaire("Jalons", "FkAffaireId", a).Any(j => j["DateRealisee"] == null && J.Date(j, "DatePrevue") is { } d
				&& ((urgency & (int)WorkUrgencyBranchement.Urgentes) != 0 && d >= DateTime.Today && d <= DateTime.Today.AddDays(7)
					|| (urgency & (int)WorkUrgencyBranchement.EnRetard) != 0 && d < DateTime.Today)))
			return false;
		var controls = J.Int(f, "NumberOfControl") & (int)(NumberOfControl.NoControl | NumberOfControl.AtLeastOne);
		var count = OfAffaire("Controles", "FkIdAffaire", a).Count();
		return controls is 0 or 3 || (controls == (int)NumberOfControl.NoControl) == (count == 0);
	}

	public static double Km(double lat1, double lng1, double lat2, double lng2)
	{
		double R(double d) => d * Math.PI / 180;
		var h = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lng2 - lng1) / 2), 2);
		return 6371 * 2 * Math.Asin(Math.Sqrt(h));
	}

	/// <summary>Latitude and longitude of an ApiLatLng, whatever the casing or short names.</summary>
	public static (double?, double?) LatLng(JsonNode p) =>
		(J.Dbl(p, "Latitude") ?? J.Dbl(p, "Lat"), J.Dbl(p, "Longitude") ?? J.Dbl(p, "Lng"));

	/// <summary>The visible affaires inside the bounds, grouped on a grid that gets finer with the zoom:
	/// a cell holding one affaire gives that affaire, a cell holding more gives a cluster.</summary>
	public JsonObject Clusters(JsonObject u, JsonNode p, JsonNode filter)
	{
		var corners = (p?["Bounds"] as JsonObject ?? []).Select(kv => LatLng(kv.Value)).Where(c => c.Item1 != null && c.Item2 != null).ToList();
		if (corners.Count < 2)
			throw new ApiError(400, "Bounds attendu");
		double latMin = corners.Min(c => c.Item1.Value), latMax = corners.Max(c => c.Item1.Value), lngMin = corners.Min(c => c.Item2.Value), lngMax = corners.Max(c => c.Item2.Value);
		var zoom = J.Int(p, "DiscreteZoom") is var z && z != 0 ? z : (int)Math.Ceiling(J.Dbl(p, "Zoom") ?? 10);
		var cell = 64 / Math.Pow(2, Math.Clamp(zoom, 1, 21));
		var onlyMine = (J.Int(p, "Mode") & (int)belvaRix.Contracts.Api.Parameters.BoundedAffaireRequestMode.OnlyUserAffaires) != 0;
		var groups = Visible(u).Where(a => J.Dbl(a, "Lat") is { } lat && J.Dbl(a, "Lng") is { } lng && lat >= latMin && lat <= latMax && lng >= lngMin && lng <= lngMax
				&& (!onlyMine || IsMine(u, J.Int(a, "Id"))) && MatchesFilter(u, a, filter))
			.GroupBy(a => (Math.Floor(J.Dbl(a, "Lat").Value / cell), Math.Floor(J.Dbl(a, "Lng").Value / cell))).ToList();
		return new JsonObject
		{
			["Clusters"] = J.Arr(groups.Where(g => g.Count() > 1).Select(g => new JsonObject
			{
				["Latitude"] = g.Average(a => J.Dbl(a, "Lat").Value), ["Longitude"] = g.Average(a => J.Dbl(a, "Lng").Value),
				["Size"] = g.Count(), ["Content"] = J.Arr(g.Select(a => Partial(u, a))),
			})),
			["Affaires"] = J.Arr(groups.Where(g => g.Count() == 1).Select(g => Partial(u, g.First()))),
		};
	}

	/// <summary>AffaireJalons: a branchement affaire with its milestones.</summary>
	public JsonObject Jalons(JsonObject u, JsonObject a)
	{
		var jalons = OfAffaire("Jalons", "FkAffaireId", a).ToList();
		return new JsonObject { ["Affaire"] = Partial(u, a), ["TechniqueBranchement"] = jalons.Select(j => J.Str(j, "TechniqueBranchement")).FirstOrDefault(), ["Jalons"] = J.Arr(jalons) };
	}

	/// <summary>Users with the right who share a plaque with the user, as IntervenantAffaire.</summary>
	public IEnumerable<JsonObject> Valideurs(JsonObject u, HabilitationsFlags right) => store.Set("Users")
		.Where(v => !J.Same(J.Str(v, "Id"), J.Str(u, "Id")) && Auth.Has(v, right | HabilitationsFlags.CanUseBelvarixMobile) && Plaques(v).Intersect(Plaques(u)).Any())
		.Select(v => new JsonObject
		{
			["Id"] = J.Str(v, "Id"), ["NomPrenom"] = Name(v), ["Email"] = J.Str(v, "Mail"), ["Telephone"] = J.Str(v, "Mobile"),
			["GroupId"] = J.Bool(v, "IsInterne") ? (int)IntervenantAffaireGroups.Interne : 0, ["Entreprise"] = J.Bool(v, "IsInterne") ? "Solrenor" : null,
		});

	/// <summary>Stores the uploaded files as documents ("Files" or "PiecesJointes") with the given links.</summary>
	List<JsonObject> AddFiles(string set, List<(string Key, byte[] Bytes)> files, Func<string, (string Name, JsonObject Props)> describe) =>
		files.Select(f => { var (name, props) = describe(f.Key); return store.AddFile(set, name, f.Bytes, props); }).ToList();

	/// <summary>Gives ids to the new (id 0 or local negative) children of a stored item.</summary>
	void Number(IEnumerable<JsonObject> children, string parentKey, int parentId, ref int next)
	{
		foreach (var child in children)
		{
			if (J.Int(child, "Id") <= 0)
				child["Id"] = ++next;
			if (parentKey != null)
				child[parentKey] = parentId;
		}
	}

	int MaxChildId(string set, string children) => store.Set(set).SelectMany(o => J.Objs(o, children)).Select(o => J.Int(o, "Id")).DefaultIfEmpty(0).Max();

	void DeleteFiles(JsonObject item, string fileKey, int id)
	{
		foreach (var fid in (item["PieceJointeToDelete"] as JsonArray ?? []).Select(n => n.GetValue<int>()).ToList())
			if (store.Find("Files", fid) is { } f && J.Int(f, fileKey) == id)
				store.RemoveFile("Files", f);
		item["PieceJointeToDelete"] = new JsonArray();
	}

	public JsonObject SaveMarquagePiquetage(JsonObject u, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) mp)
	{
		var (data, files) = mp;
		var a = Affaire(u, J.Int(data, "FkIdAffaire"));
		var old = J.Int(data, "Id") > 0 ? store.Get("MarquagesPiquetages", J.Int(data, "Id"), "Marquage piquetage") : null;
		if (old != null && J.Int(old, "Status") == MpValide)
			throw new ApiError(409, "Ce marquage piquetage est validé, il ne peut plus être modifié");
		if (J.Int(data, "Status") == MpValide || old != null && J.Int(old, "Status") == MpSoumis && J.Int(data, "Status") == MpBrouillon)
		{
			Right(u, HabilitationsFlags.CanValidateMp);
			data["FkIdValideur"] = J.Str(u, "Id");
			data["NameValideur"] = Name(u);
		}
		data["Creator"] = old != null ? J.Str(old, "Creator") : J.Str(u, "Id");
		data["Author"] = J.Str(u, "Mail");
		data["Modified"] = DateTime.Now;
		int next = MaxChildId("MarquagesPiquetages", "Exploitants"), nextAttestation = store.Set("MarquagesPiquetages")
			.SelectMany(o => J.Objs(o, "Exploitants")).Select(e => J.Int(e["Attestation"], "Id")).DefaultIfEmpty(0).Max();
		store.Save("MarquagesPiquetages", data);
		var id = J.Int(data, "Id");
		Number(J.Objs(data, "Exploitants"), "FkIdMarquagePiquetage", id, ref next);
		foreach (var e in J.Objs(data, "Exploitants").Where(e => e["Attestation"] is JsonObject))
		{
			Number([(JsonObject)e["Attestation"]], null, 0, ref nextAttestation);
			e["FkIdAttestation"] = J.Int(e["Attestation"], "Id");
		}
		DeleteFiles(data, "FkIdMarquagePiquetage", id);
		AddFiles("Files", files, key => (key, new JsonObject
			{ ["AffaireId"] = J.Int(a, "Id"), ["EtapeId"] = J.Int(data, "FkIdAffaireEtape"), ["ChampsId"] = 88, ["FkIdMarquagePiquetage"] = id }));
		return data;
	}

	public bool DeleteMarquagePiquetage(JsonObject u, int id)
	{
		var mp = Bound(u, store.Get("MarquagesPiquetages", id, "Marquage piquetage"), "FkIdAffaire");
		if (!J.Same(J.Str(mp, "Creator"), J.Str(u, "Id")) && !J.Same(J.Str(mp, "FkIdValideur"), J.Str(u, "Id")))
			Right(u, HabilitationsFlags.CanValidateMp);
		store.Set("MarquagesPiquetages").Remove(mp);
		foreach (var f in store.Set("Files").Where(f => J.Int(f, "FkIdMarquagePiquetage") == id).ToList())
			store.RemoveFile("Files", f);
		return true;
	}

	public JsonObject SaveAat(JsonObject u, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) aat)
	{
		var (data, files) = aat;
		var a = Affaire(u, J.Int(data, "FkIdAffaire"));
		var old = J.Int(data, "Id") > 0 ? store.Get("Aats", J.Int(data, "Id"), "Attestation") : null;
		if (old == null && !J.Bool(a, "CanWriteAAT"))
			throw new ApiError(403, "Vous ne pouvez pas créer d'attestation sur cette affaire");
		if (old != null && J.Int(old, "Status") == (int)TypeStatusAttestationAchevementTravauxEnum.Valid)
			throw new ApiError(409, "Cette attestation est validée, elle ne peut plus être modifiée");
		if (J.Int(data, "Status") == (int)TypeStatusAttestationAchevementTravauxEnum.Valid)
		{
			Right(u, HabilitationsFlags.CanValidateAat);
			data["FkIdValideur"] = J.Str(u, "Id");
			data["DateValidation"] = DateTime.Now;
		}
		var etape = store.Find("Etapes", J.Int(data, "FkIdAffaireEtape"));
		data["TrancheName"] = etape == null ? J.Str(data, "TrancheName") : J.Str(etape, "NomTranche");
		data["FkIdCreator"] = old != null ? J.Str(old, "FkIdCreator") : J.Str(u, "Id");
		data["FkIdEntreprise"] ??= J.Str(u, "ParentId");
		data["Author"] = Name(u);
		data["Modified"] = DateTime.Now;
		store.Save("Aats", data);
		var id = J.Int(data, "Id");
		DeleteFiles(data, "FkIdAAT", id);
		AddFiles("Files", files, key => (key, new JsonObject
			{ ["AffaireId"] = J.Int(a, "Id"), ["EtapeId"] = J.Int(data, "FkIdAffaireEtape"), ["FkIdAAT"] = id }));
		return data;
	}

	public bool IsRecipient(JsonObject u, JsonObject k) => J.Same(J.Str(k, "DestinataireId"), J.Str(u, "Id"))
		|| J.Same(J.Str(k, "DestinataireParentId"), J.Str(u, "ParentId")) || (J.Str(k, "Cc") ?? "").Split(';', ',').Any(m => J.Same(m.Trim(), J.Str(u, "Mail")));

	public JsonObject WithPjs(JsonObject k)
	{
		var copy = J.Clone(k);
		copy["PiecesJointes"] = J.Arr(store.Set("PiecesJointes").Where(p => J.Int(p, "FkIdEchange", -1) == J.Int(k, "Id")));
		return copy;
	}

	/// <summary>A new contact (posted by the user) or the reply to a stored one; the app's "Contact soldé"
	/// reply (ToDoEditView's Solder) closes ("solde") the contact.</summary>
	public JsonObject SaveContact(JsonObject u, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) contact, bool reply)
	{
		var (data, files) = contact;
		JsonObject k;
		if (reply)
		{
			k = Bound(u, store.Get("Contacts", J.Int(data, "Id"), "Contact"), "FkIdAffaire");
			if (k["Closed"] != null)
				throw new ApiError(409, "Ce contact est soldé");
			if (string.IsNullOrWhiteSpace(J.Str(data, "Reponse")))
				throw new ApiError(400, "La réponse est obligatoire");
			k["Reponse"] = J.Str(data, "Reponse");
			k["ReponseAuthor"] = Name(u);
			k["ReponseAuthorId"] = J.Str(u, "Id");
			if (J.Str(data, "Reponse") == "Contact soldé")
			{
				if (!J.Bool(k, "CanSolderContact"))
					throw new ApiError(403, "Ce contact ne peut pas être soldé");
				k["Closed"] = DateTime.Now;
			}
		}
		else
		{
			var etape = store.Find("Etapes", J.Int(data, "FkIdAffaireEtape"));
			var a = Affaire(u, etape != null ? J.Int(etape, "FkIdAffaire") : J.Int(data, "FkIdAffaire"));
			if (string.IsNullOrWhiteSpace(J.Str(data, "Objet")) || string.IsNullOrWhiteSpace(J.Str(data, "Message")))
				throw new ApiError(400, "L'objet et le message sont obligatoires");
			k = data;
			k["Id"] = 0;
			k["FkIdAffaire"] = J.Int(a, "Id");
			k["LibelleAffaire"] = J.Str(a, "Libelle");
			k["NumeroIEP"] = J.Str(a, "NumAffaire");
			k["Author"] = Name(u);
			k["AuthorId"] = J.Str(u, "Id");
			k["AuthorParentId"] = J.Str(u, "ParentId");
			k["Created"] = DateTime.Now;
			k["Closed"] = null;
			k["Reponse"] = null;
			foreach (var flag in new[] { "CanRepondre", "CanSolderContact", "CanViewContactPa" })
				k[flag] = true;
			k.Remove("PiecesJointes");
			store.Save("Contacts", k);
		}
		AddFiles("PiecesJointes", files, key => (key, new JsonObject { ["Author"] = Name(u), ["FkIdEchange"] = J.Int(k, "Id") }));
		return WithPjs(k);
	}

	/// <summary>As the app's ControleChantierRepository.ToDo: own drafts, and contrôles to carry out as inspector.</summary>
	public bool IsToDo(JsonObject u, JsonObject k) =>
		J.Int(k, "Status") == (int)TypeStatusControle.Brouillon && J.Same(J.Str(k, "AuthorId"), J.Str(u, "Id"))
		|| J.Int(k, "Status") == (int)TypeStatusControle.ControleARealiser && J.Same(J.Str(k, "FkIdControleur"), J.Str(u, "Id"));

	/// <summary>A contrôle saved as a draft, or sent: to the chosen validator (en attente de validation),
	/// or terminated when sent without one or by its validator. A terminated contrôle, or one waiting
	/// for another validator, can't be changed.</summary>
	public JsonObject SaveControle(JsonObject u, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) controle, bool final)
	{
		var (data, files) = controle;
		var a = Affaire(u, J.Int(data, "FkIdAffaire"));
		if (!J.Bool(a, "CanDoControleChantier"))
			throw new ApiError(403, "Les contrôles ne sont pas ouverts sur cette affaire");
		var old = J.Int(data, "Id") > 0 ? store.Get("Controles", J.Int(data, "Id"), "Contrôle") : null;
		var oldStatus = old == null ? TypeStatusControle.Brouillon : (TypeStatusControle)J.Int(old, "Status");
		var isValidator = old != null && J.Same(J.Str(old, "FkIdValideurVoulu"), J.Str(u, "Id"));
		if (oldStatus == TypeStatusControle.Termine || oldStatus == TypeStatusControle.EnAttenteValidation && !isValidator)
			throw new ApiError(409, "Ce contrôle a été envoyé, il ne peut plus être modifié");
		data["Status"] = (int)(!final ? TypeStatusControle.Brouillon
			: oldStatus == TypeStatusControle.EnAttenteValidation || data["FkIdValideurVoulu"] == null ? TypeStatusControle.Termine
			: TypeStatusControle.EnAttenteValidation);
		data["AuthorId"] = old != null ? J.Str(old, "AuthorId") : J.Str(u, "Id");
		data["Author"] = old != null ? J.Str(old, "Author") : Name(u);
		data["FkIdControleur"] ??= J.Str(u, "Id");
		data["Date"] ??= DateTime.Now;
		var next = MaxChildId("Controles", "Items");
		store.Save("Controles", data);
		Number(J.Objs(data, "Items"), "FkIdControle", J.Int(data, "Id"), ref next);
		foreach (var item in J.Objs(data, "Items"))
		{
			item["Author"] ??= Name(u);
			item["AuthorId"] ??= J.Str(u, "Id");
			var pjs = item["PiecesJointes"] as JsonArray ?? [];
			foreach (var pj in AddFiles("PiecesJointes", files.Where(f => f.Key.Split('#')[0] == J.Str(item, "FkIdQuestion")).ToList(),
				key => (key[(key.IndexOf('#') + 1)..], new JsonObject { ["Author"] = Name(u), ["FkIdControleReponse"] = J.Int(item, "Id") })))
				pjs.Add(pj.DeepClone());
			item["PiecesJointes"] = pjs;
		}
		// Completude, conformité and blocking answers, from the answers and the gamme's questions.
		var questions = J.Objs(store.Find("Gammes", J.Int(data, "FkIdGammeControle")), "Questions").Where(q => J.Bool(q, "Active")).ToList();
		var answers = J.Objs(data, "Items").Where(i => J.Int(i, "Value") != (int)TypeControleChantierReponse.Null).ToList();
		var observed = answers.Where(i => J.Int(i, "Value") != (int)TypeControleChantierReponse.NonObserve).ToList();
		data["Completude"] = questions.Count == 0 ? 0 : Math.Min(100, answers.Count * 100 / questions.Count);
		data["Conformite"] = observed.Count == 0 ? 0 : observed.Count(i => J.Int(i, "Value") == (int)TypeControleChantierReponse.Conforme) * 100 / observed.Count;
		data["CountBloquant"] = observed.Count(i => J.Int(i, "Value") == (int)TypeControleChantierReponse.NonConforme
			&& questions.Any(q => J.Int(q, "Id") == J.Int(i, "FkIdQuestion") && J.Bool(q, "Bloquante")));
		return data;
	}

	/// <summary>ICP or FAR: stored while a draft (IsBrouillon), refused once finalised. Files keyed
	/// "{k}#R_{name}" are attachments of risk k, the others of the ICP part k (TypeICPPiecesJointesEnum).</summary>
	public JsonObject SaveCoordination(JsonObject u, string set, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) doc)
	{
		var (data, files) = doc;
		var old = J.Int(data, "Id") > 0 ? store.Get(set, J.Int(data, "Id"), "Document") : null;
		var affaire = old != null ? J.Int(old, "FkIdAffaire")
			: J.Int(store.Set("Affaires").FirstOrDefault(a => J.Same(J.Str(a, "NumAffaire"), J.Str(data, "NumAffaire"))), "Id");
		Affaire(u, affaire);
		if (old != null && !J.Bool(old, "IsBrouillon"))
			throw new ApiError(409, "Ce document est finalisé, il ne peut plus être modifié");
		data["FkIdAffaire"] = affaire;
		data["Modified"] = DateTime.Now;
		data["Author"] ??= Name(u);
		var (parent, risk) = set == "Icps" ? ("FkIdInspectionCommunePrealable", "FkIdRisqueICP") : ("FkIdFicheAnalyseRisques", "FkIdRisqueFAR");
		int next = MaxChildId(set, "Risques"), nextIntervenant = MaxChildId(set, "Intervenants"), nextMesure = store.Set(set)
			.SelectMany(d => J.Objs(d, "Risques")).SelectMany(r => J.Objs(r, "MesurePrevention")).Select(m => J.Int(m, "Id")).DefaultIfEmpty(0).Max();
		store.Save(set, data);
		Number(J.Objs(data, "Risques"), parent, J.Int(data, "Id"), ref next);
		Number(J.Objs(data, "Intervenants"), parent, J.Int(data, "Id"), ref nextIntervenant);
		foreach (var r in J.Objs(data, "Risques"))
			Number(J.Objs(r, "MesurePrevention"), "FkIdRisque", J.Int(r, "Id"), ref nextMesure);
		foreach (var key in new[] { "PiecesJointes", "PiecesJointesConsistances", "PiecesJointesAutresContraintes" })
			data.Remove(key);
		AddFiles("PiecesJointes", files, key =>
		{
			var (k, name) = (int.TryParse(key.Split('#')[0], out var group) ? group : 0, key[(key.IndexOf('#') + 1)..]);
			return name.StartsWith("R_") || set == "Fars"
				? (name.StartsWith("R_") ? name[2..] : name, new JsonObject { ["Author"] = Name(u), [risk] = k })
				: (name, new JsonObject { ["Author"] = Name(u), [k == (int)TypeICPPiecesJointesEnum.ConsistancesTravaux ? "FkIdConsistancesICP" : "FkIdAutresContraintesICP"] = J.Int(data, "Id") });
		});
		return WithCoordinationPjs(set, data);
	}

	/// <summary>An ICP or FAR with its attachments (ICP parts, and each risk's).</summary>
	public JsonObject WithCoordinationPjs(string set, JsonObject doc)
	{
		var copy = J.Clone(doc);
		IEnumerable<JsonObject> Pjs(string key, int id) => store.Set("PiecesJointes").Where(p => J.Int(p, key, -1) == id);
		if (set == "Icps")
		{
			copy["PiecesJointesConsistances"] = J.Arr(Pjs("FkIdConsistancesICP", J.Int(doc, "Id")));
			copy["PiecesJointesAutresContraintes"] = J.Arr(Pjs("FkIdAutresContraintesICP", J.Int(doc, "Id")));
		}
		foreach (var r in J.Objs(copy, "Risques"))
			r["PiecesJointes"] = J.Arr(Pjs(set == "Icps" ? "FkIdRisqueICP" : "FkIdRisqueFAR", J.Int(r, "Id")));
		return copy;
	}

	public JsonObject Availables(JsonObject u, string set, string dateKey, string label, int affaireId)
	{
		Affaire(u, affaireId);
		var result = new JsonObject();
		foreach (var d in store.Set(set).Where(d => J.Int(d, "FkIdAffaire") == affaireId))
			result[J.Str(d, "Id")] = label + " du " + (J.Date(d, dateKey) ?? J.Date(d, "Modified"))?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
		return result;
	}

	public JsonObject WithPaPjs(JsonObject p)
	{
		var copy = J.Clone(p);
		copy["PiecesJointesQuestion"] = J.Arr(store.Set("PiecesJointes").Where(j => J.Int(j, "FkIdQuestionPa", -1) == J.Int(p, "Id")));
		copy["PiecesJointesReponse"] = J.Arr(store.Set("PiecesJointes").Where(j => J.Int(j, "FkIdReponsePa", -1) == J.Int(p, "Id")));
		return copy;
	}

	/// <summary>The points d'arrêt of the affaires the user saw last.</summary>
	public IEnumerable<JsonObject> LastPointsArret(JsonObject u, string includeBranchement)
	{
		var ids = (u["LastSeen"] as JsonArray ?? []).Select(n => n.GetValue<int>()).ToList();
		var affaires = store.Set("Affaires").Where(a => ids.Contains(J.Int(a, "Id")) && CanSee(u, a) && (!IsBranchement(a) || J.Same(includeBranchement, "true")))
			.Select(a => J.Int(a, "Id")).ToHashSet();
		return store.Set("PointsArret").Where(p => affaires.Contains(J.Int(p, "IdAffaire"))).OrderByDescending(p => J.Date(p, "Created"));
	}

	/// <summary>WorkflowGroupeConfiguration: the affaire's étapes open to exchanges (its workflow
	/// configuration), by workflow group, then workflow étape.</summary>
	public JsonArray WorkflowGroupes(JsonObject a) => J.Arr(OfAffaire("WorkflowConfigurations", "AffaireId", a)
		.Select(w => (Conf: w, Workflow: store.Find("Workflows", J.Int(w, "WorkflowEtapeId")) ?? []))
		.GroupBy(x => J.Int(x.Workflow, "FkIdWorkflowGroupe"))
		.Select(g =>
		{
			var etapes = J.Arr(g.GroupBy(x => J.Int(x.Conf, "WorkflowEtapeId")).Select(e => new JsonObject
			{
				["WorkflowEtapeId"] = e.Key, ["WorkflowEtapeLibelle"] = J.Str(e.First().Conf, "WorkflowEtapeLibelle"),
				["AffaireEtapeWorkflowConfigurationList"] = J.Arr(e.Select(x => new JsonObject
				{
					["AffaireEtapeId"] = J.Int(x.Conf, "AffaireEtapeId"), ["AffaireEtapeLibelle"] = J.Str(x.Conf, "NomTranche") ?? J.Str(x.Conf, "AffaireEtapeLibelle"),
					["AffaireEtapeTranche"] = J.Int(x.Conf, "Tranche"),
				})),
			}));
			var libelle = J.Str(g.First().Workflow, "GroupeLibelle");
			return new JsonObject
			{
				["WorkflowGroupeId"] = g.Key, ["WorkflowGroupeLibelle"] = libelle,
				["WorkflowPresentationGroupeConfigurationList"] = new JsonArray(new JsonObject
					{ ["WorkflowPresentationGroupeId"] = g.Key, ["WorkflowPresentationGroupeLibelle"] = libelle, ["WorkflowEtapeConfigurationList"] = etapes }),
			};
		}));

	/// <summary>Creates a point d'arrêt; returns the input errors by field (empty when created).</summary>
	public JsonObject CreatePointArret(JsonObject u, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) pa)
	{
		var (data, files) = pa;
		var etape = store.Get("Etapes", J.Int(data, "IdAffaireEtape"), "Etape");
		var a = Affaire(u, J.Int(etape, "FkIdAffaire"));
		var errors = new JsonObject();
		if (string.IsNullOrWhiteSpace(J.Str(data, "Objet"))) errors["Objet"] = "L'objet est obligatoire";
		if (string.IsNullOrWhiteSpace(J.Str(data, "Probleme"))) errors["Probleme"] = "Le problème est obligatoire";
		var to = (data["Destinataires"] as JsonArray ?? []).Select(d => (string)d).Where(d => !string.IsNullOrWhiteSpace(d)).ToList();
		if (to.Count == 0) errors["Destinataires"] = "Au moins un destinataire est obligatoire";
		if (errors.Count > 0)
			return errors;
		// The app sends recipients by DestinataireSimple.Key ("{Role}:{IsInterne}:{Intervenant}:{IsBal}"): kept as the intervenant's mail.
		string Mail(string key) => OfAffaire("Intervenants", "FkIdAffaire", a).FirstOrDefault(i => key.Split(':') is [_, _, var id, _] && J.Same(J.Str(i, "Id"), id)) is { } i ? J.Str(i, "Email") : key;
		var prestation = store.Set("PointArretPrestations").FirstOrDefault(p => J.Int(p, "AffaireEtapeId") == J.Int(etape, "Id"));
		var stored = store.Save("PointsArret", new JsonObject
		{
			["IdAffaire"] = J.Int(a, "Id"), ["IdEtape"] = J.Int(etape, "Id"), ["EtapeLibelle"] = J.Str(etape, "Libelle"), ["IdEntreprise"] = J.Str(etape, "FkIdEntreprise"),
			["NumeroIEP"] = J.Str(a, "NumAffaire"), ["TitreAffaire"] = J.Str(a, "Libelle"), ["Created"] = DateTime.Now, ["Author"] = Name(u), ["AuthorId"] = J.Str(u, "Id"),
			["Objet"] = J.Str(data, "Objet"), ["Probleme"] = J.Str(data, "Probleme"), ["SolutionProposee"] = J.Str(data, "SolutionProposee"),
			["DestinatairesA"] = string.Join(";", to.Select(Mail)), ["DestinatairesCc"] = string.Join(";", (data["DestinatairesNotification"] as JsonArray ?? []).Select(d => Mail((string)d))),
			["PrestationLibelle"] = J.Str(prestation, "PrestationLibelle"), ["Autorisation"] = 2,
		});
		AddFiles("PiecesJointes", files, key => (key, new JsonObject { ["Author"] = Name(u), ["FkIdQuestionPa"] = J.Int(stored, "Id") }));
		return errors;
	}

	/// <summary>Answers a point d'arrêt, which closes it; returns the input errors by field.</summary>
	public JsonObject ReplyPointArret(JsonObject u, (JsonObject Data, List<(string Key, byte[] Bytes)> Files) pa)
	{
		var (data, files) = pa;
		var p = Bound(u, store.Get("PointsArret", J.Int(data, "Id"), "Point d'arrêt"), "IdAffaire");
		if (p["Closed"] != null)
			throw new ApiError(409, "Ce point d'arrêt a déjà reçu une réponse");
		if (J.Int(p, "Autorisation") < 2)
			throw new ApiError(403, "Vous ne pouvez que consulter ce point d'arrêt");
		if (string.IsNullOrWhiteSpace(J.Str(data, "Reponse")))
			return new JsonObject { [""] = "La réponse est obligatoire" };
		p["Reponse"] = J.Str(data, "Reponse");
		p["AuthorReponse"] = Name(u);
		p["Closed"] = DateTime.Now;
		AddFiles("PiecesJointes", files, key => (key, new JsonObject { ["Author"] = Name(u), ["FkIdReponsePa"] = J.Int(p, "Id") }));
		return new JsonObject();
	}

	public IEnumerable<JsonObject> Workflows(JsonObject a)
	{
		var used = OfAffaire("Etapes", "FkIdAffaire", a).Select(e => J.Int(e, "FkIdWorkflowEtape")).ToHashSet();
		return store.Set("Workflows").Where(w => used.Contains(J.Int(w, "Id")));
	}

	public static TypeUtilisationEnum Utilisation(string value) =>
		Enum.TryParse<TypeUtilisationEnum>(value, true, out var t) ? t : throw new ApiError(400, "typeUtilisation inconnu: " + value);

	public static IEnumerable<JsonObject> ModifiedSince(IEnumerable<JsonObject> items, string lastUpdate) =>
		DateTime.TryParse(lastUpdate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var since) ? items.Where(i => J.Date(i, "Modified") > since) : items;

	void FicheComptageAccess(JsonObject u, JsonObject a, TypeUtilisationEnum use)
	{
		if (!J.Bool(a, use == TypeUtilisationEnum.Production ? "CanAccessFicheComptageProd" : "CanAccessFicheComptageConso"))
			throw new ApiError(403, "Les fiches comptage " + use + " ne sont pas ouvertes sur cette affaire");
	}

	public JsonObject FicheComptageTemplate(JsonObject u, int affaireId, TypeUtilisationEnum use)
	{
		var a = Affaire(u, affaireId);
		FicheComptageAccess(u, a, use);
		var fc = J.Clone(store.Set("FicheComptageTemplate").FirstOrDefault() ?? []);
		fc["FkIdAffaire"] = affaireId;
		fc["TypeUtilisation"] = (int)use;
		fc["FkIdEntreprise"] = J.Str(u, "ParentId") ?? Guid.Empty.ToString();
		fc["Created"] = DateTime.Now;
		fc["Modified"] = DateTime.Now;
		var ig = fc["InformationsGenerales"] as JsonObject ?? (JsonObject)(fc["InformationsGenerales"] = new JsonObject());
		ig["IdAffaire"] = affaireId;
		ig["NumeroAffaire"] = J.Str(a, "NumAffaire");
		ig["AdresseTravaux"] = J.Str(a, "Adresse");
		ig["CodePostal"] = J.Str(a, "CodePostal");
		ig["Ville"] = J.Str(a, "Commune");
		ig["Latitude"] = J.Dbl(a, "Lat")?.ToString(CultureInfo.InvariantCulture);
		ig["Longitude"] = J.Dbl(a, "Lng")?.ToString(CultureInfo.InvariantCulture);
		ig["IdEntreprise"] = fc["FkIdEntreprise"]?.DeepClone();
		return fc;
	}

	/// <summary>Stores a fiche comptage; a "full" save (SaveIfFullyCompleted) checks the meter and
	/// breaker identifiers and marks it completed, and with SubmitFicheComptage submits it as
	/// FicheComptage/Submit does. A submitted one can no longer be saved: the reply
	/// then carries the contract's message instead of the fiche.</summary>
	public JsonObject SaveFicheComptage(JsonObject u, JsonObject fc, string saveType)
	{
		Right(u, HabilitationsFlags.CanCreateOrEditFicheComptage);
		var a = Affaire(u, J.Int(fc, "FkIdAffaire"));
		FicheComptageAccess(u, a, (TypeUtilisationEnum)J.Int(fc, "TypeUtilisation"));
		var old = J.Int(fc, "Id") > 0 ? store.Get("FichesComptage", J.Int(fc, "Id"), "Fiche comptage") : null;
		if (old != null && J.Int(old, "TypeStatutEnum") >= (int)TypeStatutFicheComptage.Valide)
			return new JsonObject { ["FicheComptage"] = null, ["Messages"] = new JsonArray(FicheComptageHelper.FcStatusSaveNotAllowedMsg) };
		var messages = new JsonArray();
		var full = Enum.TryParse<TypeSaveFichesComptages>(saveType, true, out var st) && st.HasFlag(TypeSaveFichesComptages.SaveIfFullyCompleted);
		if (full)
			foreach (var part in J.Objs(fc, "Compteurs").Concat(J.Objs(fc, "Disjoncteurs")))
				if (J.Str(part, "Identifiant") is { } ident && ident.Length != FicheComptageHelper.IdComptDisjStandardRequiredLength
					&& ident.Length != FicheComptageHelper.IdComptDisjRequiredLengthWithKey)
					messages.Add($"L'identifiant {ident} doit compter {FicheComptageHelper.IdComptDisjStandardRequiredLength} ou {FicheComptageHelper.IdComptDisjRequiredLengthWithKey} caractères");
		fc["TypeStatutEnum"] = (int)(full && messages.Count == 0 ? TypeStatutFicheComptage.Enregistre : TypeStatutFicheComptage.EnCreation);
		fc["CompletedByUser"] = full && messages.Count == 0;
		fc["IsTemplate"] = false;
		fc["Author"] = old != null ? J.Str(old, "Author") : J.Str(u, "Mail");
		fc["Modified"] = DateTime.Now;
		var lists = new[] { "Compteurs", "Disjoncteurs", "Consuels" }.ToDictionary(l => l, l => MaxChildId("FichesComptage", l));
		store.Save("FichesComptage", fc);
		var id = J.Int(fc, "Id");
		foreach (var part in new[] { "InformationsGenerales", "OrganeCoupure" })
			if (fc[part] is JsonObject o)
				o["FkIdFicheComptage"] = id;
		foreach (var (list, max) in lists)
		{
			var next = max;
			Number(J.Objs(fc, list), "FkIdFicheComptage", id, ref next);
		}
		if (J.Bool(fc, "CompletedByUser") && st.HasFlag(TypeSaveFichesComptages.SubmitFicheComptage))
			SubmitFicheComptage(u, id);
		return new JsonObject { ["FicheComptage"] = fc.DeepClone(), ["Messages"] = messages };
	}

	/// <summary>Submits a completed fiche comptage (right by plaque) and files its summary among the
	/// affaire's branchement documents (Branchement/Documents).</summary>
	public object SubmitFicheComptage(JsonObject u, int id)
	{
		var fc = store.Get("FichesComptage", id, "Fiche comptage");
		var a = Affaire(u, J.Int(fc, "FkIdAffaire"));
		if (!(u["CanSubmitFicheComptageByPlaque"] as JsonArray ?? []).Any(p => p.GetValue<int>() == J.Int(a, "FkIdPlaqueSolrenor")))
			throw new ApiError(403, "Vous n'êtes pas habilité à soumettre les fiches comptage de cette plaque");
		if (J.Int(fc, "TypeStatutEnum") >= (int)TypeStatutFicheComptage.Valide)
			throw new ApiError(409, "Cette fiche comptage est déjà soumise");
		if (J.Int(fc, "TypeStatutEnum") != (int)TypeStatutFicheComptage.Enregistre)
			return Validity(false, "La fiche comptage doit être complétée avant d'être soumise");
		fc["TypeStatutEnum"] = (int)TypeStatutFicheComptage.Valide;
		fc["Modified"] = DateTime.Now;
		var summary = Encoding.UTF8.GetBytes($"Fiche comptage {id} - {J.Str(a, "NumAffaire")} - {(TypeUtilisationEnum)J.Int(fc, "TypeUtilisation")}\nSoumise le {DateTime.Now:dd/MM/yyyy HH:mm} par {Name(u)}\n\n{fc.ToJsonString(new JsonSerializerOptions { WriteIndented = true })}");
		var doc = new JsonObject
		{
			["Id"] = NewOgedId(), ["AffaireId"] = J.Int(a, "Id"), ["NumAffaire"] = J.Str(a, "NumAffaire"), ["Name"] = $"fiche-comptage-{id}.txt", ["Title"] = $"Fiche de comptage {id}",
			["TypeCodeDoc"] = (int)TypeCodeDocumentOgedEnum.FichesComptageEtPhotosSoumises, ["TypeCodeDocId"] = (int)TypeCodeDocumentOgedEnum.FichesComptageEtPhotosSoumises,
			["Modele"] = "doss_tech_rac_net_doc", ["TypeDoc"] = "doss_tech_rac_net_doc", ["TypeDocLabel"] = "Fiche de comptage", ["Email"] = J.Str(u, "Mail"),
			["Date"] = DateTime.Now, ["DateC"] = DateTime.Now, ["Size"] = summary.Length,
		};
		store.Set("OgedDocuments").Add(doc);
		store.SaveBlob("OgedDocuments", J.Str(doc, "Id"), summary);
		return Validity(true, "Fiche comptage soumise");
	}

	/// <summary>NotificationApiModel: the counts of what waits for the user, for the kinds asked.</summary>
	public JsonObject Notifications(JsonObject u, JsonNode request)
	{
		var items = new JsonArray();
		void Add(string flag, NotificationType type, Func<int> count)
		{
			if (J.Bool(request, flag))
				items.Add(new JsonObject { ["Count"] = count(), ["Type"] = (int)type });
		}
		Add("IncludeControles", NotificationType.Controle, () => store.Set("Controles").Count(k => IsToDo(u, k)));
		Add("IncludeContacts", NotificationType.Contact, () => store.Set("Contacts").Count(k => k["Closed"] == null && k["Reponse"] == null && IsRecipient(u, k)));
		Add("IncludeMp", NotificationType.MarquagePiquetage, () => store.Set("MarquagesPiquetages").Count(m => J.Same(J.Str(m, "FkIdValideur"), J.Str(u, "Id")) && J.Int(m, "Status") == MpSoumis));
		Add("IncludePa", NotificationType.PointDArret, () => store.Set("PointsArret").Count(p => p["Reponse"] == null
			&& (J.Str(p, "DestinatairesA") ?? "").Split(';').Any(m => J.Same(m.Trim(), J.Str(u, "Mail")) || J.Same(m.Trim(), J.Str(u, "Id")))));
		return new JsonObject { ["Items"] = items };
	}

	public string NewOgedId() => "OG-" + Enumerable.Range(store.Set("OgedDocuments").Count + 1, 1000).First(n => !store.Set("OgedDocuments").Any(d => J.Str(d, "Id") == "OG-" + n));

	public IResult Serve(string set, string id, string name)
	{
		var path = store.BlobPath(set, id);
		return File.Exists(path) ? Results.File(path, "application/octet-stream", name) : throw new ApiError(404, "Fichier " + name + " absent du serveur");
	}
}
