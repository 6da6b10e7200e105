using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. It registers the scenes, builds scene 0 (the Top prefab and
/// the title screen) or the scene root named by the first argument, runs the player loop and reads typed
/// commands for the engine's input and screen: click Type.Method [n] [args], open path, type path text, drag path x1 y1 x2 y2 [steps], inspect Type.member, key K, wait S,
/// screen, quit.
/// </summary>
public static class Program
{
	static readonly Assembly game = typeof(Top).Assembly;

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (line == "quit")
				break;
			try
			{
				Console.WriteLine(Command(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
			}
		}
		return 0;
	}

	/// <summary>The build list of Top.Flow, then scene 0, or another scene root as the editor's Play does.</summary>
	public static void Start(string sceneRoot)
	{
		Engine.RegisterScene(0, "TitleScreen", typeof(Top), typeof(TitleScreen));
		Engine.RegisterScene(1, "FlowMainMenu", typeof(FlowMainMenu));
		Engine.RegisterScene(2, "FlowDatingAgency", typeof(FlowDatingAgency));
		Engine.RegisterScene(3, "FlowDate", typeof(FlowDate));
		Engine.RegisterScene(4, "GameCompleteScreen", typeof(GameCompleteScreen));
		Engine.RegisterScene(-1, "Empty", typeof(Empty));
		// What the scenes hold that the code counts on (README: what the scenes held).
		Engine.SetSceneField(typeof(MapSubscreen), "buildings", 10, each: (building, i) => ((MapBuilding)building).stereotypeIndex = i);
		Engine.SetSceneField(typeof(CreateScreenChoice), "characterBody", 3);
		Engine.SetSceneField(typeof(CreateScreenChoice), "characterButton", 3);
		Engine.SetSceneField(typeof(CreateScreenStereotype), "stereotypeButtons", 10);
		Engine.SetSceneField(typeof(FruitMachine), "wheel", 3);
		// A wheel's cells sit in its reel (parentObject), the reel the machine spins, under the wheel's window (panel).
		Engine.SetSceneField(typeof(FruitMachine), "wheelClass", 3, inside: "wheel", each: (w, i) => { FruitMachineWheel wheel = (FruitMachineWheel)w; wheel.parentObject = wheel.transform.parent; wheel.panel.transform.parent = wheel.parentObject.parent; });
		Engine.SetSceneField(typeof(FruitMachine), "wheelStartVelocity", 0, value: 24f);
		Engine.SetSceneField(typeof(WheelOfFortune), "segment", 12);
		foreach (string field in new[] { "choiceButton", "buttonLabel", "backgroundSprite", "truthSprite", "answerSprite", "truthLabel" })
			Engine.SetSceneField(typeof(ChoiceBubble), field, 5);
		foreach (string field in new[] { "tabs", "buttonSprites", "buttonIcons", "tabButtons" })
			Engine.SetSceneField(typeof(BioTabs), field, 4);
		foreach (string field in new[] { "buttonText", "questionCostLabel", "foodSprite", "plateSprite", "questionButtonBackground", "questionButtonIcon", "questionButtonCoin" })
			Engine.SetSceneField(typeof(Menu), field, 5);
		foreach (string field in new[] { "dessertButton", "dessertLabel", "dessertIcon", "dessertTick", "dessertBackground" })
			Engine.SetSceneField(typeof(DessertChoice), field, 6);
		foreach (string field in new[] { "choiceButton", "buttonLabel", "backgroundSprite", "iconSprite" })
			Engine.SetSceneField(typeof(FinalChoiceBubble), field, 3);
		Engine.SetSceneField(typeof(SimonSays), "button", 9);
		Engine.SetSceneField(typeof(LineUp), "waiterButtons", 3);
		foreach (string field in new[] { "buttonLabel", "crossSprite", "buttonBackground" })
			Engine.SetSceneField(typeof(LineUp), field, 3, field, inside: "waiterButtons");
		Engine.SetSceneField(typeof(LineUp), "lineupCharacter", 3, own: true, shown: true);
		Engine.SetSceneField(typeof(MakeWaiter), "characterBody", 0, own: true);
		Engine.SetSceneField(typeof(MakeWaiter), "charAnim", 0, of: "characterBody");
		Engine.SetSceneField(typeof(CharacterBody), "charAnim", 0, own: true);
		Engine.SetSceneField(typeof(Phone), "phoneButtons", 10, "{0}", 0);
		Engine.SetSceneField(typeof(Phone), "waiter", 0, own: true);
		Engine.SetSceneField(typeof(Phone), "waiterBubble", 0, own: true);
		Engine.SetSceneField(typeof(TipTheWaiterUI), "buttons", 4);
		Engine.SetSceneField(typeof(SplitTheBillGame), "pegConfigurations", 3);
		Engine.SetSceneField(typeof(UIInput), "label", 0); // an input field's own label, that shows what is typed
		// The online statistics panel's rows: hair colours 1-9, eye colours 1-6, four star ratings, ten stereotypes and personalities.
		foreach (var rows in new[] { ("hairColour", 9), ("eyeColour", 6), ("starRating", 4), ("stereotype", 10), ("personality", 10) })
			Engine.SetSceneField(typeof(AvatarDataTop), "dataCategory", rows.Item2, on: rows.Item1);
		Engine.SetSceneField(typeof(SplitTheBillGame), "heads", 2, own: true);
		Engine.SetSceneField(typeof(SplitTheBillGame), "rightScale", 0, own: true);
		Engine.SetSceneField(typeof(ChocolateBoxGame), "uiSpeechBubble", 0, own: true);
		Engine.SetSceneField(typeof(MailSubscreen), "mailButtons", 6);
		foreach (string field in new[] { "tabSprites", "tabButtons" })
			Engine.SetSceneField(typeof(MailSubscreen), field, 3);
		Engine.SetSceneField(typeof(OnlineHighScoresScreen), "highscoreButtonPrefab", 0, under: "highscoreTableParent");
		// Parts the scenes hold shown that no code shows (the candidate's bio, the tips' kitty and bubble); bodies and badges of their own.
		foreach (var shown in new[] { (typeof(HotSeatScreen), "candidateBio"), (typeof(SalonScreen), "candidateBio"), (typeof(MatchTesting), "bioLeft"),
			(typeof(MatchTesting), "bioRight"), (typeof(WaiterTesting), "waiter"), (typeof(PauseMenu), "kitty") })
			Engine.SetSceneField(shown.Item1, shown.Item2, 0, shown: true);
		Engine.SetSceneField(typeof(SmallKitty), "bubble", 0, shown: true, on: "kitty");
		Engine.SetSceneField(typeof(TitleScreen), "body", 0, own: true);
		foreach (string field in new[] { "yourNameBadge", "otherNameBadge" })
			Engine.SetSceneField(typeof(OnlineHighScoresScreen), field, 0, own: true);
		Engine.SetSceneField(typeof(NameBadge), "characterSprites", 0, own: true);
		// The friend comparison's parts, inside the objects of the online screen that hold them in the scene: its two views in the
		// comparison; each player's personality icons and bio in the personality view, shown there; the number rows (yours and
		// theirs) in the stats view.
		foreach (string view in new[] { "comparisonPersonalityParent", "comparisonStatsParent" })
			Engine.SetSceneField(typeof(OnlineHighScoresScreen), view, 0, under: "friendComparisonParent");
		foreach (string field in new[] { "yourPersonalityIcons", "otherPersonalityIcons", "yourBio", "otherBio" })
			Engine.SetSceneField(typeof(OnlineHighScoresScreen), field, 0, own: true, under: "comparisonPersonalityParent", shown: true);
		foreach (string field in new[] { "comparisonMatchesThisWeekLabels", "comparisonMatchesBestLabels", "comparisonReputationThisWeekLabels", "comparisonReputationBestLabels" })
			Engine.SetSceneField(typeof(OnlineHighScoresScreen), field, 2, field + "{0}", under: "comparisonStatsParent");
		// The letter-score overlay's row templates, in holders inside the panel that its ToggleStats shows and ClearStats empties.
		foreach (string field in new[] { "categoryNameLabel", "clientNameLabel", "candidateNameLabel" })
			Engine.SetSceneField(typeof(DebugLetterScoring), field, 0, under: "informationObject");
		// The mid-date games: a card's two corners, the three rounds of rock-paper-scissors, the six desserts
		// and answer buttons (one for each kind of part, in the enum's order), the four signal bars.
		foreach (string field in new[] { "cardLetter", "suitSymbol" })
			Engine.SetSceneField(typeof(PlayingCard), field, 2);
		Engine.SetSceneField(typeof(RockPaperScissors), "scoreSprite", 3);
		Engine.SetSceneField(typeof(RockPaperScissors), "tickerAudio", 3);
		Engine.SetSceneField(typeof(Trolley), "dessertSprite", 6);
		Engine.SetSceneField(typeof(SpotTheDifferenceGame), "buttons", 6, each: (button, i) => ((SpotTheDifferenceButton)button).appearance = (SpotTheDifferenceGame.AppearanceType)i);
		Engine.SetSceneField(typeof(FindInPictureGame), "signalBarTopSprite", 4);
		// A bio's three hobby backings; the envelope layouts for 1 to 12 venues, named by their count, in rows of up to 4.
		Engine.SetSceneField(typeof(Bio), "interestBackings", 3);
		Engine.SetSceneField(typeof(EnvelopeScreen), "envelopeConfigurations", 12, each: (p, i) => { EnvelopePositioner rows = (EnvelopePositioner)p; rows.row1Amount = Math.Min(i + 1, 4); rows.row3Amount = Math.Max(i - 7, 0); rows.row2Amount = i + 1 - rows.row1Amount - rows.row3Amount; });
		// The kitty's bubble sprites, by whose name the glitzy frame finds the bubble it frames (the title's and the bubble-below
		// message's beside their labels).
		foreach (Type bubble in new[] { typeof(SpeechBubble), typeof(KittyMessageTitle), typeof(KittyMessageMultiline) })
			Engine.SetSceneField(bubble, "bubbleSprite", 0, each: (sprite, i) => ((UISprite)sprite).spriteName = "speechbubble");
		foreach (Type message in new[] { typeof(KittyMessageTitle), typeof(KittyMessageBubbleBelow) })
			Engine.SetSceneField(message, "label", 0, each: (label, i) =>
			{
				GameObject sprite = new GameObject("bubbleSprite", typeof(UISprite));
				sprite.transform.parent = ((UILabel)label).transform.parent;
				sprite.GetComponent<UISprite>().spriteName = "speechbubble";
			});
		// What the scenes held hidden: the mailbox's new-mail icon; the spider game, with the spider in it; the memory cloud
		// template, in a hidden holder of its own (its copies show).
		Engine.SetSceneField(typeof(MainMenu1), "mailboxNewIconGO", 0, each: (icon, i) => ((GameObject)icon).SetActive(false));
		Engine.SetSceneField(typeof(SpiderGame), "spiderGameParentObject", 0, each: (game, i) =>
		{
			((GameObject)game).transform.parent.GetComponent<SpiderGame>().spider.transform.parent = ((GameObject)game).transform;
			((GameObject)game).SetActive(false);
		});
		Engine.SetSceneField(typeof(ChildhoodMemories), "memoryCloudPrefab", 0, each: (cloud, i) =>
		{
			GameObject holder = new GameObject("memoryCloudPrefabHolder");
			holder.transform.parent = ((Component)cloud).transform.parent;
			((Component)cloud).transform.parent = holder.transform;
			holder.SetActive(false);
		});
		if (string.IsNullOrEmpty(sceneRoot))
		{
			Engine.LoadScene(0);
		}
		else
		{
			Type root = game.GetType(sceneRoot);
			if (root == null)
				throw new ArgumentException("no scene root named " + sceneRoot);
			int level = Array.IndexOf(new[] { typeof(TitleScreen), typeof(FlowMainMenu), typeof(FlowDatingAgency), typeof(FlowDate), typeof(GameCompleteScreen) }, root);
			if (level > 0)
			{
				// A level of Top.Flow, as its Initialize object does in the editor: the Top prefab (scene 0's)
				// with the data loaded, its topStage set to the level, which it then loads.
				Engine.LoadScene(0);
				Engine.Step();
				Top.Instance.topStage = level;
				Top.Instance.loadingScreen.Show(true);
				Top.Instance.loadingScreen.LoadScreen(level);
				return;
			}
			// A debug scene or tool, as Play in the editor with the Top prefab running: the Top prefab (scene 0's,
			// kept across loads) loads the data and the player, then that scene replaces the title screen.
			Engine.LoadScene(0);
			Engine.Step();
			// With the scene's other roots that its code looks for (MatchTesting's letter-score overlay).
			Engine.RegisterScene(-2, sceneRoot, root == typeof(MatchTesting) ? new[] { root, typeof(DebugLetterScoring) } : new[] { root });
			Engine.LoadScene(sceneRoot);
		}
		Engine.Step();
	}

	public static string Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
		case "wait":
			Engine.Run(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
			return "time " + Time.time.ToString("0.00");
		case "screen":
			return Screen();
		case "click":
			return Click(words.Skip(1).ToArray());
		case "key":
			// A key pressed for one frame and let go in the next, for the debug scenes that read keys.
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
			Engine.SetKey(key, true);
			Engine.Step();
			Engine.SetKey(key, false);
			Engine.Step();
			return "key " + key;
		case "open":
			// What a button wired in the editor to activate an object does (the pause menu's debug button shows its panel).
			GameObject shown = Engine.FindObjectsOfType(typeof(GameObject)).OfType<GameObject>().FirstOrDefault(g => At(g.transform, words[1]));
			if (shown == null)
				return "no object " + words[1];
			NGUITools.SetActive(shown, true);
			Engine.Step();
			return "opened " + Path(shown.transform);
		case "type":
			// What typing into an input field, or choosing from a popup list, does: its value becomes the text.
			Component input = Engine.FindObjectsOfType(typeof(UIPopupList)).Concat(Engine.FindObjectsOfType(typeof(UIInput))).OfType<Component>()
				.FirstOrDefault(c => c.gameObject.activeInHierarchy && At(c.transform, words[1]));
			string text = string.Join(" ", words.Skip(2));
			if (input is UIPopupList list)
				list.value = text;
			else if (input is UIInput field)
				field.value = text;
			else
				return "no input " + words[1];
			Engine.Step();
			return "typed " + text;
		case "inspect":
			return Inspect(words[1]);
		case "drag":
			return Drag(words.Skip(1).ToArray());
		default:
			return "commands: click Type.Method [n] [args], open path, type path text, drag path x1 y1 x2 y2 [steps], inspect Type.member, key K, wait S, screen, quit";
		}
	}

	/// <summary>What an inspector-wired NGUI button does: calls that handler (public, or a private OnClick) on the n-th active object of the type.</summary>
	public static string Click(params string[] words)
	{
		int dot = words[0].LastIndexOf('.');
		Type type = FindType(words[0].Substring(0, dot));
		if (type == null)
			return "no type " + words[0].Substring(0, dot);
		string methodName = words[0].Substring(dot + 1);
		List<Component> targets = Engine.FindObjectsOfType(type).OfType<Component>().Where(c => c.gameObject.activeInHierarchy).ToList();
		int which = 0;
		int next = 1;
		if (words.Length > 1 && targets.Count > 1 && int.TryParse(words[1], out which))
			next = 2;
		if (targets.Count <= which)
			return "no active " + type.Name;
		Component target = targets[which];
		string[] rest = words.Skip(next).ToArray();
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == rest.Length);
		if (method == null)
			return "no handler " + type.Name + "." + methodName + " taking " + rest.Length + " arguments";
		object[] values = method.GetParameters().Select((p, i) => Argument(rest[i], p.ParameterType)).ToArray();
		// A touch, and the button it sends, reach no object whose collider is off; a physics message's collider is no touch.
		IEnumerable<GameObject> touched = values.OfType<GameObject>().Concat(values.OfType<Component>().Where(c => !(c is Collider2D)).Select(c => c.gameObject));
		foreach (GameObject missed in (methodName == "OnClick" || methodName == "OnPress" ? touched.Append(target.gameObject) : touched).Where(g => !Touchable(g)))
			return "missed " + Path(missed.transform) + ": its collider is off";
		object result = method.Invoke(target, values);
		if (result is IEnumerator routine && target is MonoBehaviour behaviour)
			behaviour.StartCoroutine(routine);
		Engine.Step();
		return "clicked " + Path(target.transform) + " " + type.Name + "." + methodName;
	}

	/// <summary>A finger as NGUI's UICamera delivers it to the object under it: pressed at the first screen position, moved to the
	/// second in steps (a frame each), lifted; UICamera.current is the UI camera, the touch is over the object.</summary>
	static string Drag(string[] words)
	{
		GameObject touched = (GameObject)Argument(words[0], typeof(GameObject));
		if (!Touchable(touched))
			return "missed " + Path(touched.transform) + ": its collider is off";
		float[] xy = words.Skip(1).Take(4).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		int steps = words.Length > 5 ? int.Parse(words[5]) : 10;
		UICamera.current = (UICamera)UnityEngine.Object.FindObjectOfType(typeof(UICamera)) ?? new GameObject("UI camera").AddComponent<UICamera>();
		UICamera.currentTouch = new UICamera.MouseOrTouch { current = touched };
		UICamera.lastTouchPosition = new Vector2(xy[0], xy[1]);
		touched.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		for (int i = 1; i <= steps; i++)
		{
			Vector2 last = UICamera.lastTouchPosition;
			UICamera.lastTouchPosition = Vector2.Lerp(new Vector2(xy[0], xy[1]), new Vector2(xy[2], xy[3]), (float)i / steps);
			touched.SendMessage("OnDrag", UICamera.lastTouchPosition - last, SendMessageOptions.DontRequireReceiver);
			Engine.Step();
		}
		touched.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		UICamera.current = null;
		UICamera.currentTouch = null;
		Engine.Step();
		return "dragged " + Path(touched.transform);
	}

	/// <summary>Whether NGUI's ray can reach the object: it has no collider the code switched off.</summary>
	static bool Touchable(GameObject touched)
	{
		return touched.GetComponents<Collider>().All(c => c.enabled);
	}

	/// <summary>A typed argument: a number, bool or text, or the object path (or its end) of an active object that a button would send
	/// (or that hits, for a collision message).</summary>
	static object Argument(string word, Type type)
	{
		if (type == typeof(Collision2D))
			return new Collision2D { collider = (Collider2D)Argument(word, typeof(Collider2D)) };
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject found = Engine.FindObjectsOfType(typeof(GameObject)).OfType<GameObject>()
				.FirstOrDefault(g => g.activeInHierarchy && At(g.transform, word));
			if (found == null)
				throw new ArgumentException("no active object " + word);
			return type == typeof(GameObject) ? found : found.GetComponent(type);
		}
		return Convert.ChangeType(word, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>What the editor's inspector shows: a field or property of each active object of the type (a lit cell, a wheel's segment, whether a panel shows).</summary>
	static string Inspect(string word)
	{
		int dot = word.LastIndexOf('.');
		Type type = FindType(word.Substring(0, dot));
		if (type == null)
			return "no type " + word.Substring(0, dot);
		MemberInfo member = type.GetMember(word.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault();
		var lines = new List<string>();
		foreach (Component c in Engine.FindObjectsOfType(type).OfType<Component>().Where(c => c.gameObject.activeInHierarchy))
		{
			object value = member is FieldInfo f ? f.GetValue(c) : member is PropertyInfo p ? p.GetValue(c) : null;
			lines.Add(Path(c.transform) + ": " + (value is Component v ? Path(v.transform) : value is GameObject g ? Path(g.transform) + (g.activeInHierarchy ? " (shown)" : " (hidden)") : value is System.Collections.IList list ? string.Join(", ", list.Cast<object>()) : value));
		}
		return string.Join("\n", lines);
	}

	/// <summary>The renderer's stand-in: active labels with their text, and active buttons.</summary>
	public static string Screen()
	{
		var lines = new List<string>();
		foreach (UILabel label in Engine.FindObjectsOfType(typeof(UILabel)).OfType<UILabel>())
			if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text))
				lines.Add("label " + Path(label.transform) + ": " + label.text.Replace("\n", " / "));
		foreach (UIButton button in Engine.FindObjectsOfType(typeof(UIButton)).OfType<UIButton>())
			if (button.gameObject.activeInHierarchy)
				lines.Add("button " + Path(button.transform));
		lines.Sort(StringComparer.Ordinal);
		return string.Join("\n", lines);
	}

	/// <summary>A game type, or an engine or NGUI one.</summary>
	static Type FindType(string name)
	{
		return game.GetType(name) ?? typeof(Engine).Assembly.GetType(name);
	}

	/// <summary>Whether the object is at that path, or at a path ending so.</summary>
	static bool At(Transform t, string path)
	{
		return Path(t) == path || Path(t).EndsWith("/" + path);
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
