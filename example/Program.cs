// The start: does the engine's part for the game's scripts, on the stand-ins of stubs/. It builds the scene in
// code, runs the lifecycle, then takes one command a line from standard input (README.md lists them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Build runs Engine.Load, which sends Awake and OnEnable once the scene is made; Wait(0)
        // then only sends Start, since its first check finds 0 + 0.02 past the end of 0 and
        // returns before any step.
        Build();
        Engine.Wait(0);
        Console.WriteLine("stage: " + GameController.instance.stateOfTheGame);
        // Reads until standard input ends, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Runs of spaces make no empty words, so a blank or space-only line is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count == 0)
                continue;
            // Any failure of a command, from a bad number to a script's exception, is printed and
            // the loop goes on; InnerException takes the message from inside the
            // TargetInvocationException that a reflected call wraps around it.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine((e.InnerException ?? e).Message); }
            Console.WriteLine("stage: " + GameController.instance.stateOfTheGame);
        }
    }

    // The scene, as the engine would load it: one object a role, its scripts on it and their fields set.
    public static void Build()
    {
        // Load resets the engine first, and while this lambda runs AddComponent wakes nothing, so
        // every field set below is in place before Awake and OnEnable reach the scripts.
        Engine.Load(() =>
        {
            // Scripts start in this order: the banner is requested before GameController hides it in waitingToStart.
            var ads = Make("AdsManager").AddComponent<AdsManager>();
            ads.useBanner = ads.useRewardedVideo = true;
            ads.adCounter = 3;
            Make("AdRemover").AddComponent<AdRemover>();
            var game = Make("GameController");
            game.AddComponent<GameController>().uiPanels =
                new[] { "WaitingToStartPanel", "IngamePanel", "OneMoreChancePanel", "GameoverPanel" }.Select(n => Make(n)).ToList();
            game.AddComponent<Leaderboard>();
            var levels = Make("LevelManager").AddComponent<LevelManager>();
            // LevelManager reads these by saved level minus one, so only levels 1 and 2 have an
            // entry: level 2 gives SliceLevel2 and the colour (1, 0.8, 0).
            levels.sliceMaterials = new List<Material> { new Material { name = "SliceLevel1" }, new Material { name = "SliceLevel2" } };
            levels.bubbleColors = new List<Color> { new Color(1, 1, 1), new Color(1, 0.8f, 0) };

            var player = Make("Player");
            player.AddComponent<PlayerController>().swoosh = new AudioClip { name = "swoosh" };
            player.AddComponent<AnimationEvents>();
            player.AddComponent<CanHitTheFruit>();
            player.AddComponent<AudioSource>();
            player.AddComponent<Rigidbody>();
            var cam = Make("Main Camera");
            cam.transform.position = new Vector3(0, 2, -10);
            cam.AddComponent<CompleteCameraController>().player = player;
            // Disabled while loading, so no OnDisable is sent; on activation the script gets Awake
            // but no OnEnable, and no shake runs until Slice.shakeCamera enables it.
            cam.AddComponent<CameraShake>().enabled = false;
            var shaker = Make("Shaker").AddComponent<CameraShakeScriptForObject>();
            shaker.mainCam = cam;
            shaker.levelCompleteFade = Make("LevelCompleteFade", null, false);
            var slice = Make("Slice").AddComponent<Slice>();
            slice.mainCam = cam;
            // Starts inactive; Slice.itsBoss is what activates it.
            slice.bossLabel = Make("BossLabel", null, false);

            var enemies = Make("Enemies");
            enemies.AddComponent<ActivateColliderOnEnemies>();
            for (int i = 1; i <= 3; i++)
                Make("Enemy" + i, enemies, i < 3).AddComponent<SphereCollider>().enabled = false;
            var fruit = Make("Fruit");
            for (int i = 1; i <= 8; i++)
            {
                var piece = Make("Piece" + i, fruit);
                piece.AddComponent<ApplyForce>();
                var body = piece.AddComponent<Rigidbody>();
                // Rigidbody.Step and AddRelativeForce both skip kinematic bodies, so the pieces
                // hold still until something clears isKinematic.
                body.isKinematic = true;
                body.useGravity = false;
                piece.AddComponent<BoxCollider>().isTrigger = true;
                piece.AddComponent<MeshRenderer>();
                Make("Piece" + i + "Inside", piece, false);
            }
            Make("Board").tag = "fruitSlice";

            var background = Make("Background");
            background.AddComponent<MeshFilter>().mesh.vertices = new Vector3[4];
            background.AddComponent<Gradiant2>().colorsList = new List<Gradiant2.GradiantColors>
            {
                new Gradiant2.GradiantColors { bottomColor = new Color(1, 0, 0), topColor = new Color(0, 0, 1) },
                new Gradiant2.GradiantColors { bottomColor = new Color(0, 1, 0), topColor = new Color(1, 1, 0) }
            };
            var bubbles = Make("Bubbles");
            bubbles.AddComponent<ParticleSystem>();
            bubbles.AddComponent<FloatingBubblesColorSetting>();
        });
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before SetActive, so SetActive reads the parent's state; during Load
        // it sends nothing either way, as Wake returns while loading.
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    // Takes the object that the first words name; a name may hold spaces, as "Main Camera" does.
    static GameObject Take(List<string> words)
    {
        // Tries the longest run of words first: for ["Main", "Camera", "x"] it tries all three,
        // then "Main Camera", which matches and leaves ["x"].
        for (int n = words.Count; n > 0; n--)
        {
            // Find gives the first object of that name in creation order, so of two objects with
            // one name only the first can be reached.
            var go = Engine.objects.Find(o => o.name == string.Join(" ", words.Take(n)));
            if (go != null)
            {
                words.RemoveRange(0, n);
                return go;
            }
        }
        throw new ArgumentException("no object " + string.Join(" ", words));
    }

    static void Run(List<string> words)
    {
        // A missing number after wait throws on words[1], and Main reports it.
        if (words[0] == "wait")
            Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "collide" && words.Remove("collide"))
            Engine.Collide(Take(words), Take(words));
        else if (words[0] == "show" && words.Remove("show"))
            Show(Take(words));
        else
            Call(Take(words), words[0], words.Skip(1).ToArray());
    }

    // As a button does: the method on the first of the object's scripts that has it.
    static void Call(GameObject go, string methodName, string[] arguments)
    {
        // GetMethod without flags finds only public methods, and it throws AmbiguousMatchException
        // when a type has overloads of that name.
        var script = go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(methodName) != null)
            ?? throw new ArgumentException(go.name + " has no method " + methodName);
        var method = script.GetType().GetMethod(methodName);
        // Arguments pair with parameters by position: enums are parsed by name, the rest converted
        // with the invariant culture; too few arguments throw, and extra ones are ignored.
        var values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, arguments[i])
            : Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Called directly, not through Engine's guard, so a script's exception reaches Main
        // wrapped in TargetInvocationException.
        var result = method.Invoke(script, values);
        // Only results are printed, as in "LevelManager.getCurrentLevelForMaterials: 1".
        if (method.ReturnType != typeof(void))
            Console.WriteLine(script.GetType().Name + "." + methodName + ": " + result);
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + ": active " + go.activeSelf + ", position " + go.transform.position);
        // Transform is a component too, so its position, angles and parent are listed along with
        // the scripts' fields.
        foreach (var c in go.GetComponents<Component>())
            foreach (var member in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && m.DeclaringType.IsSubclassOf(typeof(Component))))
            {
                var value = member is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)member).GetValue(c);
                // Lists print their items joined by commas; other values print through ToString.
                Console.WriteLine("  " + c.GetType().Name + "." + member.Name + " = "
                    + (value is IList list ? string.Join(", ", list.Cast<object>()) : value));
            }
    }
}
