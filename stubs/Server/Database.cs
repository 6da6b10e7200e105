// Stands in for the game's servers: one CouchDB-style database of JSON documents, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

/// <summary>
/// Documents by _id, each with a _rev "N-hex" that every write must name. Answers are
/// (status, body) pairs in CouchDB's shapes.
/// </summary>
public class Database
{
	readonly SortedDictionary<string, JsonObject> docs = new SortedDictionary<string, JsonObject>(StringComparer.Ordinal);

	public (int, JsonNode) Get(string id)
	{
		JsonObject doc;
		if (!docs.TryGetValue(id, out doc)) {
			return Error(404, "not_found", "missing");
		}
		return (200, doc.DeepClone());
	}

	/// <summary>
	/// Create (no _id: a new one; an _id not stored), update (the stored _rev), or delete
	/// ("_deleted": true with the stored _rev). An empty _rev counts as none.
	/// </summary>
	public (int, JsonNode) Write(JsonObject body, string id = null)
	{
		id = id ?? (string)body["_id"] ?? Guid.NewGuid().ToString("N");
		string rev = (string)body["_rev"];
		bool deleted = body["_deleted"] != null && body["_deleted"].GetValueKind() == System.Text.Json.JsonValueKind.True;
		JsonObject current;
		docs.TryGetValue(id, out current);
		string currentRev = current == null ? null : (string)current["_rev"];

		if (current == null && deleted) {
			return Error(404, "not_found", "missing");
		}
		if (!string.IsNullOrEmpty(rev) ? rev != currentRev : current != null) {
			return Error(409, "conflict", "Document update conflict.");
		}

		int generation = currentRev == null ? 1 : int.Parse(currentRev.Split('-')[0]) + 1;
		string newRev = generation + "-" + Guid.NewGuid().ToString("N");
		if (deleted) {
			docs.Remove(id);
		}
		else {
			JsonObject doc = (JsonObject)body.DeepClone();
			doc.Remove("_id");
			doc.Remove("_rev");
			JsonObject stored = new JsonObject { ["_id"] = id, ["_rev"] = newRev };
			foreach (KeyValuePair<string, JsonNode> field in doc.ToList()) {
				doc.Remove(field.Key);
				stored[field.Key] = field.Value;
			}
			docs[id] = stored;
		}
		return (201, new JsonObject { ["ok"] = true, ["id"] = id, ["rev"] = newRev });
	}

	public (int, JsonNode) AllDocs()
	{
		JsonArray rows = new JsonArray();
		foreach (JsonObject doc in docs.Values) {
			rows.Add(new JsonObject { ["id"] = (string)doc["_id"], ["key"] = (string)doc["_id"], ["value"] = new JsonObject { ["rev"] = (string)doc["_rev"] } });
		}
		return (200, new JsonObject { ["total_rows"] = docs.Count, ["offset"] = 0, ["rows"] = rows });
	}

	/// <summary>
	/// Mango: every selector field equal, then the named fields only, at most limit (25) docs.
	/// </summary>
	public (int, JsonNode) Find(JsonObject body)
	{
		JsonObject selector = body["selector"] as JsonObject;
		if (selector == null) {
			return Error(400, "bad_request", "selector must be a JSON object");
		}
		JsonArray fields = body["fields"] as JsonArray;
		int limit = body["limit"] != null ? (int)body["limit"] : 25;

		JsonArray found = new JsonArray();
		foreach (JsonObject doc in docs.Values) {
			if (found.Count >= limit) {
				break;
			}
			if (selector.All(s => JsonNode.DeepEquals(doc[s.Key], s.Value))) {
				JsonObject result = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> field in doc) {
					if (fields == null || fields.Any(f => (string)f == field.Key)) {
						result[field.Key] = field.Value == null ? null : field.Value.DeepClone();
					}
				}
				found.Add(result);
			}
		}
		return (200, new JsonObject { ["docs"] = found });
	}

	/// <summary>
	/// The StereoType design document's views. "idView": for each key, the avatar with that id
	/// and [stereotype, gender, sexuality]. "Stereotype-Gender-Sexuality": the avatars with those
	/// three fields, most recently accessed first.
	/// </summary>
	public (int, JsonNode) View(string name, JsonArray keys, int limit)
	{
		JsonArray rows = new JsonArray();
		string[] parts = name.Split('-');
		if (name == "idView") {
			IEnumerable<JsonObject> matches = keys == null
				? docs.Values
				: keys.Select(k => (string)k).Where(k => k != null && docs.ContainsKey(k)).Select(k => docs[k]);
			foreach (JsonObject doc in matches.Where(IsAvatar)) {
				rows.Add(new JsonObject {
					["id"] = (string)doc["_id"],
					["key"] = (string)doc["_id"],
					["value"] = new JsonArray((string)doc["stereotype"], (string)doc["gender"], (string)doc["sexuality"])
				});
			}
		}
		else if (parts.Length == 3) {
			IEnumerable<JsonObject> matches = docs.Values
				.Where(d => IsAvatar(d) && (string)d["stereotype"] == parts[0] && (string)d["gender"] == parts[1] && (string)d["sexuality"] == parts[2])
				.OrderByDescending(d => (string)d["last_accessed"] ?? string.Empty, StringComparer.Ordinal);
			foreach (JsonObject doc in matches) {
				rows.Add(new JsonObject { ["id"] = (string)doc["_id"], ["key"] = (string)doc["last_accessed"], ["value"] = null });
			}
		}
		else {
			return Error(404, "not_found", "missing_named_view");
		}
		int total = rows.Count;
		while (rows.Count > limit) {
			rows.RemoveAt(rows.Count - 1);
		}
		return (200, new JsonObject { ["total_rows"] = total, ["offset"] = 0, ["rows"] = rows });
	}

	static bool IsAvatar(JsonObject doc)
	{
		return doc["stereotype"] is JsonValue && doc["gender"] is JsonValue && doc["sexuality"] is JsonValue;
	}

	public static (int, JsonNode) Error(int status, string error, string reason)
	{
		return (status, new JsonObject { ["error"] = error, ["reason"] = reason });
	}
}
