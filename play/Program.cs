// The start: does the engine's part for the game's scripts. It builds the scenes of the build list as their
// scene files would hold them, runs the frames and hands the scripts the player's actions, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Seconds per simulated frame; Time.deltaTime is this times Time.timeScale.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        Start();
        Print();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Print();
        }
        // PlayerPrefs reach their file only here.
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        // The static build list is filled only once, so each later Start reuses it. Its order
        // fixes the indexes: Splash 0, MainMenu 1, World1 2, Level1.1 to Level1.6 at 3 to 8, and
        // Level1.7 at 9.
        if (Engine.scenes.Count == 0)
        {
            Engine.scenes.Add(("Splash", () => Add<restartscript>("restartscript").level = 1));
            Engine.scenes.Add(("MainMenu", MainMenu));
            Engine.scenes.Add(("World1", World1));
            for (int i = 1; i <= LockLevel.levels; i++)
                Engine.scenes.Add(("Level1." + i, Level));
            Engine.scenes.Add(("Level1.7", () => Add<EndScript>("EndScript")));
        }
        Engine.Load(0);
        Step();
    }

    // One frame, and one more after each that loads a scene, so that the new scene has started.
    public static void Step()
    {
        while (Engine.Frame(FrameTime))
        {
        }
    }

    public static void Do(string line)
    {
        // Only the first space splits, so "tutorial.LoadLevel Level1.1" gives that command and the
        // argument "Level1.1"; without a space the argument is null.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : null;
        if (words[0] == "wait")
        {
            // The number is read in the invariant culture. An unreadable number leaves 0 and runs
            // no frame, while 12.7 runs about 635 frames.
            float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
            for (float t = seconds; t > 0; t -= FrameTime)
                Engine.Frame(FrameTime);
        }
        else if (words[0] == "trigger" || words[0] == "collide")
        {
            GameObject truck = GameObject.Find("Truck");
            if (truck == null)
            {
                Console.WriteLine("No truck in this scene");
                return;
            }
            // The other party is a new object named and tagged by the argument, so "trigger
            // Finish" touches an object tagged Finish.
            GameObject other = new GameObject(argument) { tag = argument };
            if (words[0] == "trigger")
                truck.SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
            else
                truck.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
            UnityEngine.Object.Destroy(other);
        }
        else
        {
            string[] names = words[0].Split('.', 2);
            // The type is matched by its simple name in the game scripts' assembly, so
            // "status.OnNext" finds the class status.
            Type type = typeof(CarSpawner).Assembly.GetTypes().FirstOrDefault(t => t.Name == names[0]);
            // Only active objects are searched, so a script on a hidden object can't be reached
            // this way.
            Component component = type == null ? null : (Component)UnityEngine.Object.FindObjectOfType(type);
            MethodInfo method = names.Length < 2 ? null : type?.GetMethod(names[1], BindingFlags.Public | BindingFlags.Instance);
            ParameterInfo[] parameters = method?.GetParameters();
            if (component == null || method == null || parameters.Length > 1)
            {
                Console.WriteLine("No such component or method: " + words[0]);
                return;
            }
            int.TryParse(argument, out int number);
            // An int parameter gets the argument as a number, or 0 if it is unreadable; any other
            // parameter gets the raw string.
            object value = parameters.Length == 1 && parameters[0].ParameterType == typeof(int) ? number : argument;
            // Every script on that object with a method of this name gets the call, private ones
            // too, not just the component found above.
            component.gameObject.SendMessage(method.Name, value);
        }
        // A scene load that the action asked for takes place here, and the new scene starts before
        // printing.
        Step();
    }

    public static void Print()
    {
        Console.WriteLine("== " + Application.loadedLevelName);
        foreach (GameObject g in Engine.objects)
        {
            Text text = g.GetComponent<Text>();
            RCC_CarControllerV3 car = g.GetComponent<RCC_CarControllerV3>();
            Console.WriteLine("  " + g.name + (g.active ? " on" : " off") + (text != null ? " \"" + text.text + "\"" : "")
                + (car != null && car.canControl ? " at " + g.transform.position : ""));
        }
    }

    // A new object holding the script, and an object named after each of the script's fields that point at an object or a text.
    static T Add<T>(string name) where T : MonoBehaviour, new()
    {
        T script = new GameObject(name).AddComponent<T>();
        // Each public GameObject or Text field gets a new object named after the field, so scripts
        // can toggle it and Print lists it.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, new GameObject(field.Name));
            else if (field.FieldType == typeof(Text))
                field.SetValue(script, new GameObject(field.Name).AddComponent<Text>());
        }
        return script;
    }

    static void MainMenu()
    {
        CarSpawner spawner = Add<CarSpawner>("CarSpawner");
        spawner.popup.SetActive(false);
        spawner.spawner = new GameObject("spawner").transform;
        spawner.names = new[] { "Pickup", "Jeep", "Hauler", "Ranger", "Crawler", "Tanker", "Monster" };
        // The cars leave the scene list at once, so they are neither updated, found nor printed;
        // only their Instantiate copies join the scene.
        spawner.selectableVehicles = spawner.names.Select(name =>
        {
            GameObject car = new GameObject(name);
            car.AddComponent<RCC_CarControllerV3>();
            Engine.objects.Remove(car);
            return car;
        }).ToArray();
        new GameObject("RCC_Camera").AddComponent<RCC_Camera>();
        Add<soundmute>("soundmute");
        Add<tutorial>("tutorial");
        camerarotatearound camera = Add<camerarotatearound>("Camera");
        // Three up and ten back puts the camera about 10.44 from the spawner at the origin, the
        // distance a test expects it to keep.
        camera.transform.position = new Vector3(0, 3, -10);
        camera.camerapivot = spawner.spawner;
        camera.speed = 2;
    }

    static void World1()
    {
        Add<LevelSelectScript>("LevelSelectScript").loading.SetActive(false);
        for (int i = 2; i <= LockLevel.levels; i++)
            new GameObject("LockedLevel" + i);
    }

    static void Level()
    {
        status level = Add<status>("status");
        level.gameObject.tag = "status";
        level.gameObject.AddComponent<AudioListener>();
        foreach (GameObject panel in new[] { level.GameWonp, level.GameLostp, level.GamePausep, level.Loading })
            panel.SetActive(false);
        new GameObject("Truck").AddComponent<CollisionDet>();
    }
}
