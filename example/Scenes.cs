// The two scenes as the scene files would hold them: objects, scripts and their [SerializeField]
// values, and the prefabs that the scripts copy. The art is left out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;

public static partial class Host
{
    /// <summary>
    /// Builds the sounds, the Menu object and a PanelOpener. The opener's panel is HowTo's Panel
    /// script, and HowTo is then turned into a prefab.
    /// </summary>
    private static void BuildMenu()
    {
        Sounds();
        GameObject menu = Menu();
        GameObject howTo = new GameObject("HowTo");
        // Add returns the script, so the Panel is created inside the argument list. Panel gets
        // delay 0.5 and an Animator on HowTo, and the opener gets the menu's own transform as
        // parent.
        Add<PanelOpener>(menu, "panel", Add<Panel>(howTo, "delay", 0.5f, "anim", howTo.AddComponent<Animator>()), "parent", menu.transform);
        // After this, HowTo receives no frame messages. Only copies made from the PanelOpener's
        // reference to it run.
        Prefab(howTo);
    }

    private static void BuildGame()
    {
        Sounds();
        GameObject camera = Make("Camera");
        // Gives the shake a 0.5 second duration and random offsets between 0.1 and 0.3 on each
        // axis, per the names.
        Add<CameraShake>(camera, "_transform", camera.transform, "_shakeTime", 0.5f, "_min", new Vector2(0.1f, 0.1f), "_max", new Vector2(0.3f, 0.3f));
        // The ground gets the "Ground" tag, which scripts can test on contact.
        Make("Ground", y: -2).tag = "Ground";

        // Collector starts at x -3 on the first pad, with the "Horizontal" axis and W to jump.
        // Shooter mirrors it at x 3 on the second pad, with "Horizontal2" and the up arrow.
        GameObject collector = Player("Collector", -3, XboxController.First, "Horizontal", KeyCode.W);
        Add<CollectorMove>(collector, "inputPlayer", collector.GetComponent<InputTwo>(), "speed", 450f, "gestureTime", 0.3f, "dashingTime", 0.2f);
        GameObject shooter = Player("Shooter", 3, XboxController.Second, "Horizontal2", KeyCode.UpArrow);
        Add<ShooterController>(shooter, "jumpCount", 2, "speed", 500f, "jumpForce", 10f);
        Add<AimInput>(shooter, "_controller", XboxController.Second, "_aimAxis", XboxAxis.RightStickY, "_shootButton", XboxButton.X, "_aimAxisKeyboard", "Vertical2", "_shootKey", KeyCode.Space);
        GameObject aim = Make("Aim", shooter.transform, y: 1);
        // Aimer takes the ShooterController and CollectObjects by GetComponent. Those must already
        // be added above, or its fields would be null.
        Add<Aimer>(shooter, "_shooterController", shooter.GetComponent<ShooterController>(), "_collectObjects", shooter.GetComponent<CollectObjects>(),
            "_aimSpeed", 0.5f, "_maxAngle", 60f, "_minForce", 5f, "_maxForce", 10f, "_maxForceTime", 1f,
            "_aimTransform", aim.transform, "_aimSlider", Make("Charge", aim.transform, active: false).AddComponent<Image>(), "_aimArrow", Make("Arrow", aim.transform).transform);

        // The two cupboards sit at (-2, 2) and (2, 2). Their SpawnPoints and the item prefabs go
        // to ItemsManager below.
        var cupboards = new List<SpawnPoint> { Cupboard("Cupboard1", -2), Cupboard("Cupboard2", 2) };
        // The second word names the AudioClip each item plays as its break effect.
        var items = new List<Item> { ItemPrefab("Plate", "PlateHit"), ItemPrefab("Pan", "Pan1stHit"), ItemPrefab("Cookie", "CookieJarHit") };

        // Those that listen to GameManager come first, so that they hear what its Start sends.
        GameObject ui = Make("WinText");
        GameObject end = Make("EndGame", ui.transform);
        // Field names must match the WinText fields exactly. Blue, Red, BlueText and RedText sit
        // under EndGame, and the round banners and Info sit under WinText.
        Add<WinText>(ui, "EndGame", end, "roundOne", Make("RoundOne", ui.transform, active: false), "roundTwo", Make("RoundTwo", ui.transform, active: false),
            "blue", Make("Blue", end.transform, active: false), "red", Make("Red", end.transform, active: false),
            "blueText", Make("BlueText", end.transform).AddComponent<Text>(), "redText", Make("RedText", end.transform).AddComponent<Text>(),
            "textInfo", Make("Info", ui.transform, active: false).AddComponent<Text>());
        GameObject noise = Make("NoiseBar");
        Add<NoiseBar>(noise, "_slider", noise.AddComponent<Slider>());
        GameObject points = Make("PointsCounter");
        Add<PointsCounter>(points, "_text", Make("Points", points.transform).AddComponent<TextMeshProUGUI>(), "_textPlayer", Make("Round", points.transform).AddComponent<TextMeshProUGUI>());
        Make("ScoreManager").AddComponent<ScoreManager>();
        Add<RestartGame>(Make("RestartGame"), "playerOne", collector.GetComponent<CollectorMove>(), "playerTwo", shooter.GetComponent<ShooterController>(),
            "startPlayerOne", Make("StartOne", x: -3).transform, "startPlayerTwo", Make("StartTwo", x: 3).transform);
        Add<ItemsManager>(Make("ItemsManager"), "itemsPrefabs", items, "spawnPoints", cupboards);
        // GameManager is made last among these objects. Frame sends Start in the order of
        // Engine.objects, so the listeners above already have their Start when it runs.
        Add<GameManager>(Make("GameManager"), "_maxNoiseAllowed", 3);

        // The cat starts at (0, -1) with no serialized values.
        Make("Cat", y: -1).AddComponent<CatMovement>();
        // The Game scene also gets a Menu object with ChangeLevel, so a level change can be
        // clicked from it. Status leaves out "panels" here.
        Menu();
    }

    /// <summary>The object named Menu, which changes the level behind its fade.</summary>
    private static GameObject Menu()
    {
        // Fade starts inactive under Menu. ChangeLevel gets it with a 0.5 delay and the Animator
        // added to Fade.
        GameObject menu = Make("Menu");
        GameObject fade = Make("Fade", menu.transform, active: false);
        Add<ChangeLevel>(menu, "delay", 0.5f, "fadeSprite", fade, "anim", fade.AddComponent<Animator>());
        return menu;
    }

    private static void Sounds()
    {
        // Each public AudioClip field of SoundManager gets a clip named after the field, so
        // printed sounds show which field was played.
        GameObject go = Make("SoundManager");
        var sound = go.AddComponent<SoundManager>();
        foreach (FieldInfo clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            clip.SetValue(sound, new AudioClip { name = clip.Name });
        // Two sources are added, effects first. A plain GetComponent<AudioSource> on this object
        // would find the effects one.
        sound.effectsSource = go.AddComponent<AudioSource>();
        sound.musicsSource = go.AddComponent<AudioSource>();
    }

    /// <summary>A twin: body, input, art that turns, animation, hands; the mover is added after.</summary>
    private static GameObject Player(string name, float x, XboxController pad, string axis, KeyCode jumpKey)
    {
        // The body is added first. No collider is added, since contacts come only from
        // Engine.Touch.
        GameObject go = Make(name, x: x);
        go.AddComponent<Rigidbody2D>();
        // Both players share the left stick, the A button and the animation ids. Only the pad, the
        // keyboard axis and the jump key differ.
        var input = Add<InputTwo>(go, "_controller", pad, "_moveAxis", XboxAxis.LeftStickX, "_jumpButton", XboxButton.A, "_horizontalAxis", axis, "_jumpKey", jumpKey);
        GameObject art = Make(name + "Art", go.transform);
        // The hold point is one unit above the player, where CollectObjects parents a taken item.
        var hands = Add<CollectObjects>(go, "holdPoint", Make("Hold", go.transform, y: 1).transform);
        Add<RotateArt>(go, "inputPlayer", input, "rotArt", art.transform);
        // The Animator goes on the art child that RotateArt turns. The id strings are the
        // parameter names the script sets.
        Add<AnimatorController>(go, "inputPlayer", input, "anim", art.AddComponent<Animator>(), "collectObjects", hands,
            "walkId", "walk", "IdleObjectId", "idleObject", "dashId", "dash", "jumpId", "jump", "doublejump", "doubleJump");
        return go;
    }

    private static SpawnPoint Cupboard(string name, float x)
    {
        // The door is named after the cupboard's last character: "Cupboard1" gets "Door1".
        GameObject go = Make(name, x: x, y: 2);
        GameObject door = Make("Door" + name[^1], go.transform);
        // Door gets an open time of 3 and its own Animator.
        Add<Door>(door, "openTime", 3f, "animator", door.AddComponent<Animator>());
        return Add<SpawnPoint>(go, "doorElement", door);
    }

    /// <summary>An item worth Item's default points and noise, 1 each.</summary>
    private static Item ItemPrefab(string name, string breakSound)
    {
        // The prefab is made with new GameObject rather than Make, so it has no parent and sits at
        // the origin. The constructor still lists it in Engine.objects until Prefab below removes
        // it.
        var go = new GameObject(name);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        GameObject art = Make("Art", go.transform);
        art.AddComponent<SpriteRenderer>();
        // "broke" is the animator parameter name. The clip is named by the caller, e.g.
        // "PlateHit".
        var item = Add<Item>(go, "anim", art.AddComponent<Animator>(), "broke", "broke", "_breakEffect", new AudioClip { name = breakSound });
        Prefab(go);
        return item;
    }

    /// <summary>Takes a finished prefab out of the scene: only its copies run.</summary>
    private static void Prefab(GameObject root)
    {
        // Walks up the parents, so it is true for the root itself and for every object beneath it.
        static bool Within(Transform t, Transform top) => t == top || t.parent != null && Within(t.parent, top);
        // The objects are only taken off the live list, not destroyed. Instantiate can still copy
        // them, but Frame, Wake and Find never see them.
        Engine.objects.RemoveAll(go => Within(go.transform, root.transform));
    }

    /// <summary>
    /// Every object made here is registered live by the GameObject constructor. The position is set
    /// after parenting, so x and y are relative to the parent.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Inactive objects stay in Engine.objects, but Frame skips their scripts until they are
        // activated.
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a script with its serialized fields, given as name and value pairs.</summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        // Fields are set before any Awake, since Engine.Load sends Awake only after the whole
        // scene builder has returned.
        T script = go.AddComponent<T>();
        // Arguments come as name and value pairs, so an odd count runs past the end of the array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Searches T and then each base type, so private fields declared in a base class are
            // found too. A name that no type in the chain declares ends with t as null and throws
            // a NullReferenceException.
            for (Type t = typeof(T); field == null; t = t.BaseType)
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The value's type must fit the field: 450 would fail for a float field, which is why
            // the speeds are written as 450f.
            field.SetValue(script, fields[i + 1]);
        }
        return script;
    }
}
