// The engine's part, in place of Unity: builds each scene's objects in code (scenes are not written as
// files), takes the player's taps and drags as typed commands and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public static class Host
{
    const float FrameTime = 1f / 60;

    /// <summary>The objects of the loaded scene by name, inactive ones too.</summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    static readonly Dictionary<string, (GameObject target, string method, object value)> presses = new Dictionary<string, (GameObject, string, object)>();
    static int placed;

    /// <summary>
    /// Drops every object and loads the first scene, as the engine does at launch. Static fields keep
    /// their values within one process, so the first AdsManager stays the game's ads handle.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command, then one frame; a command that fails prints its message.</summary>
    public static void Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Run(words);
            Engine.Frame(FrameTime);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    static void Run(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Click(words[1]);
                break;
            case "drag":
                for (int i = words.Length > 3 ? int.Parse(words[3]) : 1; i > 0; i--)
                {
                    Drag(Get(words[1]), Get(words[2]));
                }
                break;
            case "wait":
                for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--)
                {
                    Engine.Frame(FrameTime);
                }
                break;
            case "ads":
                Advertisement.Filling = words.Contains("unity");
                RewardBasedVideoAd.Filling = words.Contains("rewarded");
                InterstitialAd.Filling = words.Contains("interstitial");
                break;
            case "show":
                Console.WriteLine(Show(Get(words[1])));
                break;
            case "prefs":
                Console.WriteLine("Selected_Level " + PlayerPrefs.GetInt("Selected_Level") + ", Active_Levels " + PlayerPrefs.GetInt("Active_Levels"));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0] + ": click, drag, wait, ads, show or prefs");
        }
    }

    static GameObject Get(string name)
    {
        return Objects.TryGetValue(name, out var found) ? found : throw new ArgumentException("no object " + name);
    }

    static void Click(string name)
    {
        var button = Get(name).GetComponent<tk2dButton>();
        if (button == null || !button.enabled)
        {
            Console.WriteLine(name + " does not respond");
            return;
        }
        var (target, method, value) = presses[name];
        target.SendMessage(method, value);
    }

    /// <summary>
    /// Pointer down on the item, moved onto the other object, a trigger if the item now stands there
    /// and both colliders are on, pointer up, and a frame.
    /// </summary>
    static void Drag(GameObject item, GameObject onto)
    {
        Input.mousePosition = item.transform.position;
        item.SendMessage("OnMouseDown");
        Input.mousePosition = onto.transform.position;
        item.SendMessage("OnMouseDrag");
        Vector3 at = item.transform.position, there = onto.transform.position;
        Collider mine = item.GetComponent<Collider>(), theirs = onto.GetComponent<Collider>();
        if (at.x == there.x && at.y == there.y && mine != null && mine.enabled && theirs != null && theirs.enabled)
        {
            item.SendMessage("OnTriggerEnter", theirs);
            onto.SendMessage("OnTriggerEnter", mine);
        }
        item.SendMessage("OnMouseUp");
        Engine.Frame(FrameTime);
    }

    static string Show(GameObject o)
    {
        var t = o.transform;
        var sprite = o.GetComponent<SpriteRenderer>();
        return FormattableString.Invariant($"{o.name}: active {o.activeSelf}, position {t.position.x:0.##} {t.position.y:0.##}, order {sprite?.sortingOrder}, alpha {sprite?.color.a:0.###}, scale {t.localScale.x}, rotation {t.localRotation.eulerAngles.z}, button {o.GetComponent<tk2dButton>()?.enabled}, collider {o.GetComponent<Collider>()?.enabled}, animator {o.GetComponent<Animator>()?.enabled}, drag {o.GetComponent<Drag>() != null}, particles {o.GetComponent<ParticleSystem>()?.isPlaying}");
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        Console.WriteLine("scene " + scene.name);
        Objects.Clear();
        presses.Clear();
        placed = 0;
        Make("Sound").AddComponent<AudioSource>();
        if (scene.name == "MainMenu")
        {
            Button("play", Make("MainMenu").AddComponent<MainMenu>(), "playButton");
        }
        else if (scene.name == "levelSelection")
        {
            Make("AdsManager").AddComponent<AdsManager>();
            var manager = Make("LevelManager").AddComponent<LevelManager>();
            manager.levelButtons = new GameObject[6];
            manager.locks = new GameObject[6];
            for (int n = 1; n <= 6; n++)
            {
                manager.levelButtons[n - 1] = Button("level" + n, manager, n == 1 ? "firstLevelLoad" : "levelButton", n);
                manager.locks[n - 1] = Make("lock" + n);
            }
        }
        else if (scene.name.StartsWith("Scene-"))
        {
            Level(int.Parse(scene.name.Substring("Scene-".Length)));
        }
    }

    /// <summary>Scene-N: the bin, the waste, the room items, the tools and their dirt.</summary>
    static void Level(int n)
    {
        var bin = Make("DustBin").AddComponent<DustBin>();
        bin._sceneIndex = n + 1;
        bin.gameObject.AddComponent<BoxCollider>();
        Make("binTop", bin.gameObject);
        var particles = Make("binParticles", bin.gameObject);
        particles.AddComponent<ParticleSystem>();
        particles.SetActive(false);
        Make("front");
        Make("hand").AddComponent<SpriteRenderer>();
        Make("handDust").AddComponent<SpriteRenderer>();
        var control = Make("Controller").AddComponent<Scene_2>();
        var chair = Button("Chair", control, "chairReset");
        chair.AddComponent<SpriteRenderer>();
        chair.transform.localRotation = Quaternion.Euler(0, 0, 30);
        for (int i = 1; i <= (n == 1 || n == 3 || n == 4 ? 7 : 8); i++)
        {
            Piece("waste" + i, "Waste", null, true, true);
        }

        var equipments = Make("Equipments");
        foreach (var tool in new[] { "Cloth", "Cleaner", "Sweeper" })
        {
            Piece(tool, "Untagged", equipments, true, true).AddComponent<WashScript>();
        }
        Make("handCleaner", null, "handCleaner").AddComponent<SpriteRenderer>();
        Make("handJaal", null, "handJaal").AddComponent<SpriteRenderer>();
        var methods = new[] { "sweeperButton", "cleanerButton", "clothButton" };
        for (int i = 1; i <= 3; i++)
        {
            var button = Button(i.ToString(), control, methods[i - 1], null, i == 1, true);
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<Animator>().enabled = i == 1;
        }
        Patches("MudWash", "wash", "Wash", 4, false);
        Patches("Jaal", "jaal", "Jaal", n == 4 ? 3 : 2, true);
        Patches("MudCloth", "mud", "Mud", 2, true);

        Make("MCP").AddComponent<ParticleSystem>();
        Button("nextScene", bin, "nextButtonHit", null, true, true);
        Button("MORE-GAMES", control, "moreGames", null, true, true);
        Button("star", control, "rateUs", null, true, true);
        var position = Make("position");
        Make("moreGamesSpot", position);
        Make("starSpot", position);
        var bg = Make("bg");
        bg.AddComponent<SpriteRenderer>();
        var bgBin = Make("bgBin", bg);
        bgBin.AddComponent<SpriteRenderer>();
        Make("bgBinLid", bgBin).AddComponent<SpriteRenderer>();

        if (n == 2 || n == 5)
        {
            var spots = Make("placedObjects");
            for (int k = 1; k <= (n == 2 ? 17 : 2); k++)
            {
                var spot = Piece("Toy" + k, "Untagged", spots, false, false);
                spot.GetComponent<SpriteRenderer>().sortingOrder = -1;
                spot.AddComponent<Acceptor>().enabled = false;
                Piece("Toy#" + k, "PlaceItem", null, true, true);
            }
        }
        if (n == 3 || n == 5)
        {
            for (int i = 1; i <= (n == 3 ? 6 : 3); i++)
            {
                Button("item" + i, control, "arrangRomeItems", i, false);
            }
        }
    }

    /// <summary>A parent with count patches, each with a sprite, a collider that is off, and one child if asked.</summary>
    static void Patches(string parentName, string name, string tag, int count, bool withChild)
    {
        var parent = Make(parentName);
        for (int i = 1; i <= count; i++)
        {
            var patch = Piece(name + i, tag, parent, false, false);
            if (withChild)
            {
                Make(name + i + "Stain", patch);
            }
        }
    }

    static GameObject Piece(string name, string tag, GameObject parent, bool colliderOn, bool withAnimator)
    {
        var piece = Make(name, parent, tag);
        piece.AddComponent<SpriteRenderer>();
        piece.AddComponent<BoxCollider>().enabled = colliderOn;
        if (withAnimator)
        {
            piece.AddComponent<Animator>().enabled = false;
        }
        return piece;
    }

    /// <summary>A button pressed sends method (with value) to the target's object; one that slides in starts at x = 10.</summary>
    static GameObject Button(string name, Component target, string method, object value = null, bool enabled = true, bool offScreen = false)
    {
        var button = Make(name, null, "Untagged", offScreen);
        button.AddComponent<tk2dButton>().enabled = enabled;
        presses[name] = (target.gameObject, method, value);
        return button;
    }

    /// <summary>Each object starts at a place of its own.</summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool offScreen = false)
    {
        var made = new GameObject(name) { tag = tag };
        placed++;
        made.transform.position = offScreen ? new Vector3(10, placed * 0.1f, 0) : new Vector3(placed * 0.1f - 5, -placed * 0.05f, 0);
        made.transform.SetParent(parent?.transform);
        Objects[name] = made;
        return made;
    }
}
