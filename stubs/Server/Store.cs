// Part of the stand-in for the app's REST server (see Program.cs): what the server holds. The sets
// of the JSON data file are kept as JSON objects (property names = those of the contract types),
// what the app sends is stored as it arrives with new ids, and the files it uploads are kept in a
// folder so the downloads serve them back.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace belvaRix.StubServer;

/// <summary>An error answered as JSON with its status code (403, 404, 409...).</summary>
sealed class ApiError(int status, string message) : Exception(message)
{
	public int Status { get; } = status;
}

/// <summary>Tolerant reads of JSON values (numbers may come as strings, enums as names or ints).</summary>
static class J
{
	public static string Str(JsonNode o, string name) => o?[name] is not JsonValue v ? null
		: v.TryGetValue(out string s) ? s : v.TryGetValue(out DateTime d) ? d.ToString("o", CultureInfo.InvariantCulture) : v.ToJsonString();

	public static int Int(JsonNode o, string name, int def = 0) =>
		int.TryParse(Str(o, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : def;

	public static long Long(JsonNode o, string name) => long.TryParse(Str(o, name), out var l) ? l : 0;

	public static double? Dbl(JsonNode o, string name) =>
		double.TryParse(Str(o, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

	public static bool Bool(JsonNode o, string name) => o?[name] is JsonValue v && (v.TryGetValue(out bool b) ? b : Str(o, name) is "1" or "true" or "True");

	public static DateTime? Date(JsonNode o, string name) =>
		DateTime.TryParse(Str(o, name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d) ? d : null;

	public static IEnumerable<JsonObject> Objs(JsonNode o, string name) => (o?[name] as JsonArray)?.OfType<JsonObject>() ?? [];

	public static JsonObject Clone(JsonObject o) => (JsonObject)o.DeepClone();

	/// <summary>A reply array of copies, so held items never get a parent.</summary>
	public static JsonArray Arr(IEnumerable<JsonNode> items) => new(items.Select(i => i?.DeepClone()).ToArray());

	public static bool Same(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}

sealed class Store
{
	readonly Dictionary<string, List<JsonObject>> _sets = new(StringComparer.OrdinalIgnoreCase);
	public string FilesDir { get; }

	public Store(string dataFile, string filesDir)
	{
		// Files of an earlier run are not read: a document is found through what is held, and a new
		// upload overwrites a file left under the same id.
		FilesDir = filesDir;
		var text = File.ReadAllText(dataFile);
		// Relative dates keep the data current: "@today", "@today+3", "@today-10".
		text = System.Text.RegularExpressions.Regex.Replace(text, "\"@today([+-]\\d+)?\"",
			m => "\"" + DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString("s") + "\"");
		foreach (var (name, node) in (JsonObject)JsonNode.Parse(text))
			if (node is JsonArray arr)
				_sets[name] = arr.OfType<JsonObject>().Select(J.Clone).ToList();
		// Seeded documents: their "Content" becomes the stored file.
		foreach (var (set, key) in new[] { ("Files", "Id"), ("PiecesJointes", "Id"), ("OgedDocuments", "Id"), ("CoordinationFiles", "IdDocument") })
			foreach (var o in Set(set).Where(o => o["Content"] != null))
			{
				var bytes = System.Text.Encoding.UTF8.GetBytes(J.Str(o, "Content"));
				o.Remove("Content");
				SaveBlob(set, J.Str(o, key), bytes);
				o["Size"] = bytes.Length;
			}
	}

	public List<JsonObject> Set(string name) => _sets.TryGetValue(name, out var l) ? l : _sets[name] = new List<JsonObject>();

	public JsonObject Find(string set, int id) => Set(set).FirstOrDefault(o => J.Int(o, "Id") == id);

	public JsonObject Get(string set, int id, string what) => Find(set, id) ?? throw new ApiError(404, what + " " + id + " introuvable");

	public int NewId(string set) => Set(set).Select(o => J.Int(o, "Id")).DefaultIfEmpty(0).Max() + 1;

	/// <summary>Stores o under a new id (when it has none, or a local negative one) or in place of the stored one.</summary>
	public JsonObject Save(string set, JsonObject o)
	{
		var id = J.Int(o, "Id");
		var old = id > 0 ? Find(set, id) : null;
		if (old == null)
		{
			o["Id"] = NewId(set);
			o["Created"] ??= DateTime.Now;
		}
		else
		{
			o["Created"] ??= old["Created"]?.DeepClone();
			Set(set).Remove(old);
		}
		Set(set).Add(o);
		return o;
	}

	public string BlobPath(string set, string id) => Path.Combine(FilesDir, set, id);

	public void SaveBlob(string set, string id, byte[] bytes)
	{
		Directory.CreateDirectory(Path.Combine(FilesDir, set));
		File.WriteAllBytes(BlobPath(set, id), bytes);
	}

	/// <summary>A stored document (a "Files" or "PiecesJointes" entry) made from an uploaded file.</summary>
	public JsonObject AddFile(string set, string name, byte[] bytes, JsonObject props)
	{
		props["Id"] = NewId(set);
		props["Name"] = name;
		props["Size"] = bytes.Length;
		props["Created"] = DateTime.Now;
		Set(set).Add(props);
		SaveBlob(set, J.Str(props, "Id"), bytes);
		return props;
	}

	public void RemoveFile(string set, JsonObject o)
	{
		Set(set).Remove(o);
		var path = BlobPath(set, J.Str(o, "Id") ?? J.Str(o, "IdDocument"));
		if (File.Exists(path))
			File.Delete(path);
	}

	/// <summary>A multipart body as the app sends it: the JSON data first (a part without a name), then
	/// the files in parts named "files" whose filename is the key.</summary>
	public static async Task<(JsonObject Data, List<(string Key, byte[] Bytes)> Files)> ReadMultipart(HttpRequest request)
	{
		var type = MediaTypeHeaderValue.Parse(request.ContentType);
		var boundary = HeaderUtilities.RemoveQuotes(type.Boundary).Value ?? throw new ApiError(400, "multipart attendu");
		var reader = new MultipartReader(boundary, request.Body);
		JsonObject data = null;
		var files = new List<(string, byte[])>();
		for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
		{
			using var ms = new MemoryStream();
			await section.Body.CopyToAsync(ms);
			var cd = section.ContentDisposition == null ? null : ContentDispositionHeaderValue.Parse(section.ContentDisposition);
			var fileName = cd == null ? null : (cd.FileNameStar.HasValue ? cd.FileNameStar.Value : HeaderUtilities.RemoveQuotes(cd.FileName).Value);
			if (fileName == null && data == null)
				data = JsonNode.Parse(ms.ToArray()) as JsonObject;
			else if (fileName != null)
				files.Add((fileName, ms.ToArray()));
		}
		return (data ?? throw new ApiError(400, "données JSON absentes du multipart"), files);
	}
}
