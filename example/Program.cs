// The Unity player's part: builds the game's scenes in code, with blank placeholders for art and sound,
// and plays them from typed commands (click, axis, wait, show), one a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Set only through Application.quitting; Main checks it before reading each line, so a command
    /// that quits ends the loop once that command returns.
    /// </summary>
    public static bool quit;
    /// <summary>
    /// ui holds every object made by Ui, which Show lists with its texts; bars holds the fill
    /// objects whose x scale Show prints. Both lists outlive scene loads, so entries from an
    /// unloaded scene stay until Show prunes them.
    /// </summary>
    static List<GameObject> ui = new List<GameObject>(),
                            bars = new List<GameObject>();

    public static void Main()
    {
        Start();
        string line;
        // Also stops at the end of standard input.
        while (!quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    // The player starting: the scenes registered, the first one loaded.
    public static void Start()
    {
        // Both cultures are set so command numbers parse, and Show prints vectors, with the
        // invariant culture's dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes["Main Screen"] = Engine.scenes["SampleScene"] = MenuScene;
        Engine.scenes["Loading"] = LoadingScene;
        Engine.scenes["Battle1"] = BattleScene;
        // Removing first keeps a repeated Start from subscribing Quit twice.
        Application.quitting -= Quit;
        Application.quitting += Quit;
        // Clearing the flag, the time scale and both axes lets a second Start begin fresh after an
        // earlier run paused, quit or left keys held.
        quit = false;
        Time.timeScale = 1f;
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        // LoadScene only records the name; this Step runs an empty frame and builds the menu at
        // its end, so the menu's scripts get Awake and Start on the next frame stepped.
        SceneManager.LoadScene("Main Screen");
        Engine.Step();
    }

    static void Quit()
    {
        quit = true;
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float first = 0, second = 0;
        // Parsed before the command is known: with two words only words[1] is read, with three
        // both. "axis 2 -0.5" gives first 2, second -0.5 and numbers true; "wait x" gives false
        // and falls through to the unknown-command reply.
        bool numbers = words.Length > 1 && float.TryParse(words[1], out first) && (words.Length < 3 || float.TryParse(words[2], out second));
        // A blank line does nothing. Wait steps round(seconds × 60) frames, so "wait 0.5" runs 30
        // frames, and "wait 0.005" rounds 0.3 down to none.
        if (words.Length == 0)
            return;
        else if (words[0] == "click" && words.Length == 3)
            Click(words[1], words[2]);
        else if (words[0] == "axis" && words.Length == 3 && numbers)
        {
            // With "axis 2 -0.5", Horizontal is held at 1 and Vertical at -0.5 until the next axis
            // command.
            Input.SetAxis("Horizontal", Math.Clamp(first, -1, 1));
            Input.SetAxis("Vertical", Math.Clamp(second, -1, 1));
        }
        else if (words[0] == "wait" && words.Length == 2 && numbers)
            for (int i = 0; i < Math.Round(first * 60); i++)
                Engine.Step();
        else if (words[0] == "show" && words.Length == 1)
            Show();
        else
            Console.WriteLine("unknown command: " + line.Trim());
    }

    // A press of a UI button wired to that script method, inside a frame.
    static void Click(string name, string method)
    {
        // Find sees only active scene objects, and only the object's first script is searched;
        // GetMethod with no types matches just a public method taking no arguments.
        MonoBehaviour script = GameObject.Find(name)?.GetComponent<MonoBehaviour>();
        MethodInfo press = script?.GetType().GetMethod(method, Type.EmptyTypes);
        if (press == null)
        {
            Console.WriteLine($"no button {method} on an active {name}");
            return;
        }
        press.Invoke(script, null);
        // The press's effects, such as a scene load recorded by LoadScene, take hold in this one
        // frame.
        Engine.Step();
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene);
        // A destroyed object equals null through Object's ==, so these drop objects of earlier
        // scenes and anything destroyed since.
        ui.RemoveAll(gone => gone == null);
        bars.RemoveAll(gone => gone == null);
        foreach (GameObject obj in ui)
            if (obj.activeSelf)
            {
                List<string> texts = new List<string>();
                foreach (TMP_Text text in obj.GetComponents<TMP_Text>())
                    texts.Add(text.text.Replace("\n", " | "));
                // Line breaks in a text become " | " so each object stays on one output line;
                // several texts on one object are joined by " / " in the order they were added.
                Console.WriteLine(obj.name + (texts.Count > 0 ? ": " + string.Join(" / ", texts) : ""));
            }
        foreach (GameObject bar in bars)
            Console.WriteLine($"{bar.name} {bar.transform.localScale.x:0.00}");
        GameObject camera = GameObject.Find("Camera");
        // The menu and loading scenes have no Camera object, so there the world listing is
        // skipped.
        if (camera == null)
            return;
        Vector3 view = camera.transform.position;
        Console.WriteLine("camera " + view);
        foreach (GameObject obj in Engine.objects)
        {
            Vector3 at = obj.transform.position;
            // Lists active non-UI objects that carry a script and lie within 9 units across and 5
            // up or down of the camera: with the camera at (0, 0), a body at (8.5, -4) is printed
            // and one at (9.5, 0) is not.
            if (obj.activeSelf && !ui.Contains(obj) && obj.GetComponent<MonoBehaviour>() != null && Math.Abs(at.x - view.x) <= 9 && Math.Abs(at.y - view.y) <= 5)
                Console.WriteLine(obj.name + " " + at);
        }
    }

    static GameObject Make(string name, bool prefab = false)
    {
        // A prefab stays out of Engine.objects, so it gets no messages or contacts, and neither
        // Find nor Show sees it.
        return new GameObject(name, prefab);
    }

    // A part; every AudioClip field gets a blank clip named after the field.
    static T Add<T>(GameObject obj) where T : Component, new()
    {
        T part = obj.AddComponent<T>();
        // Private fields are included. The clip's name is what AudioSource.Play prints, so each
        // sound line names the field it came from.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(part, new AudioClip { name = field.Name, length = 0.1f });
        return part;
    }

    static GameObject Ui(string name, bool shown = true)
    {
        GameObject obj = Make(name);
        // An object made hidden is skipped by Show and by Find until something activates it.
        obj.SetActive(shown);
        ui.Add(obj);
        return obj;
    }

    static TMP_Text Text(GameObject obj, string text)
    {
        TMP_Text part = obj.AddComponent<TMP_Text>();
        part.text = text;
        return part;
    }

    static GameObject Body(GameObject obj, float radius, bool trigger = false)
    {
        Collider2D body = obj.AddComponent<Collider2D>();
        // The radius is scaled by localScale.x when contacts are checked. A pair where either body
        // is a trigger sends OnTriggerEnter2D instead of OnCollisionEnter2D.
        body.radius = radius;
        body.isTrigger = trigger;
        return obj;
    }

    // Every GameObject field still empty gets a blank prefab named after the field.
    static void Blanks(MonoBehaviour script)
    {
        // GetFields() with no flags gives only public fields. Fields already set are kept, so
        // BattleScene's earlier assignments of the barrels and apple survive.
        foreach (FieldInfo field in script.GetType().GetFields())
            if (field.FieldType == typeof(GameObject) && field.GetValue(script) == null)
                field.SetValue(script, Make(field.Name, true));
    }

    static void MenuScene()
    {
        GameObject menu = Ui("Menu");
        MainButtons buttons = Add<MainButtons>(menu);
        buttons.gamestart = Text(menu, "Start Game");
        buttons.UpdateInfo1 = Ui("UpdateInfo", false);
        Text(buttons.UpdateInfo1, "UpdateInfo");
    }

    static void LoadingScene()
    {
        GameObject loader = Ui("Loader");
        Add<Animator>(loader);
        Add<LoadManager>(loader).Loading = Text(loader, "Loading.");
    }

    static void BattleScene()
    {
        // Player, orbs, shot and camera live in the scene from the start. XP, both barrels, apple,
        // dagger and the sound object are prefabs made outside it.
        GameObject player = Make("Player");
        Movement movement = Add<Movement>(Body(player, 0.5f));
        player.tag = "Player";
        NdMapGenerator map = Add<NdMapGenerator>(Make("Map"));
        MapGeneration layouts = Add<MapGeneration>(Make("Layouts"));
        AttackController attacks = Add<AttackController>(Make("AttackController"));
        IconManager icons = Add<IconManager>(Make("Icons"));
        GameObject[] cards = { Ui("Upgrade1", false), Ui("Upgrade2", false), Ui("Upgrade3", false) };
        GameObject pause = Ui("Pause"), info = Ui("Info"), dim = Ui("BackgroundBlack", false);
        Button button = Add<Button>(pause);
        SoundFXManager sounds = Add<SoundFXManager>(Make("SoundFX"));

        GameObject shot = Body(Make("Shot"), 0.5f, true);
        Add<PowerShotAttackAI>(shot);
        GameObject[] orbs = { Make("Orb1"), Make("Orb2"), Make("Orb3") };
        foreach (GameObject orb in orbs)
            Add<BaseAttackAI>(Body(orb, 0.5f));

        GameObject xp = Body(Make("XP", true), 0.3f, true);
        Add<XpAI>(xp);
        movement.xp = xp;
        movement.Camera = Make("Camera");
        movement.BaseAttack = orbs[0];
        movement.Shot = shot;
        movement.XpFill = Make("XpFill");
        movement.HpBarfill = Make("HpBarfill");
        bars.Add(movement.XpFill);
        bars.Add(movement.HpBarfill);
        movement.pause = pause;
        movement.BackgroundBlack = dim;
        movement.Upgrade1 = cards[0];
        movement.Upgrade2 = cards[1];
        movement.Upgrade3 = cards[2];
        movement.FullDisplay = Text(info, "");
        movement.HpDisplay = Text(Ui("HpText"), "");
        movement.XpDisplay = Text(Ui("XpText"), "");
        movement.LevelDisplay = Text(Ui("LevelText"), "");
        movement.FPSDisplay = Text(Ui("FPSText"), "");

        map.player = player;
        map.barrel = Body(Make("Barrel", true), 0.5f);
        map.barrel.tag = "LootBox";
        Add<BarrelAI>(map.barrel);
        Add<Renderer>(map.barrel);
        map.barrel2 = Body(Make("RareBarrel", true), 0.5f);
        map.barrel2.tag = "BigLootBox";
        Add<RareBarrelAI>(map.barrel2);
        Add<Renderer>(map.barrel2);
        map.apple = Body(Make("Apple", true), 0.5f);
        Add<AppleAI>(map.apple);
        Blanks(map);
        Blanks(layouts);

        attacks.player = player;
        attacks.dagger = Body(Make("Dagger", true), 0.3f);
        Add<DaggerAttackAI>(attacks.dagger);
        attacks.shot = shot;
        attacks.BaseAttack1 = orbs[0];
        attacks.BaseAttack2 = orbs[1];
        attacks.BaseAttack3 = orbs[2];

        icons.OrbText = Text(Ui("OrbIcon"), "");
        icons.DaggerText = Text(Ui("DaggerIcon"), "");
        icons.ShotText = Text(Ui("ShotIcon"), "");

        for (int i = 0; i < 3; i++)
        {
            Upgrading card = Add<Upgrading>(cards[i]);
            // Each card's tag is its own name, Upgrade1 to Upgrade3. Every card holds all three
            // cards plus the shared pause and dim objects.
            cards[i].tag = cards[i].name;
            card.UpTitle = Text(cards[i], "");
            card.UpDesc = Text(cards[i], "");
            card.BaseAttack1 = orbs[0];
            card.BaseAttack2 = orbs[1];
            card.BaseAttack3 = orbs[2];
            card.shot = shot;
            card.Upgrade1 = cards[0];
            card.Upgrade2 = cards[1];
            card.Upgrade3 = cards[2];
            card.BackgroundBlack = dim;
            card.pause = pause;
        }

        button.Info = info;
        button.PauseAura = Ui("PauseAura");
        button.BackroundBlack = dim;
        GameObject speaker = Make("SoundFXObject", true);
        // soundFXObject is private, so reflection sets it. Add also gives this AudioSource's own
        // clip field a blank clip named "clip".
        typeof(SoundFXManager).GetField("soundFXObject", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sounds, Add<AudioSource>(speaker));
    }
}
