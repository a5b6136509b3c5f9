// The host that starts the game: it does Unity's part for the game's scripts, on the stand-ins of
// stubs/. It makes each scene's objects and wires their fields as the editor holds them, runs the
// frames, and hands the scripts the player's input, read one command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game from standard input: Host.Start loads the first scene, then each line read goes to
// Host.Run until the input ends or a command ends the game. Host's static constructor registers
// three scene builders with Engine: Menu, MainGame and Options, in that order. Each builder
// creates its objects and sets their fields the way the editor would. Run turns one command line
// into an action, and Engine.Frame performs that action. Show prints the active scene together
// with the audio state that RuntimeManager holds.
Host.Start();
string line;
// The && stops at end of input before Run is called, and also stops once Run reports that the game
// has quit.
while ((line = Console.ReadLine()) != null && Host.Run(line)) { }
Application.Quit();

public class Button : MonoBehaviour
{
    /// <summary>
    /// This is a plain delegate, which the "click" command calls directly.
    /// </summary>
    public Action onClick;
}

public static class Host
{
    /// <summary>
    /// A static constructor runs before the first access to Host, so the scenes are registered
    /// before Start calls Engine.Load(0).
    /// </summary>
    static Host()
    {
        Engine.scenes.Add(("Menu", Menu));
        Engine.scenes.Add(("MainGame", MainGame));
        Engine.scenes.Add(("Options", Options));
    }

    // A launch: time runs and scene 0 loads.
    public static void Start()
    {
        // This keeps the numbers that Show formats written with a dot, whatever the machine's
        // locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Time.timeScale = 1f;
        Engine.Load(0);
    }

    // Follows one command, which takes effect in the frame that it runs; false once the game quits.
    public static bool Run(string line)
    {
        // Blank runs are dropped, so an empty or all-space line gives no words and hits the null
        // case below.
        var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument throws IndexOutOfRangeException and a malformed number throws
        // FormatException; the catch below turns both into a message.
        float N(int i) => float.Parse(p[i], CultureInfo.InvariantCulture);
        Action Finger(TouchPhase phase)
        {
            // The arguments are parsed now, inside the try, and only the call to Input.SetTouch is
            // left to run in the frame.
            var (finger, position) = (int.Parse(p[1]), new Vector2(N(2), N(3)));
            return () => Input.SetTouch(finger, position, phase);
        }
        Action input;
        try
        {
            switch (p.FirstOrDefault())
            {
                case null: return true;
                case "show": Show(); return true;
                case "wait":
                    // The given seconds become 0.02-second frames. For example, "wait 1" runs 50
                    // frames, while "wait 0.01" rounds to 0 and runs none. Waiting stops early
                    // once a quit is requested.
                    for (var frames = Math.Round(N(1) / 0.02); frames > 0 && !Application.quitRequested; frames--) Engine.Frame();
                    return Running();
                case "touch": input = Finger(TouchPhase.Began); break;
                case "move": input = Finger(TouchPhase.Moved); break;
                case "release": input = Finger(TouchPhase.Ended); break;
                case "tilt":
                    var tilt = N(1);
                    input = () => Input.acceleration = new Vector3(0, tilt, 0);
                    break;
                case "back": input = () => Input.Press(KeyCode.Escape); break;
                // The label is built here, so a missing name fails inside the try rather than
                // later during the frame.
                case "click": input = On("button " + p[1], g => g.name == p[1] && g.GetComponent<Button>() != null, g => g.GetComponent<Button>().onClick()); break;
                case "slider":
                    var value = N(2);
                    input = On("slider " + p[1], g => g.tag == p[1] && g.GetComponent<Slider>() != null, g => g.GetComponent<Slider>().value = value);
                    break;
                // Any word other than "on" turns the toggle off.
                case "toggle": input = On("Toggle", g => g.GetComponent<Toggle>() != null, g => g.GetComponent<Toggle>().isOn = p[1] == "on"); break;
                // This passes the Player's collider, as though the player had entered the named
                // object's trigger.
                case "hit": input = On(p[1], g => g.name == p[1], g => Engine.Send(g, "OnTriggerEnter2D", GameObject.FindWithTag("Player").GetComponent<Collider2D>())); break;
                case "offscreen": input = On(p[1], g => g.name == p[1], g => Engine.Send(g, "OnBecameInvisible")); break;
                default: Console.WriteLine("unknown command: " + line); return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("can't follow: " + line);
            return true;
        }
        Engine.Frame(input);
        return Running();
    }

    // The command's effect on the active object that it names, or a message when there is none.
    static Action On(string name, Func<GameObject, bool> fits, Action<GameObject> effect) => () =>
    {
        // The lookup happens when the action runs, so it sees the objects as they are at that
        // moment. If several objects match, the first in Engine.Objects order wins.
        var g = Engine.Objects.FirstOrDefault(fits);
        if (g == null) Console.WriteLine("no active " + name);
        else effect(g);
    };

    static bool Running()
    {
        if (!Application.quitRequested) return true;
        // The flag is cleared once the quit is reported, so the message is printed only once.
        Application.quitRequested = false;
        Console.WriteLine("the game quits");
        return false;
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var g in Engine.Objects)
        {
            var text = g.GetComponent<TextMeshProUGUI>();
            var animator = g.GetComponent<Animator>();
            var line = "  " + g.name;
            // Line breaks are replaced so each object stays on one output line, and disabled text
            // is left out.
            if (text != null && text.enabled) line += ": " + text.text.Replace("\n", " | ");
            // For example, a height of 1.5 is printed as y=1.50.
            if (g.tag == "Player") line += $" y={g.transform.position.y:0.00} rotation={g.transform.eulerAngles.z:0.0}";
            // Only the animator's bools that are true are listed, by name.
            if (animator != null) line += string.Concat(animator.bools.Where(b => b.Value).Select(b => " " + b.Key));
            Console.WriteLine(line);
        }
        foreach (var e in RuntimeManager.instances)
            Console.WriteLine($"  {e.path}{(e.started ? " started" : "")} {string.Join(" ", e.parameters.Select(q => q.Key + "=" + q.Value))} cues={e.cues}");
        // Buses are listed sorted by path. The volume shows up to three decimals, so 0.5 prints as
        // 0.5.
        foreach (var b in RuntimeManager.buses.Values) Console.WriteLine($"  {b.path} volume={b.volume:0.###}{(b.mute ? " muted" : "")}");
    }

    static GameObject Make(string name, string tag = "Untagged") => new GameObject(name) { tag = tag };

    static GameObject MakeButton(string name, Action onClick)
    {
        var g = Make(name);
        g.AddComponent<Button>().onClick = onClick;
        return g;
    }

    /// <summary>
    /// This is the template that the spawner copies, carrying FishGameOver.
    /// </summary>
    static GameObject Fish(string name)
    {
        var fish = Engine.Prefab(name);
        fish.AddComponent<FishGameOver>();
        return fish;
    }

    static void Menu()
    {
        Make("Music").AddComponent<MusicManager>().fmodEvent = "event:/Music";
        Make("SFX").AddComponent<SFXManager>();
        Make("ControlManager").AddComponent<ControlManager>();
        var changer = Make("SceneChanger").AddComponent<SceneChanger>();
        MakeButton("Play", () => changer.SceneLoader(1));
        MakeButton("Options", () => changer.SceneLoader(2));
    }

    static void MainGame()
    {
        Make("Main Camera", "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var player = Make("Player", "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        var accel = player.AddComponent<AccelController>();
        var touch = player.AddComponent<TouchController>();
        var body = Make("PlayerBody");
        // Parenting the body to the player makes the body move with the player.
        body.transform.parent = player.transform;
        body.AddComponent<Animator>();
        body.AddComponent<AnimationManager>();
        var score = Make("Score");
        score.AddComponent<Score>().Texto = score.AddComponent<TextMeshProUGUI>();
        var timer = Make("Timer");
        timer.AddComponent<Timer>().texto = timer.AddComponent<TextMeshProUGUI>();
        var spawner = Make("Spawner").AddComponent<Spawner>();
        spawner.transform.position = new Vector3(10, 0, 0);
        spawner.peixeBaixo = Fish("FishLow");
        spawner.peixeMedio = Fish("FishMid");
        spawner.peixeAlto = Fish("FishHigh");
        Make("Obstacle").AddComponent<TriggerGameOver>();
        var limit = Make("TimeLimit").AddComponent<TimeLimit>();
        var table = Make("HighScore");
        // The high-score table starts inactive. The scripts reach it only through the tabelaHS
        // field set below.
        table.SetActive(false);
        var highScore = table.AddComponent<HighScore>();
        highScore.Texto = table.AddComponent<TextMeshProUGUI>();
        highScore.textoScore = score;
        highScore.textoTempo = timer;
        var changer = Make("SceneChanger").AddComponent<SceneChanger>();
        // The variable is declared before the lambda that captures it, because ReloadMusic lives
        // on the very button the lambda belongs to. It is assigned before any click can happen.
        ReloadMusic reload = null;
        var replay = MakeButton("Replay", () => { reload.ArrumarMusica(); changer.SceneLoader(1); });
        reload = replay.AddComponent<ReloadMusic>();
        var warning = Make("NoTouchWarning");
        warning.SetActive(false);
        // Each pair gives a field name and the object that the editor would drag into that field.
        var fields = new (string, GameObject)[]
        {
            ("pause", MakeButton("Pause", accel.Pausar)), ("play", MakeButton("Resume", accel.Continuar)),
            ("tabelaHS", table), ("btnMainMenu", MakeButton("MainMenu", () => changer.SceneLoader(0))), ("btnReplay", replay),
            ("timer", timer), ("txtPontos", score), ("avisoSemToque", warning),
        };
        foreach (var script in new MonoBehaviour[] { accel, touch, limit })
            foreach (var (field, value) in fields) script.GetType().GetField(field)?.SetValue(script, value);
    }

    static void Options()
    {
        foreach (var tag in new[] { "SliderMusic", "SliderSFX" })
        {
            // The tag is also the name, and the "slider" command looks sliders up by tag.
            var slider = Make(tag, tag).AddComponent<Slider>();
            // Both sliders span -65 to 10.
            slider.minValue = -65;
            slider.maxValue = 10;
        }
        Make("Toggle").AddComponent<Toggle>();
        var changer = Make("SceneChanger").AddComponent<SceneChanger>();
        MakeButton("Back", () => changer.SceneLoader(0));
    }
}
