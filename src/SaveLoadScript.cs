/*
 * Keeps the game's options and met achievements, and writes them and the party and player state to
 * two text files under the persistent data folder, one "owner.field=value" line per public field.
 * write_fields finds each holder's public fields by reflection and turns them into text through
 * encode; read_lines splits each line, picks the holder by its owner prefix, and sets the named
 * field through decode, warning about and skipping any line it cannot place. encode and decode
 * handle a fixed set of field types, and each nesting level has its own separators: tab for lists,
 * '|' and ':' for items, '/', ';' and ',' for dungeons. Saved players are matched to already
 * existing player_data entries by index, and after a game is loaded each player's stats are
 * recomputed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SpriteTile;
using anon;

public class SaveLoadScript : MonoBehaviour {
	public int difficulty = 3; //the difficulty option, 1 (easiest) to 15
	public bool autosave_eachmap; //save on every map change
	public string chosen_rest_option = "none"; //which rest goal starts selected: "none", "previous" or "sphp"
	public string daynightcycle = "on"; //"off": no darkness outdoors
	public bool force_memory_collection;
	public bool known_areas_shaded = true; //known land out of sight stays shown, and can be walked to
	public int map_performance_tracker; //-10..3, added to the map view's zoom
	public bool mapzoom_restricted;
	public bool show_dailyskillreset = true;
	/// <summary>
	/// Texts of the achievements already met; achievement() adds to this list, and it is saved with
	/// the settings rather than with a game, so a met achievement stays met whatever game is
	/// loaded.
	/// </summary>
	public List<string> achievements_met = new List<string>();

	/// <summary>
	/// Clamps an out-of-range setting for the caller without changing the field: 0 gives 1 and 20
	/// gives 15, each with a logged error.
	/// </summary>
	public int what_is_difficulty() {
		if (difficulty < 1 || difficulty > 15) {
			int used = Mathf.Max(1, Mathf.Min(15, difficulty));
			Debug.LogError("not a valid difficulty setting: " + difficulty + ". using " + used);
			return used;
		}
		return difficulty;
	}

	// ---- achievements: each is met once; the check returns its text the first time, else string.Empty
	string achievement(string name, bool met) {
		// A newly met achievement is recorded and the settings file is rewritten at once, without
		// a log line, so it stays met even if the game is never saved; a second call with the same
		// name returns string.Empty.
		if (!met || achievements_met.Contains(name)) return string.Empty;
		achievements_met.Add(name);
		save_overarching_data(false);
		return name;
	}

	public string check_after_chest_opened(int mapid, int x, int y) {
		// The party's answer for this chest position is the met flag; the caller gets the
		// achievement text or string.Empty.
		return achievement("TREASURE HUNTER: LOOT A CHEST", GetComponent<Gamedata>().party_data.have_I_looted_a_chest_here(mapid, x, y));
	}

	public string check_after_random_treasure_found(int mapid, int x, int y) {
		return achievement("LUCKY FIND: FIND A HIDDEN TREASURE", GetComponent<Gamedata>().party_data.have_I_looted_a_rdmfind_here(mapid, x, y));
	}

	// ---- the settings and achievements, kept apart from any saved game
	string settings_file() {
		return Path.Combine(Application.persistentDataPath, "settings.txt");
	}

	public void save_overarching_data(bool tell) {
		List<string> lines = new List<string>();
		// All public fields of this component go under the owner "settings", which read_lines maps
		// back onto this component.
		write_fields(lines, "settings", this);
		// WriteAllLines replaces the whole file each time.
		File.WriteAllLines(settings_file(), lines.ToArray());
		if (tell) Debug.Log("settings saved");
	}

	public void load_overarching_data() {
		// Without a settings file the field defaults stay as they are.
		if (File.Exists(settings_file())) read_lines(File.ReadAllLines(settings_file()));
	}

	// ---- the game: one line for each field of the party and of each player, name=value
	string game_file() {
		return Path.Combine(Application.persistentDataPath, "savegame.txt");
	}

	public void save_game() {
		Gamedata game = GetComponent<Gamedata>();
		List<string> lines = new List<string>();
		// "party", "player0", "player1" and so on are the owner prefixes that read_lines maps back
		// to the same objects.
		write_fields(lines, "party", game.party_data);
		for (int i = 0; i < game.player_data.Count; i++) {
			write_fields(lines, "player" + i, game.player_data[i]);
		}
		File.WriteAllLines(game_file(), lines.ToArray());
	}

	public bool load_game() {
		// Without a save file nothing changes and false is returned.
		if (!File.Exists(game_file())) return false;
		read_lines(File.ReadAllLines(game_file()));
		Gamedata game = GetComponent<Gamedata>();
		for (int i = 0; i < game.player_data.Count; i++) {
			// Stats are recomputed from the loaded data after read_lines, with a flag that is true
			// when quest 60's status is "fulfilled" or "rewarded".
			game.calculate_playerstats(i, game.party_data.what_is_queststatus(60).Equals("fulfilled") || game.party_data.what_is_queststatus(60).Equals("rewarded"));
			game.party_data.check_all_quickactions__for_updates(i);
		}
		return true;
	}

	void write_fields(List<string> lines, string owner, object holder) {
		// GetFields() with no arguments yields only public fields, so private state is neither
		// written nor read.
		foreach (FieldInfo f in holder.GetType().GetFields()) {
			string value = encode(f.GetValue(holder), f.FieldType);
			// Types that encode does not handle, and null strings, give null and are left out of
			// the file, so a load leaves those fields at their current values.
			if (value != null) lines.Add(owner + "." + f.Name + "=" + value);
		}
	}

	void read_lines(string[] lines) {
		Gamedata game = GetComponent<Gamedata>();
		for (int i = 0; i < lines.Length; i++) {
			// Example: "settings.difficulty=3" gives dot 8 and eq 19, owner "settings", field name
			// Substring(9, 10) = "difficulty" and value "3"; because the first '=' is used, a
			// value may itself contain '='.
			int dot = lines[i].IndexOf('.');
			int eq = lines[i].IndexOf('=');
			// A line with no dot, with no '=', or with its first '=' before the first dot cannot
			// be split into owner, field and value.
			if (dot < 0 || eq < dot) {
				Debug.LogWarning("unreadable saved line: " + lines[i]);
				continue;
			}
			string owner = lines[i].Substring(0, dot);
			object holder = null;
			int pl;
			if (owner.Equals("settings")) holder = this;
			else if (owner.Equals("party")) holder = game.party_data;
			else if (owner.StartsWith("player") && int.TryParse(owner.Substring(6), out pl) && pl < game.player_data.Count) holder = game.player_data[pl];
			FieldInfo f = null;
			if (holder != null) f = holder.GetType().GetField(lines[i].Substring(dot + 1, eq - dot - 1));
			object value = null;
			if (f != null) value = decode(lines[i].Substring(eq + 1), f.FieldType);
			// An unknown owner, an unknown field name and a value that decode rejects all end
			// here.
			if (value == null) {
				Debug.LogWarning("unreadable saved line: " + lines[i]);
				continue;
			}
			f.SetValue(holder, value);
		}
	}

	// Lists are tab-separated, an item's fields '|'-separated (name:value), numbers within one ','-separated.
	string encode(object value, System.Type t) {
		// bool.ToString gives "True" or "False", and decode compares against "True".
		if (t == typeof(int) || t == typeof(bool)) return value.ToString();
		if (t == typeof(string)) return (string)value;
		if (t == typeof(List<int>)) return string.Join(",", (List<int>)value);
		if (t == typeof(List<string>)) return string.Join("\t", (List<string>)value);
		if (t == typeof(Itemclass)) return give_string_version_of_item((Itemclass)value);
		List<string> parts = new List<string>();
		// Collections become tab-joined parts, and dictionary entries become key:value, so a
		// Dictionary<int, int> holding 3→7 and 5→0 gives "3:7", a tab, then "5:0".
		if (t == typeof(List<Itemclass>)) {
			foreach (Itemclass item in (List<Itemclass>)value) parts.Add(give_string_version_of_item(item));
		} else if (t == typeof(Dictionary<int, string>)) {
			foreach (KeyValuePair<int, string> kv in (Dictionary<int, string>)value) parts.Add(kv.Key + ":" + kv.Value);
		} else if (t == typeof(Dictionary<int, int>)) {
			foreach (KeyValuePair<int, int> kv in (Dictionary<int, int>)value) parts.Add(kv.Key + ":" + kv.Value);
		} else if (t == typeof(Dictionary<string, int>)) {
			foreach (KeyValuePair<string, int> kv in (Dictionary<string, int>)value) parts.Add(kv.Key + ":" + kv.Value);
		} else if (t == typeof(Dictionary<int, HashSet<Int2>>)) {
			foreach (KeyValuePair<int, HashSet<Int2>> kv in (Dictionary<int, HashSet<Int2>>)value) {
				List<int> coords = new List<int>();
				// Each set of positions flattens to x,y pairs: key 4 with (2,3) and (5,1) gives
				// "4:2,3,5,1", in the set's iteration order.
				foreach (Int2 pos in kv.Value) { coords.Add(pos.x); coords.Add(pos.y); }
				parts.Add(kv.Key + ":" + string.Join(",", coords));
			}
		} else if (t == typeof(Dictionary<int, created_rdm_mapClass>)) {
			// The dungeon text uses only '/', ';' and ',', so it survives the outer tab and ':'
			// splits whole.
			foreach (KeyValuePair<int, created_rdm_mapClass> kv in (Dictionary<int, created_rdm_mapClass>)value) parts.Add(kv.Key + ":" + encode_dungeon(kv.Value));
		} else {
			// null tells write_fields and give_string_version_of_item that the type is
			// unsupported.
			return null;
		}
		return string.Join("\t", parts);
	}

	object decode(string text, System.Type t) {
		int number;
		if (t == typeof(int)) { if (int.TryParse(text, out number)) return number; return null; }
		// Any text other than exactly "True" decodes to false, so a bool value is never rejected.
		if (t == typeof(bool)) return text.Equals("True");
		if (t == typeof(string)) return text;
		string[] parts = text.Split('\t');
		// Splitting "" yields one empty element, so empty text is mapped to no parts and an empty
		// collection comes back.
		if (text.Length == 0) parts = new string[0];
		// List<int> is comma-separated, matching encode, so it is read from the whole text.
		if (t == typeof(List<int>)) return numbers(text);
		if (t == typeof(List<string>)) return new List<string>(parts);
		if (t == typeof(Itemclass)) return item_from_string(text);
		if (t == typeof(List<Itemclass>)) {
			List<Itemclass> items = new List<Itemclass>();
			for (int i = 0; i < parts.Length; i++) items.Add(item_from_string(parts[i]));
			return items;
		}
		if (t == typeof(Dictionary<int, string>)) {
			Dictionary<int, string> d = new Dictionary<int, string>();
			for (int i = 0; i < parts.Length; i++) d[int.Parse(parts[i].Split(':')[0])] = parts[i].Split(':')[1];
			return d;
		}
		if (t == typeof(Dictionary<int, int>)) {
			Dictionary<int, int> d = new Dictionary<int, int>();
			for (int i = 0; i < parts.Length; i++) d[int.Parse(parts[i].Split(':')[0])] = int.Parse(parts[i].Split(':')[1]);
			return d;
		}
		if (t == typeof(Dictionary<string, int>)) {
			Dictionary<string, int> d = new Dictionary<string, int>();
			for (int i = 0; i < parts.Length; i++) d[parts[i].Split(':')[0]] = int.Parse(parts[i].Split(':')[1]);
			return d;
		}
		if (t == typeof(Dictionary<int, HashSet<Int2>>)) {
			Dictionary<int, HashSet<Int2>> d = new Dictionary<int, HashSet<Int2>>();
			for (int i = 0; i < parts.Length; i++) {
				List<int> coords = numbers(parts[i].Split(':')[1]);
				HashSet<Int2> known = new HashSet<Int2>();
				// Numbers are taken two at a time as x, y; an odd last number is ignored by the c
				// + 1 test.
				for (int c = 0; c + 1 < coords.Count; c += 2) known.Add(new Int2(coords[c], coords[c + 1]));
				d[int.Parse(parts[i].Split(':')[0])] = known;
			}
			return d;
		}
		if (t == typeof(Dictionary<int, created_rdm_mapClass>)) {
			Dictionary<int, created_rdm_mapClass> d = new Dictionary<int, created_rdm_mapClass>();
			for (int i = 0; i < parts.Length; i++) d[int.Parse(parts[i].Split(':')[0])] = decode_dungeon(parts[i].Split(':')[1]);
			return d;
		}
		// null marks the value as unreadable to read_lines and item_from_string.
		return null;
	}

	List<int> numbers(string text) {
		List<int> list = new List<int>();
		// Guards the empty case, where Split would yield one empty piece that int.Parse cannot
		// read.
		if (text.Length == 0) return list;
		string[] parts = text.Split(',');
		for (int i = 0; i < parts.Length; i++) list.Add(int.Parse(parts[i]));
		return list;
	}

	// start x, y, the party's start, the exit (x, y, target x, y, map) / the five layers, columns ';', cells ','
	static readonly string[] dungeon_layers = { "layer0_tiledata", "layer1_tiledata", "layer4_tiledata", "layer6_tiledata", "layer7_tiledata" };

	string encode_dungeon(created_rdm_mapClass dgn) {
		// Header order: start x, y (0-1), party start (2-3), exit position (4-5), exit target x,
		// y, map (6-8); decode_dungeon reads the numbers back by these indices.
		string text = string.Join(",", new List<int> { dgn.start_x, dgn.start_y, dgn.party_start.x, dgn.party_start.y, dgn.exit.posx, dgn.exit.posy, dgn.exit.targetx, dgn.exit.targety, dgn.exit.targetmap });
		for (int l = 0; l < dungeon_layers.Length; l++) {
			List<string> columns = new List<string>();
			// A layer is a list of columns: cells are joined with ',' and columns with ';', so
			// columns [1,2] and [3] become "/1,2;3".
			foreach (List<int> column in dgn.tiledata[dungeon_layers[l]]) columns.Add(string.Join(",", column));
			text += "/" + string.Join(";", columns);
		}
		return text;
	}

	created_rdm_mapClass decode_dungeon(string text) {
		string[] parts = text.Split('/');
		// parts[0] is the header, and parts[1] to parts[5] are the layers in dungeon_layers order.
		List<int> head = numbers(parts[0]);
		created_rdm_mapClass dgn = new created_rdm_mapClass();
		dgn.start_x = head[0];
		dgn.start_y = head[1];
		dgn.party_start = new Int2(head[2], head[3]);
		// The exit's true flag and its "LEAVE" text are not stored, so every decoded exit is given
		// them here.
		dgn.exit = new TeleportpointClass(head[4], head[5], true, "LEAVE", head[6], head[7], head[8]);
		for (int l = 0; l < dungeon_layers.Length; l++) {
			List<List<int>> columns = new List<List<int>>();
			string[] texts = parts[l + 1].Split(';');
			// numbers returns an empty list for an empty column, so empty columns come back as
			// empty lists.
			for (int c = 0; c < texts.Length; c++) columns.Add(numbers(texts[c]));
			dgn.tiledata[dungeon_layers[l]] = columns;
		}
		return dgn;
	}

	// name:value for each field of the item, '|' between them; "null" for an empty slot
	public string give_string_version_of_item(Itemclass item) {
		// Pairs with item_from_string, which turns "null" back into null.
		if (item == null) return "null";
		List<string> parts = new List<string>();
		foreach (FieldInfo f in typeof(Itemclass).GetFields()) {
			object value = f.GetValue(item);
			// List<string> fields are joined with ',' rather than encode's tab, so they add no tab
			// to the item string.
			if (f.FieldType == typeof(List<string>)) parts.Add(f.Name + ":" + string.Join(",", (List<string>)value));
			else parts.Add(f.Name + ":" + encode(value, f.FieldType));
		}
		return string.Join("|", parts);
	}

	public Itemclass item_from_string(string text) {
		// "null" marks an empty slot.
		if (text.Equals("null")) return null;
		Itemclass item = new Itemclass();
		string[] parts = text.Split('|');
		for (int i = 0; i < parts.Length; i++) {
			int colon = parts[i].IndexOf(':');
			FieldInfo f = null;
			// The colon must come after position 0, so a part with an empty name or with no ':' is
			// skipped with a warning; a field absent from the text keeps the value that new
			// Itemclass() gave it.
			if (colon > 0) f = typeof(Itemclass).GetField(parts[i].Substring(0, colon));
			if (f == null) {
				Debug.LogWarning("unreadable item part: " + parts[i]);
				continue;
			}
			string value = parts[i].Substring(colon + 1);
			// An empty value gives an empty list, not a list holding one empty name.
			if (f.FieldType == typeof(List<string>)) {
				List<string> names = new List<string>();
				if (value.Length > 0) names = new List<string>(value.Split(','));
				f.SetValue(item, names);
			} else if (decode(value, f.FieldType) != null) {
				f.SetValue(item, decode(value, f.FieldType));
			}
		}
		return item;
	}
}
