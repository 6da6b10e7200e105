// Stands in for the game's servers: the avatar, player-stats, message and save-file stores, the spreadsheet CSVs and the connectivity probe, over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// The game's requests keep their paths (the engine stand-in only changes scheme, host and
/// port), so one server answers them all:
///   GET  /                                         connectivity probe
///   /matchmaker, /playerstats, /messages, /savefiles   CouchDB-style databases
///   GET  /pub?key=..&amp;gid=.., /spreadsheet/pub?...   spreadsheet CSVs from Resources/TextFiles
/// Any Basic auth (or none) is accepted.
/// </summary>
public class GameServer
{
	/// <summary>Spreadsheet key => folder under Resources/TextFiles and "gid:sheet" pairs.</summary>
	static readonly Dictionary<string, string[]> sheets = new Dictionary<string, string[]> {
		["CHARACTER_INFO_SHEET_KEY"] = new[] { "Character_Info", "0:first_names,1:surnames,5:stereotypes,6:affinities,7:personality,2:horoscope,4:location,3:restaurants" },
		["INTERESTS_OCCUPATIONS_SHEET_KEY"] = new[] { "Interests_Occupations", "27:interests,28:occupations,17:bad_habits" },
		["CHARACTER_DATA_SHEET_KEY"] = new[] { "Character_Data", "0:faces,11:body,2:noses,15:colour_skin,14:hairstyles_male,42:hairstyles_female,40:accessories_hair_male,43:accessories_hair_female,16:colour_hair_male,37:colour_hair_female,3:eyebrows,5:facial_hair,1:eyes,17:colour_eyes,4:mouths,18:colour_lips,21:make_up,19:clothing_inner_male,6:clothing_outer_male,22:clothing_inner_female,24:clothing_outer_female,7:accessories_body_male,28:accessories_body_female,31:earrings_male,35:earrings_female,32:glasses_male,36:glasses_female,26:outfits_male,27:outfits_female,38:colour_clothes_male,46:colour_clothes_female,45:expressions" },
		["CONVERSATION_SHEET_KEY"] = new[] { "Conversation_Data", "0:introduction,24:gifts,3:occupation,4:interestA,29:personality,19:guilty_pleasure,20:bad_habit,11:hairstyle,17:clothes,15:face,10:horoscopes,23:abandon_date,30:akward_silence,22:end_of_date,38:hair_colour,35:punctuality,41:restaurant,42:weather" },
		["EVENT_SHEET_KEY"] = new[] { "Event_Data", "1:menuGame,28:spider,29:ex_partner,21:spotTheWaiter,26:splitTheBill,27:tipTheWaiter,31:childhood_memories,32:stifle_the_fart,33:ring_taxi,37:flirting_game,35:spot_the_difference,38:compliments_to_chef,40:dessert_trolley,39:remember_name,41:chocolate_box,42:find_in_picture" },
		["PERSONALITY_SHEET_KEY"] = new[] { "Personality_Questions", "3:active_relaxed,1:controlled_carefree,2:introvert_extrovert,4:oldschool_newschool,5:romantic_spicy,8:personality_responces" },
		["FOOD_SHEET_KEY"] = new[] { "Restaurant_Menu_Data", "0:british,2:french,4:spanish,3:italian,8:greek,7:german,10:swedish,5:indian,9:japanese,1:chinese,6:american,13:caribbean,11:restaurant_names,14:dessert_names,15:chocolate_names" },
		["SCORING_SHEET_KEY"] = new[] { "Scoring_Data", "10:progression_unlocks,15:stereotype_preferences,3:horoscopes_scoring,5:proposal_thresholds_scoring,6:proposal_outcomes_scoring,8:level_thresholds,9:letter_thresholds_scoring,13:letter_scoring,11:star_rating_appearance_scoring,16:date_event_scoring,17:prices,18:gift_information,19:boss_fights,21:type_progression,22:minigame_names,25:number_of_kids,26:achievements" },
		["KITTY_SPEECH_SHEET_KEY"] = new[] { "Kitty_Speech", "0:kitty_introduction,2:tutorial,4:tips,6:hud_messages,5:level_unlock,7:new_player,8:loading_lines" },
		["LETTERS_SHEET_KEY"] = new[] { "Letters", "0:positive,1:client_negative,2:candidate_negative,3:both_negative,5:letters_avatar,6:letters_facebook_change,8:letters_facebook_same,9:letters_facebook_weekly" },
		["DIALOGUE_OTHER_SHEET_KEY"] = new[] { "DialogueOther", "1:new_client_intro,2:between_dates,3:pre_date,4:proposal,5:post_date_comments,6:other_text,7:boss_intro" },
	};

	/// <summary>
	/// The four stores live only in this process's memory, so every document is gone when the
	/// server stops; a CouchDB server keeps its databases on disk. Only these four names exist,
	/// since no request here creates a database.
	/// </summary>
	readonly Dictionary<string, Database> databases = new Dictionary<string, Database> {
		["matchmaker"] = new Database(),
		["playerstats"] = new Database(),
		["messages"] = new Database(),
		["savefiles"] = new Database(),
	};

	readonly string textFiles;
	HttpListener listener;

	/// <summary>
	/// messageText seeds the "message" document of the messages database (none when empty).
	/// </summary>
	public GameServer(string resourcesRoot, string messageText)
	{
		textFiles = Path.Combine(resourcesRoot ?? ".", "Resources", "TextFiles");
		if (!string.IsNullOrEmpty(messageText)) {
			databases["messages"].Write(new JsonObject { ["_id"] = "message", ["text"] = messageText });
		}
	}

	public static void Main(string[] args)
	{
		string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERVER_PORT");
		int port = string.IsNullOrEmpty(portText) ? 5984 : int.Parse(portText);
		string message = Environment.GetEnvironmentVariable("SERVER_MESSAGE_TEXT") ?? "Welcome to the agency! Check your mail for news from us.";
		GameServer server = new GameServer(FindResourcesRoot(), message);
		server.Start(port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (text files: " + server.textFiles + ")");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}

	/// <summary>
	/// The first folder holding Resources/TextFiles, walking up from the working directory and
	/// from this program's folder; else the working directory.
	/// </summary>
	public static string FindResourcesRoot()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
				if (Directory.Exists(Path.Combine(dir.FullName, "Resources", "TextFiles"))) {
					return dir.FullName;
				}
			}
		}
		return Directory.GetCurrentDirectory();
	}

	public void Start(int port)
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		System.Threading.Tasks.Task.Run(() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				}
				catch (Exception) {
					break;
				}
				Serve(context);
			}
		});
	}

	public void Stop()
	{
		listener.Close();
	}

	/// <summary>
	/// One request at a time, so the stores need no locking.
	/// </summary>
	void Serve(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string raw = request.RawUrl ?? "/";
		int q = raw.IndexOf('?');
		string[] path = (q >= 0 ? raw.Substring(0, q) : raw).Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
		Dictionary<string, string> query = new Dictionary<string, string>();
		if (q >= 0) {
			foreach (string pair in raw.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				query[Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair)] = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1)) : string.Empty;
			}
		}
		string body;
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
			body = reader.ReadToEnd();
		}

		int status;
		string contentType = "application/json";
		string answer;
		try {
			if (path.Length >= 1 && path[path.Length - 1] == "pub" && request.HttpMethod == "GET") {
				(status, answer) = Sheet(query);
				contentType = status == 200 ? "text/csv; charset=utf-8" : "text/plain";
			}
			else {
				JsonNode json;
				(status, json) = Route(request.HttpMethod, path, query, body);
				answer = json.ToJsonString();
			}
		}
		catch (Exception e) {
			// Bodies and queries that are not what CouchDB takes (bad JSON, wrong types).
			status = 400;
			answer = Database.Error(400, "bad_request", e.Message).Item2.ToJsonString();
		}

		Console.WriteLine(request.HttpMethod + " " + raw + " -> " + status);
		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		context.Response.StatusCode = status;
		context.Response.ContentType = contentType;
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	(int, JsonNode) Route(string method, string[] path, Dictionary<string, string> query, string body)
	{
		// The welcome body holds only the "couchdb" field; a CouchDB server's root answer also
		// carries fields such as its version.
		if (path.Length == 0) {
			// The connectivity probe (and CouchDB's welcome).
			return (200, new JsonObject { ["couchdb"] = "Welcome" });
		}
		Database db;
		if (!databases.TryGetValue(path[0], out db)) {
			return Database.Error(404, "not_found", "Database does not exist.");
		}
		if (path.Length == 1 && method == "POST") {
			return db.Write(ParseObject(body));
		}
		if (path.Length == 2 && path[1] == "_all_docs" && method == "GET") {
			return db.AllDocs();
		}
		if (path.Length == 2 && path[1] == "_find" && method == "POST") {
			return db.Find(ParseObject(body));
		}
		// Only the StereoType design document's views answer, and their code is fixed in
		// Database.View; design documents can't be stored here, because a three-part path like
		// /db/_design/name falls through to the 404, while CouchDB accepts a PUT to it.
		if (path.Length == 5 && path[1] == "_design" && path[2] == "StereoType" && path[3] == "_view" && (method == "GET" || method == "POST")) {
			JsonArray keys = method == "POST" ? ParseObject(body)["keys"] as JsonArray
				: query.ContainsKey("keys") ? JsonNode.Parse(query["keys"]) as JsonArray : null;
			// Apart from keys and limit, view query options such as include_docs, skip or
			// descending are ignored here, while CouchDB honours them.
			int limit = query.ContainsKey("limit") ? int.Parse(query["limit"]) : int.MaxValue;
			return db.View(path[4], keys, limit);
		}
		// Ids starting with "_" never reach Get or Write, so paths CouchDB serves, such as
		// _changes or _bulk_docs, answer 404 here.
		if (path.Length == 2 && !path[1].StartsWith("_")) {
			switch (method) {
			case "GET":
				return db.Get(path[1]);
			case "PUT":
				return db.Write(ParseObject(body), path[1]);
			case "DELETE":
				string rev;
				query.TryGetValue("rev", out rev);
				return db.Write(new JsonObject { ["_rev"] = rev, ["_deleted"] = true }, path[1]);
			}
		}
		return Database.Error(404, "not_found", "missing");
	}

	static JsonObject ParseObject(string body)
	{
		JsonObject obj = JsonNode.Parse(body) as JsonObject;
		if (obj == null) {
			throw new FormatException("Document must be a JSON object");
		}
		return obj;
	}

	/// <summary>
	/// The sheet's text file as CSV: LF line ends, without the final line end (as the publisher
	/// sends it, so the downloader writes back the same file).
	/// </summary>
	(int, string) Sheet(Dictionary<string, string> query)
	{
		string key, gid;
		string[] sheet;
		if (!query.TryGetValue("key", out key) || !query.TryGetValue("gid", out gid) || !sheets.TryGetValue(key, out sheet)) {
			return (404, "No such spreadsheet");
		}
		string name = sheet[1].Split(',').Where(p => p.Split(':')[0] == gid).Select(p => p.Split(':')[1]).FirstOrDefault();
		string file = name == null ? null : Path.Combine(textFiles, sheet[0], name + ".txt");
		if (file == null || !File.Exists(file)) {
			return (404, "No such sheet");
		}
		string text = File.ReadAllText(file).Replace("\r\n", "\n");
		return (200, text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text);
	}
}
