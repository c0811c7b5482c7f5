// The host's part, which Unity plays for the game: registers the prefabs and sounds, builds the "Garage"
// and "Game" scenes (each root filled while inactive, then activated), runs frames, feeds the steps.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Length of one simulated frame in seconds; every Engine.Frame call here uses it, so a step of
    /// "1" runs about 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// X positions of the four lanes. The road uses them as its lane list, and each car spawner is
    /// placed at one of them.
    /// </summary>
    private static readonly float[] Lanes = { -6, -2, 2, 6 };

    /// <summary>
    /// Each command-line argument is one step, and the screen summary is printed after it; once
    /// Engine.quit is set, the remaining arguments are skipped.
    /// </summary>
    public static void Main(string[] args)
    {
        Start();
        foreach (string step in args.TakeWhile(a => !Engine.quit))
        {
            Step(step);
            Console.WriteLine(step + ": " + Screen());
        }
    }

    /// <summary>
    /// Registers a builder under each prefab name: one per car in CarManager, twenty AI cars and
    /// the AddTime pickup. It then registers the four sound clips under "Sounds/", installs the
    /// scene builder, loads Garage and runs one frame so the first scene is live before any step.
    /// </summary>
    public static void Start()
    {
        foreach (Car car in CarManager.Instance.cars)
            Engine.Prefab(car.name, () => CarPrefab(car.name));
        for (int i = 0; i < 20; i++)
        {
            // name is declared inside the loop so each lambda keeps its own value; capturing i
            // instead would give every builder "CarAI20", the value i has after the loop.
            string name = "CarAI" + i;
            Engine.Prefab(name, () => Box(Root(name, "AI"), 2, 4.5f, false).AddComponent<CarAI>().gameObject);
        }
        Engine.Prefab("AddTime", () => Box(Root("AddTime", "AddTime"), 1, 1, true));
        foreach (string clip in new[] { "bgm", "dq", "ZQ", "Collsion" })
            Engine.Register("Sounds/" + clip, new AudioClip { name = clip, length = 1 });
        // Must be set before Engine.Load, which is what calls Build for the scene being loaded.
        Engine.BuildScene = Build;
        Engine.Load("Garage");
        Engine.Frame(FrameTime);
    }

    public static void Step(string step)
    {
        // Steps come in three forms: "btn…" or "levelN" clicks a button, "key=value" sets an input
        // axis, and anything else is a number of seconds to run.
        string[] pair = step.Split('=');
        if (step.StartsWith("btn") || step.StartsWith("level"))
        {
            // "btnPlay" clicks the Button on the object named exactly that; "level2" clicks the
            // first Button under "Level2", which is the "bg" button Garage adds to each level
            // item.
            Button button = step.StartsWith("btn") ? GameObject.Find(step)?.GetComponent<Button>()
                : GameObject.Find("Level" + step.Substring(5))?.GetComponentsInChildren<Button>()[0];
            // A missing button or one that is not interactable is ignored, so a disabled upgrade
            // button simply does nothing.
            if (button != null && button.interactable)
                button.onClick.Invoke();
            string scene = SceneManager.GetActiveScene().name;
            Engine.Frame(FrameTime);
            // When the click changed the active scene, a second frame runs so the newly built
            // scene also gets a frame before the screen is read.
            if (scene != SceneManager.GetActiveScene().name)
                Engine.Frame(FrameTime);
        }
        else if (pair.Length == 2)
            Input.values[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
        else
            for (float t = float.Parse(step, CultureInfo.InvariantCulture); t > FrameTime / 2 && !Engine.quit; t -= FrameTime)
                Engine.Frame(FrameTime);
    }

    /// <summary>
    /// In the Game scene, reports the race state, with speed rounded to whole units. Anywhere else
    /// it reads the garage: every non-empty Text under CarsView as name=text, then the shown car
    /// object's name, and " locked" while objLock can be found.
    /// </summary>
    public static string Screen()
    {
        if (SceneManager.GetActiveScene().name == "Game")
        {
            GameMgr mgr = GameMgr.Instance;
            return $"speed={mgr.currentSpeed:0} gear={mgr.lineCarControl.m_GearNum} score={mgr.score} coins={mgr.coins} over={mgr.over}";
        }
        CarsView view = GameObject.Find("CarsView").GetComponent<CarsView>();
        return string.Join(" ", view.GetComponentsInChildren<Text>().Where(t => t.text != "").Select(t => t.name + "=" + t.text))
            + " car=" + view.CurrCarObj.name + (GameObject.Find("objLock") != null ? " locked" : "");
    }

    /// <summary>
    /// Any scene name other than Garage builds the Game scene. A SoundManager is added to both,
    /// before the root is activated.
    /// </summary>
    private static void Build(string scene)
    {
        GameObject root = Root(scene, "Untagged");
        if (scene == "Garage")
            Garage(root);
        else
            Game(root);
        Add<SoundManager>("SoundManager", root);
        root.SetActive(true);
    }

    private static void Garage(GameObject root)
    {
        GameObject panel = Child("CarsView", root);
        // One button per CarsViewEvent, named "btn" plus the event (btnPlay, btnUpSpeed), except
        // FreeCoins → btnGetFree and Back → btnBack.
        foreach (CarsViewEvent e in Enum.GetValues(typeof(CarsViewEvent)))
            Child(e == CarsViewEvent.FreeCoins ? "btnGetFree" : e == CarsViewEvent.Back ? "btnBack" : "btn" + e, panel).AddComponent<Button>();
        foreach (string name in new[] { "txtPlayerCoin", "txtCarCoin", "txtMaxSpeed", "txtMaxFuel", "txtBrake", "txtAcc" })
            Add<Text>(name, panel);
        foreach (string name in new[] { "imgSpeed", "imgBrake", "imgFuel", "imgAcc" })
            Add<Image>(name, panel);
        // One item per GameMgr level, named Level1, Level2 and so on, which is what the "levelN"
        // steps look up.
        for (int i = 1; i <= GameMgr.Instance.levels.Length; i++)
        {
            GameObject item = Child("Level" + i, panel);
            UILevel level = item.AddComponent<UILevel>();
            // UILevel's fields are private, so they are filled through Set after the component
            // exists.
            Set(level, "btnBg", Add<Button>("bg", item));
            Set(level, "imgLock", Add<Image>("imgLock", item));
            Set(level, "imgStars", Enumerable.Range(1, 3).Select(s => Add<Image>("imgStar" + s, item)).ToArray());
            Set(level, "txtLevel", Add<Text>("txtLevel", item));
            Set(level, "txtName", Add<Text>("txtName", item));
        }
        // CarsView is added only after all of its children exist. CarPos hangs off the scene root
        // rather than the panel.
        CarsView view = panel.AddComponent<CarsView>();
        Set(view, "CarPos", Child("CarPos", root).transform);
        Set(view, "objLock", Child("objLock", panel));
        Set(view, "selController", Add<Dropdown>("selController", panel));
    }

    private static void Game(GameObject root)
    {
        RoadSetting road = Add<RoadSetting>("RoadSetting", root);
        road.distance = 100;
        road.roadWay = Lanes;
        // Four road pieces, 100 apart, at z = 0, 100, 200 and 300.
        road.roads = Enumerable.Range(0, 4).Select(i => Child("Road" + i, road.gameObject, 0, i * road.distance)).ToArray();
        foreach (GameObject piece in road.roads)
        {
            Box(Child("Next", piece), 20, 1, true).AddComponent<TriggerNextRoad>();
            foreach (float x in new[] { -9f, 9f })
                Box(Child("Wall", piece, x, 50), 1, 100, false).tag = "Wall";
        }

        // The spawn row sits at z = 210, ahead of the start.
        SpawnParent spawn = Child("SpawnParent", root, 0, 210).AddComponent<SpawnParent>();
        spawn.spawnCars = Lanes.Select(x => Box(Child("SpawnCar", spawn.gameObject, x), 3, 8, true)).ToArray();
        foreach (GameObject spawner in spawn.spawnCars)
        {
            spawner.AddComponent<SpawnCar>();
            // Spawners start inactive.
            spawner.SetActive(false);
        }
        // The AddTime prefab registered in Start is fetched by name and written into a private
        // field of SpawnTime.
        Set(Add<SpawnTime>("SpawnTime", spawn.gameObject), "AddTime", Resources.Load("AddTime"));

        GamePlay play = Child("GamePlay", root, 2, 10).AddComponent<GamePlay>();
        play.spawnParent = spawn;
        // The hide and score triggers are 40 wide, which covers every lane; GameMgr moves them
        // along z each frame.
        Box(Child("TriggerHideCar", root), 40, 2, true).AddComponent<TriggerHideCar>();
        GameObject score = Box(Child("TriggerScore", root), 40, 1, true);
        score.AddComponent<AudioSource>();
        score.AddComponent<TriggerScore>();
        UIGameStart start = Add<UIGameStart>("UIGameStart", root);
        start.g1 = Child("g1", start.gameObject);
        start.g2 = Child("g2", start.gameObject);
        start.g3 = Child("g3", start.gameObject);
        Add<Text>("txtScore", root);
        // GameMgr.UpdateScore finds these two texts by name.
        Add<Text>("txtCoins", root);
    }

    /// <summary>
    /// The player car is tagged "Player" and has a solid 2×4.5 box, a Rigidbody and the child
    /// transforms LineCarControl drives. steeringWheel is private, so it goes through Set.
    /// </summary>
    private static GameObject CarPrefab(string name)
    {
        GameObject car = Box(Root(name, "Player"), 2, 4.5f, false);
        car.AddComponent<Rigidbody>();
        LineCarControl control = car.AddComponent<LineCarControl>();
        control.Body = Child("Body", car).transform;
        control.bodyMaterial = new Material();
        control.cameraObj = Child("Camera", car);
        control.speedPointer = Child("SpeedPointer", car).transform;
        control.gearPointer = Child("GearPointer", car).transform;
        Set(control, "steeringWheel", Child("SteeringWheel", car).transform);
        control.bodyRotationY = 10;
        LineCarAudio audio = car.AddComponent<LineCarAudio>();
        audio.m_AudioClip = new AudioClip { name = "engine", length = 2 };
        audio.source = car.AddComponent<AudioSource>();
        car.AddComponent<CarObj>();
        return car;
    }

    /// <summary>
    /// Created inactive, so the object can be filled before it is switched on.
    /// </summary>
    private static GameObject Root(string name, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        return go;
    }

    private static GameObject Child(string name, GameObject parent, float x = 0, float z = 0)
    {
        var go = new GameObject(name);
        // Passing false makes the position below relative to the parent rather than the world.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, 0, z);
        return go;
    }

    private static T Add<T>(string name, GameObject parent) where T : Component => Child(name, parent).AddComponent<T>();

    private static GameObject Box(GameObject go, float width, float length, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Width is along x, length along z, and height is fixed at 2.
        box.size = new Vector3(width, 2, length);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Writes a private instance field by name. A public field or a misspelled name makes GetField
    /// return null, and SetValue then throws NullReferenceException.
    /// </summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
