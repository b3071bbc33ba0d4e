// The host's scene: builds the objects the Unity scene holds, fills their Inspector fields, calls
// Awake and Start, and plays the engine's part for each command (a click, a tap, frames passing).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using SpriteTile;

/// <summary>
/// Builds the game's root objects from layout, adds each listed component to its root by
/// reflection, then fills their public fields with generated UI objects, sprites and audio clips.
/// It records a parent for every object, then calls Awake on all components and after that Start on
/// all components. This order matters: field filling creates the UI objects that place_in_panels
/// sorts into panels, and both finish before any Awake runs. The objects, components and parent_of
/// collections are shared by building, the frame loop in wait and the printout in show. run then
/// turns each input line into a click, a tap, frames passing, a printout or a random seed.
/// </summary>
public class Scene
{
    /// <summary>
    /// call uses these flags to find private Awake, Start, Update and other handlers; click uses
    /// only public methods.
    /// </summary>
    const BindingFlags any_instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The root objects and the components each carries, in the order Unity would start them.
    static readonly string[][] layout = {
        new[] { "DM", "ImageReferencer", "WikiManager", "MonsterReferencer", "DgnBuilder", "SaveLoadScript", "ItemReferencer",
            "ItemCreator", "InsigniaCreator", "SkillReferencer", "SpellReferencer", "WeaponactionsReferencer", "NameReferencer", "Gamedata",
            "MapData", "TileParameters", "NPCReferencer", "QuestReferencer" },
        new[] { "SceneMgr", "SceneManagement", "AudioSource", "PopupManager", "MusicMgr", "CreditsHandler", "HelpHandler", "InventoryScreenHandler" },
        new[] { "World", "WorldInput", "LineOfSight", "WorldFunctions" },
        new[] { "Fight", "FightSceneManagement", "FightCalculator", "FightspellCalculator", "QuickactionScript", "TurnCode", "ArenaManager", "FightVisualiser" },
    };

    // How many objects the scene gives a List<GameObject> field: the highest index the code uses.
    static readonly Dictionary<string, int> list_sizes = new Dictionary<string, int> {
        { "HelpHandler.HelpPages", 75 },
        { "ImageReferencer.item_pics", 20 }, { "ImageReferencer.spell_pics", 67 }, { "ImageReferencer.skill_pics", 69 },
        { "ImageReferencer.spellbook_pics", 9 }, { "ImageReferencer.playerclass_pics", 88 },
        { "InventoryScreenHandler.playerpics", 6 }, { "InventoryScreenHandler.playeroverlaypics", 6 },
        { "InventoryScreenHandler.invstash_slot_pics", 16 }, { "InventoryScreenHandler.invstash_frame_pics", 16 },
        { "InventoryScreenHandler.SpellBooks", 9 }, { "InventoryScreenHandler.equipmentslot_pics", 12 },
        { "InventoryScreenHandler.equipmentslot_blankpics", 12 }, { "InventoryScreenHandler.shopslot_pics", 8 },
        { "InventoryScreenHandler.lootslot_pics", 12 }, { "InventoryScreenHandler.SpellSkillslot_image", 8 },
        { "InventoryScreenHandler.SpellSkillslot_text", 8 }, { "InventoryScreenHandler.WeaponActionPanels", 8 },
        { "InventoryScreenHandler.WeaponActionTickedImages", 8 }, { "InventoryScreenHandler.WeaponActionChoiceBtns", 8 },
        { "InventoryScreenHandler.WeaponActionRedcrossImages", 8 }, { "InventoryScreenHandler.CompareResultPanels", 10 },
        { "InventoryScreenHandler.CompareLeftPlusses", 10 }, { "InventoryScreenHandler.CompareRightPlusses", 10 },
        { "InventoryScreenHandler.CompareEquals", 10 },
        { "WorldInput.DirBtns", 4 }, { "WorldInput.MultiBtns", 9 }, { "WorldInput.FightLabels", 4 },
        { "WorldInput.RestChoiceBtns", 6 }, { "WorldInput.RestChoiceTexts", 6 }, { "WorldInput.RestChoiceTickmarks", 6 },
        { "WorldInput.RestChoiceRedCrosses", 6 }, { "WorldFunctions.HPSPTexts", 6 },
        { "FightSceneManagement.QuickActionBtns", 8 }, { "FightSceneManagement.PlayerTexts", 6 },
        { "FightSceneManagement.PlayerTargetBtns", 6 }, { "FightSceneManagement.FightSpellLabels", 8 },
        { "FightSceneManagement.overlay_highlight", 6 },
    };

    // Values typed into the Inspector.
    static readonly Dictionary<string, object> inspector_values = new Dictionary<string, object> {
        { "DgnBuilder.min_setid", 0 }, { "DgnBuilder.max_setid", 40 },
        { "DgnBuilder.min_tileid", 0 }, { "DgnBuilder.max_tileid", 255 },
    };

    // The scene's hierarchy below the roots: a UI object sits in its component's root, or in the panel named here.
    static readonly Dictionary<string, string> parents = new Dictionary<string, string> {
        { "WorldInput.RestingChoicePanel", "WorldInput.RestingPanel" }, { "WorldInput.RestingProgressPanel", "WorldInput.RestingPanel" },
        { "WorldInput.RestChoiceBtns", "WorldInput.RestingChoicePanel" }, { "WorldInput.RestChoiceTexts", "WorldInput.RestingChoicePanel" },
        { "WorldInput.RestChoiceTickmarks", "WorldInput.RestingChoicePanel" }, { "WorldInput.RestChoiceRedCrosses", "WorldInput.RestingChoicePanel" },
        { "WorldInput.RestingProgressLabel", "WorldInput.RestingProgressPanel" }, { "WorldInput.RestingGoalLabel", "WorldInput.RestingProgressPanel" },
        { "WorldInput.LoadingPopupHintLabel", "WorldInput.LoadingPopupPanel" }, { "WorldInput.SavingPopupHintLabel", "WorldInput.SavingPopupPanel" },
        { "WorldInput.RecallingMapPopupHintLabel", "WorldInput.RecallingMapPopupPanel" }, { "WorldInput.FightLabels", "WorldInput.FightPopupPanel" },
        { "WorldInput.MapNoteText", "WorldInput.MapNotePanel" }, { "WorldInput.TeleportBtnText", "WorldInput.TeleportBtn" },
        { "WorldInput.AllowSavePanel", "WorldInput.MapOptionsPanel" }, { "WorldInput.AllowLoadPanel", "WorldInput.MapOptionsPanel" },
        { "WorldInput.WarpPanel", "WorldInput.MapOptionsPanel" }, { "WorldInput.WarpChoice_A_Btn", "WorldInput.WarpPanel" }, { "WorldInput.WarpChoice_B_Btn", "WorldInput.WarpPanel" },
        { "WorldInput.WarpChoice_C_Btn", "WorldInput.WarpPanel" }, { "WorldInput.PowerSourceText", "WorldInput.WarpPanel" },
        { "WorldInput.PowerAPanel", "WorldInput.WarpPanel" }, { "WorldInput.PowerBPanel", "WorldInput.WarpPanel" }, { "WorldInput.PowerCPanel", "WorldInput.WarpPanel" },
        { "WorldInput.PowerAMarkLocationText", "WorldInput.PowerAPanel" }, { "WorldInput.PowerAMarkLocationText2", "WorldInput.PowerAPanel" },
        { "WorldInput.PowerAWarpBtn", "WorldInput.PowerAPanel" }, { "WorldInput.MonumentLocationText", "WorldInput.PowerCPanel" },
        { "WorldInput.MonumentCounterText", "WorldInput.PowerCPanel" }, { "WorldInput.MonumentWarpBtn", "WorldInput.PowerCPanel" },
        { "WorldInput.MonumentMinusBtn", "WorldInput.PowerCPanel" }, { "WorldInput.MonumentPlusBtn", "WorldInput.PowerCPanel" },
        { "WorldFunctions.PowerNodeText", "WorldInput.PowerNodePanel" }, { "PopupManager.MapMoodText", "PopupManager.MapMoodPanel" },
        { "SceneManagement.NPCNameText", "SceneManagement.NPCDialoguePanel" }, { "SceneManagement.NPCGreetingText", "SceneManagement.NPCDialoguePanel" },
        { "SceneManagement.NPCShopBtn", "SceneManagement.NPCDialoguePanel" }, { "SceneManagement.CinematicText", "SceneManagement.CinematicPanel" },
        { "InventoryScreenHandler", "SceneManagement.InventoryCanvas" },
        { "InventoryScreenHandler.CharDetailsPanel", "InventoryScreenHandler.InvStatsModePanel" }, { "InventoryScreenHandler.StatsModeSelectPanel", "InventoryScreenHandler.InvStatsModePanel" },
        { "InventoryScreenHandler.AttackDetailsPanel", "InventoryScreenHandler.InvStatsModePanel" }, { "InventoryScreenHandler.ResistDetailsPanel", "InventoryScreenHandler.InvStatsModePanel" },
        { "InventoryScreenHandler.Char_classtext", "InventoryScreenHandler.CharDetailsPanel" }, { "InventoryScreenHandler.Char_hptext", "InventoryScreenHandler.CharDetailsPanel" },
        { "InventoryScreenHandler.Char_sptext", "InventoryScreenHandler.CharDetailsPanel" }, { "InventoryScreenHandler.Char_goldtext", "InventoryScreenHandler.CharDetailsPanel" },
        { "InventoryScreenHandler.Char_strtext", "InventoryScreenHandler.CharDetailsPanel" }, { "InventoryScreenHandler.Char_dextext", "InventoryScreenHandler.CharDetailsPanel" },
        { "InventoryScreenHandler.Char_speedtext", "InventoryScreenHandler.CharDetailsPanel" }, { "InventoryScreenHandler.Char_evadetext", "InventoryScreenHandler.CharDetailsPanel" },
        { "InventoryScreenHandler.Char_ACslicetext", "InventoryScreenHandler.CharDetailsPanel" }, { "InventoryScreenHandler.Char_ACpiercetext", "InventoryScreenHandler.CharDetailsPanel" },
        { "InventoryScreenHandler.Char_ACforcetext", "InventoryScreenHandler.CharDetailsPanel" },
        { "InventoryScreenHandler.SpellSkillslot_image", "InventoryScreenHandler.SpellsSkillsPanel" }, { "InventoryScreenHandler.SpellSkillslot_text", "InventoryScreenHandler.SpellsSkillsPanel" },
        { "InventoryScreenHandler.LootItemsfoundText", "InventoryScreenHandler.LootIntroPanel" }, { "InventoryScreenHandler.LootGoldfoundText", "InventoryScreenHandler.LootIntroPanel" },
        { "InventoryScreenHandler.LootNoSpellbooksText", "InventoryScreenHandler.LootIntroPanel" }, { "InventoryScreenHandler.Loot_bookheader", "InventoryScreenHandler.LootIntroPanel" },
        { "InventoryScreenHandler.Loot_booktitle", "InventoryScreenHandler.LootIntroPanel" }, { "InventoryScreenHandler.Loot_bookpic", "InventoryScreenHandler.LootIntroPanel" },
        { "InventoryScreenHandler.Loot_bookPlusBtn", "InventoryScreenHandler.LootIntroPanel" }, { "InventoryScreenHandler.Loot_bookMinusBtn", "InventoryScreenHandler.LootIntroPanel" },
        { "InventoryScreenHandler.LoadingPopupHintLabel", "InventoryScreenHandler.LoadingPopupPanel" },
        { "InventoryScreenHandler.invstash_slot_pics", "InventoryScreenHandler.InventoryBigContentPanel" }, { "InventoryScreenHandler.invstash_frame_pics", "InventoryScreenHandler.InventoryBigContentPanel" },
        { "InventoryScreenHandler.equipmentslot_pics", "InventoryScreenHandler.EquipmentPanel" }, { "InventoryScreenHandler.equipmentslot_blankpics", "InventoryScreenHandler.EquipmentPanel" },
        { "InventoryScreenHandler.shopslot_pics", "InventoryScreenHandler.ShopContentPanel" }, { "InventoryScreenHandler.lootslot_pics", "InventoryScreenHandler.LootContentPanel" },
        { "InventoryScreenHandler.LevelUpHeaderText", "InventoryScreenHandler.LevelUpPanel" }, { "InventoryScreenHandler.LevelUpLevelText", "InventoryScreenHandler.LevelUpPanel" },
        { "InventoryScreenHandler.LevelUpClasslevelText", "InventoryScreenHandler.LevelUpPanel" }, { "InventoryScreenHandler.LevelUpHPText", "InventoryScreenHandler.LevelUpPanel" },
        { "InventoryScreenHandler.LevelUpSPText", "InventoryScreenHandler.LevelUpPanel" }, { "InventoryScreenHandler.LevelUpTPText", "InventoryScreenHandler.LevelUpPanel" },
        { "InventoryScreenHandler.LevelUpExtraText", "InventoryScreenHandler.LevelUpPanel" }, { "InventoryScreenHandler.LevelUpExtraImage", "InventoryScreenHandler.LevelUpPanel" },
        { "InventoryScreenHandler.LevelUpHelpText", "InventoryScreenHandler.LevelUpPanel" },
        { "InventoryScreenHandler.SpecialPartygoldText", "InventoryScreenHandler.ShopSpecialsPanel" }, { "InventoryScreenHandler.SpecialOutcomeText", "InventoryScreenHandler.ShopSpecialsPanel" },
        { "InventoryScreenHandler.SpecialPleaseselectText", "InventoryScreenHandler.ShopSpecialsPanel" }, { "InventoryScreenHandler.SpecialShopOwnerImage", "InventoryScreenHandler.ShopSpecialsPanel" },
        { "InventoryScreenHandler.SpecialDoItBtn", "InventoryScreenHandler.ShopSpecialsPanel" }, { "InventoryScreenHandler.SellStashChoiceBtn", "InventoryScreenHandler.ShopSpecialsPanel" },
        { "InventoryScreenHandler.SellInvChoiceBtn", "InventoryScreenHandler.ShopSpecialsPanel" }, { "InventoryScreenHandler.IdAllChoiceBtn", "InventoryScreenHandler.ShopSpecialsPanel" },
        { "InventoryScreenHandler.SellCursedChoiceBtn", "InventoryScreenHandler.ShopSpecialsPanel" }, { "InventoryScreenHandler.SellBlandChoiceBtn", "InventoryScreenHandler.ShopSpecialsPanel" },
        { "FightSceneManagement.QuickActionBtns", "FightSceneManagement.QuickActionsPanel" },
    };

    /// <summary>
    /// Keyed by the first name of each layout row. fill_fields hands a GameObject field whose name
    /// matches a key that root itself, so a field named Fight gets the Fight root rather than a new
    /// UI object.
    /// </summary>
    public readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
    /// <summary>
    /// Maps a child to its parent. ui_object first sets the component's root, and place_in_panels
    /// may then replace it with a panel. Roots have no entry, which ends the walk in
    /// active_in_hierarchy.
    /// </summary>
    readonly Dictionary<GameObject, GameObject> parent_of = new Dictionary<GameObject, GameObject>();
    /// <summary>
    /// The roots and then every UI object in creation order; show prints in this order.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// Kept in layout order, which is the order of the Awake, Start and Update passes.
    /// </summary>
    public readonly List<Component> components = new List<Component>();

    public static Scene build()
    {
        // Clears the tile level and sets both clocks to zero before anything is built, so each
        // build starts from no tiles and time zero.
        Tile.EraseLevel();
        Time.time = 0f;
        Time.realtimeSinceStartup = 0f;
        Scene scene = new Scene();
        // In each row, the first name becomes a root GameObject and the remaining names become
        // components added to it in order.
        foreach (string[] root in layout) {
            GameObject go = new GameObject(root[0]);
            scene.roots[root[0]] = go;
            scene.objects.Add(go);
            for (int i = 1; i < root.Length; i++) {
                scene.components.Add(go.AddComponent(game_type(root[i])));
            }
        }
        // Every component's fields are filled before any Awake runs, so Awake already finds the
        // objects and lists the Inspector would hold.
        foreach (Component c in scene.components.ToArray()) {
            scene.fill_fields(c);
        }
        // This must follow fill_fields, because it works on the names of the objects ui_object
        // created there.
        scene.place_in_panels();
        // These are two full passes, so every Start runs only after every component's Awake has
        // run.
        foreach (Component c in scene.components) {
            call(c, "Awake");
        }
        foreach (Component c in scene.components) {
            call(c, "Start");
        }
        return scene;
    }

    /// <summary>
    /// Looks first in the assembly that declares SceneManagement, then for UnityEngine.name beside
    /// GameObject. For example, AudioSource is not a game type, so it resolves to
    /// UnityEngine.AudioSource. The true argument makes GetType throw when neither lookup finds the
    /// name, so a misspelled layout entry stops the build.
    /// </summary>
    static Type game_type(string name)
    {
        return typeof(SceneManagement).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name, true);
    }

    /// <summary>
    /// Each field's key is the component type name plus field name, such as WorldInput.DirBtns. The
    /// checks run in order and the first match wins. A listed Inspector value is set even on a
    /// private field. Other private fields keep their initial values. Public GameObject and list
    /// fields are replaced, while Sprite and AudioClip fields are set only when still null. Fields
    /// of any other type are left alone.
    /// </summary>
    void fill_fields(Component c)
    {
        string owner = c.GetType().Name;
        foreach (FieldInfo f in c.GetType().GetFields(any_instance)) {
            string key = owner + "." + f.Name;
            if (inspector_values.ContainsKey(key)) {
                f.SetValue(c, inspector_values[key]);
            } else if (!f.IsPublic) {
                continue;
            } else if (f.FieldType == typeof(GameObject)) {
                // A field named like a root gets that root. Otherwise it gets a new UI object
                // named by the key, parented to the component's own root.
                f.SetValue(c, roots.ContainsKey(f.Name) ? roots[f.Name] : ui_object(key, f.Name, c.gameObject));
            } else if (f.FieldType == typeof(List<GameObject>)) {
                List<GameObject> list = new List<GameObject>();
                // The count comes from list_sizes, and a key missing there gives an empty list.
                // For example, WorldInput.DirBtns gets four objects named WorldInput.DirBtns[0] to
                // WorldInput.DirBtns[3].
                for (int i = 0; i < list_size(key); i++) {
                    list.Add(ui_object(key + "[" + i + "]", f.Name, c.gameObject));
                }
                f.SetValue(c, list);
            } else if (f.FieldType == typeof(List<Sprite>)) {
                List<Sprite> list = new List<Sprite>();
                for (int i = 0; i < list_size(key); i++) {
                    list.Add(new Sprite(f.Name + "[" + i + "]"));
                }
                f.SetValue(c, list);
            } else if (f.FieldType == typeof(Sprite) && f.GetValue(c) == null) {
                f.SetValue(c, new Sprite(f.Name));
            } else if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) {
                f.SetValue(c, new AudioClip(f.Name));
            }
        }
    }

    /// <summary>
    /// Gives objects named in parents that panel as parent. A name is first cut at its bracket, so
    /// WorldInput.RestChoiceBtns[2] looks up WorldInput.RestChoiceBtns and lands in
    /// WorldInput.RestingChoicePanel. An unlisted name falls back to its owner part, so any other
    /// InventoryScreenHandler object lands in SceneManagement.InventoryCanvas. A root name such as
    /// DM matches neither and keeps no parent.
    /// </summary>
    void place_in_panels()
    {
        // If two objects share a name, the later one wins here.
        Dictionary<string, GameObject> by_name = new Dictionary<string, GameObject>();
        foreach (GameObject go in objects) {
            by_name[go.name] = go;
        }
        foreach (GameObject go in objects) {
            string key = go.name.Split('[')[0];
            if (!parents.ContainsKey(key)) {
                key = key.Split('.')[0];
            }
            // The panel must exist as an object and must not be the object itself. When no such
            // panel exists, the object stays under its component's root.
            if (parents.ContainsKey(key) && by_name.ContainsKey(parents[key]) && by_name[parents[key]] != go) {
                parent_of[go] = by_name[parents[key]];
            }
        }
    }

    // as Unity's activeInHierarchy: the object and everything above it is active
    bool active_in_hierarchy(GameObject go)
    {
        // Climbs parent_of until it reaches a root, which has no entry, so the chain always ends.
        // For example, an active RestChoiceBtns[0] inside an inactive RestingChoicePanel counts as
        // inactive.
        while (go != null) {
            if (!go.activeSelf) {
                return false;
            }
            go = parent_of.ContainsKey(go) ? parent_of[go] : null;
        }
        return true;
    }

    /// <summary>
    /// A key not listed gives 0, so such a list field stays empty.
    /// </summary>
    static int list_size(string key)
    {
        return list_sizes.ContainsKey(key) ? list_sizes[key] : 0;
    }

    // A UI object of the scene: text, image and size, and a camera or particles where it is one.
    GameObject ui_object(string key, string fieldname, GameObject root)
    {
        GameObject go = new GameObject(key);
        parent_of[go] = root;
        go.AddComponent<Text>();
        go.AddComponent<Image>();
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(1000f, 700f);
        if (fieldname.Contains("Camera")) {
            go.AddComponent<Camera>();
        }
        if (fieldname.StartsWith("Particles")) {
            go.AddComponent<ParticleSystem>();
        }
        objects.Add(go);
        return go;
    }

    /// <summary>
    /// Finds the method by name and by the runtime types of the arguments, including private ones.
    /// A component without the method returns null without invoking anything, which is how
    /// components lacking Awake, Start or Update are passed over.
    /// </summary>
    static object call(object target, string method, params object[] args)
    {
        MethodInfo m = target.GetType().GetMethod(method, any_instance, null, arg_types(args), null);
        if (m == null) {
            return null;
        }
        return m.Invoke(target, args);
    }

    /// <summary>
    /// Each argument must be non-null for GetType. With no arguments the array is empty, which
    /// selects the parameterless overload.
    /// </summary>
    static Type[] arg_types(object[] args)
    {
        Type[] types = new Type[args.Length];
        for (int i = 0; i < args.Length; i++) {
            types[i] = args[i].GetType();
        }
        return types;
    }

    /// <summary>
    /// Returns the first component in layout order that is a T, or null if there is none.
    /// </summary>
    public T get<T>() where T : Component
    {
        foreach (Component c in components) {
            if (c is T found) {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Compares only the simple type name, without its namespace, so the names match those in
    /// layout.
    /// </summary>
    public Component get(string typename)
    {
        foreach (Component c in components) {
            if (c.GetType().Name.Equals(typename)) {
                return c;
            }
        }
        return null;
    }

    // One line of the host's command language; what it prints goes to the console.
    public void run(string line)
    {
        // Splitting on spaces and tabs with empty entries removed lets several blanks separate
        // words, and a blank line does nothing.
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        switch (words[0]) {
            case "click":
                click(words);
                break;
            case "tap":
                // tap, wait and seed read their numbers without checks, so a missing or
                // non-numeric word throws here.
                tap(int.Parse(words[1]), int.Parse(words[2]));
                break;
            case "wait":
                // Parsing with the invariant culture makes 0.5 mean half a second under any system
                // locale.
                wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                show();
                break;
            case "seed":
                // Seeds UnityEngine.Random, so the random draws that follow repeat for the same
                // seed.
                UnityEngine.Random.InitState(int.Parse(words[1]));
                break;
            default:
                Console.WriteLine("unknown command: " + words[0] + " (click, tap, wait, show, seed)");
                break;
        }
    }

    /// <summary>
    /// Expects click Owner.Method followed by arguments. The target must split into exactly two
    /// parts, and the owner must be a component's type name. For example, click WorldInput.Method 3
    /// true passes the int 3 and the bool true, so it finds a public Method taking int and bool. A
    /// word that is neither true, false nor an int makes int.Parse throw.
    /// </summary>
    void click(string[] words)
    {
        string[] target = words.Length > 1 ? words[1].Split('.') : new string[0];
        Component c = target.Length == 2 ? get(target[0]) : null;
        if (c == null) {
            Console.WriteLine("no such button: " + (words.Length > 1 ? words[1] : string.Empty));
            return;
        }
        // the arguments a button or a calling script passes: ints, and true or false
        object[] args = new object[Math.Max(0, words.Length - 2)];
        for (int i = 0; i < args.Length; i++) {
            bool flag;
            args[i] = bool.TryParse(words[i + 2], out flag) ? (object)flag : int.Parse(words[i + 2]);
        }
        // Unlike call, only public methods count here, and the argument types must fit the
        // method's parameters.
        MethodInfo m = c.GetType().GetMethod(target[1], BindingFlags.Instance | BindingFlags.Public, null, arg_types(args), null);
        if (m == null) {
            Console.WriteLine("no such button: " + words[1]);
            return;
        }
        object result = m.Invoke(c, args);
        // Only a method that returns something prints a result line.
        if (m.ReturnType != typeof(void)) {
            Console.WriteLine("-> " + result);
        }
    }

    // a tap during a fight goes to the fight field, else to the map
    void tap(int x, int y)
    {
        // The Fight root's own active flag decides where the tap goes; during a fight, x and y go
        // straight to fighttile_clicked.
        if (roots["Fight"].activeSelf) {
            call(get("FightSceneManagement"), "fighttile_clicked", x, y);
            return;
        }
        Component world = get("WorldInput");
        if (world == null) {
            Console.WriteLine("no map in this scene");
            return;
        }
        // Map coordinates are turned into a screen position and placed in Input.mousePosition,
        // where landscape_click can read them.
        Input.mousePosition = Tile.MapToScreenPosition(new Int2(x, y));
        call(world, "landscape_click");
    }

    /// <summary>
    /// Runs 1/30-second frames until the total reaches the given seconds. For example, wait 0.05
    /// runs frames at 0 and at about 0.033, then stops, which makes two frames. Zero or negative
    /// seconds run none. Each frame advances Time first and then calls Update on the components in
    /// layout order.
    /// </summary>
    public void wait(float seconds)
    {
        const float frame = 1f / 30f;
        for (float passed = 0f; passed < seconds; passed += frame) {
            Time.Advance(frame);
            foreach (Component c in components) {
                // Checks the component's own GameObject activeSelf, not the hierarchy. A component
                // that is a Behaviour must also be enabled.
                if (c.gameObject.activeSelf && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
                    call(c, "Update");
                }
            }
        }
    }

    /// <summary>
    /// Lists each object active in the hierarchy, in creation order, under the first rule that
    /// fits. Non-empty text prints the text, a name ending in Panel prints open, and a name ending
    /// in Btn prints shown. An Image with a sprite or a non-white color prints those values. Any
    /// other object prints nothing. The fight field follows when the Fight root is active.
    /// </summary>
    public void show()
    {
        foreach (GameObject go in objects) {
            if (!active_in_hierarchy(go)) {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) {
                Console.WriteLine(go.name + ": " + text.text);
            } else if (go.name.EndsWith("Panel")) {
                Console.WriteLine(go.name + " (open)");
            } else if (go.name.EndsWith("Btn")) {
                Console.WriteLine(go.name + " (shown)");
            } else if (go.GetComponent<Image>() != null && (go.GetComponent<Image>().sprite != null || go.GetComponent<Image>().color != Color.white)) {
                Image image = go.GetComponent<Image>();
                Console.WriteLine(go.name + ":" + (image.sprite != null ? " [" + image.sprite.name + "]" : string.Empty) + (image.color != Color.white ? " " + image.color : string.Empty));
            }
        }
        if (roots["Fight"].activeSelf) {
            show_fight(get<FightSceneManagement>());
        }
    }

    // What the screen draws of the fight field: each standing unit on its tile (a player whose portrait can be chosen is a target), and the marked tiles a tap can choose.
    static void show_fight(FightSceneManagement f)
    {
        FightCalculator c = f.calculator;
        for (int i = 0; i < c.fight_playerdata.Count; i++) {
            if (c.fight_playerdata[i].status.Equals("alive")) {
                show_unit(f.players[i].playername, c.fight_playerdata[i], f.players[i].plhp, f.players[i].plhpmax, f.PlayerTargetBtns[i].activeSelf);
            }
        }
        foreach (fightunitClass mon in c.all_monsters) {
            if (mon.status.Equals("alive")) {
                show_unit(mon.mc.mon_name, mon, mon.hp, mon.hpmax, false);
            }
        }
        foreach (int aid in c.active_allies_and_their_ID) {
            show_unit(c.all_allies[aid].mc.mon_name + " ally", c.all_allies[aid], c.all_allies[aid].hp, c.all_allies[aid].hpmax, false);
        }
        if (f.marked_tiles.Count > 0) {
            Console.WriteLine("Fight: marked " + string.Join(" ", f.marked_tiles.ConvertAll(t => t.x + "," + t.y)));
        }
    }

    /// <summary>
    /// Prints a line such as Fight: name 3,4 HP 10/12, followed by (target) when the portrait can
    /// be chosen.
    /// </summary>
    static void show_unit(string name, fightunitClass u, int hp, int hpmax, bool target)
    {
        Console.WriteLine("Fight: " + name + " " + u.posx + "," + u.posy + " HP " + hp + "/" + hpmax + (target ? " (target)" : string.Empty));
    }
}
