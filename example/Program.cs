/*
 * Drives the game from standard input: it builds the scene, runs one frame, then reads one command
 * per line until the stream ends. Commands act as a player would (typing a name, pressing play,
 * holding the joystick, tapping sprint), advance game time, or print what the screen shows. Time
 * moves only through wait, which steps the engine in fixed 1/60 s frames. Joystick axes set by
 * stick stay held across later waits until another stick command changes them.
 */
using System;
using System.Globalization;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scene, steps frames and passes the player's typed input on.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each frame advances the clock by this fixed step, so wait turns seconds into whole frames at
    /// 60 per second.
    /// </summary>
    const float FrameTime = 1 / 60f;

    public static void Main()
    {
        Scene.Build();
        // One frame runs before any command, so every behaviour woken by Build has had its Start
        // before the first command acts on it.
        Engine.Step(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits at the first space only, so a name like "Big Bob" keeps its space; an empty
            // line gives words[0] = "" and falls through to the help text.
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "name":
                    Ui.Instance.nameInput.text = rest;
                    break;
                case "play":
                    LevelManager.Instance.InitPlayer();
                    break;
                // The guard sends "stick 1" or "stick 1 0 0" to the help text rather than setting
                // only one axis.
                case "stick" when rest.Split(' ').Length == 2:
                    CnInputManager.SetAxis("Horizontal", Number(rest.Split(' ')[0]));
                    CnInputManager.SetAxis("Vertical", Number(rest.Split(' ')[1]));
                    break;
                case "sprint":
                    Ui.Instance.Accelerate_CLICK();
                    break;
                case "wait":
                    // The frame count is the seconds divided by 1/60, rounded down, so a negative,
                    // unparsable or under-one-frame value runs no frame at all.
                    for (int frames = (int)(Number(rest) / FrameTime); frames > 0; frames--)
                        Engine.Step(FrameTime);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: name TEXT | play | stick X Y | sprint | wait SECONDS | show");
                    break;
            }
        }
    }

    static float Number(string text)
    {
        // Reads a dot as the decimal point whatever the machine's culture; text that is not a
        // number counts as 0, so "stick a b" centres the stick.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0;
    }

    /// <summary>
    /// Prints what the screen shows.
    /// </summary>
    static void Show()
    {
        // A panel counts as open by its own active flag, not by whether its parent is active.
        Console.WriteLine("Panels open: " + string.Join(", ", PanelManager.Inst.panels.Where(p => p.activeSelf).Select(p => p.name)));
        Animal player = LevelManager.Instance.player.animal;
        Console.WriteLine(string.Format("Player '{0}': {1}, {2} XP, water {3:0.0}, health {4:0.0}, speed {5:0.0}, at {6}",
            player.textMesh.text, player.type, player.XP, player.Water, player.Health, player.moveSpeed, (Vector2)player.transform.position));
        Ui ui = Ui.Instance;
        Console.WriteLine(string.Format("XP: {0} [bar {1:0} of {2:0}..{3:0}]", ui.xpText.text, ui.xpSlider.value, ui.xpSlider.minValue, ui.xpSlider.maxValue));
        Console.WriteLine(string.Format("{0} [bar {1:0}]", ui.waterText.text, ui.waterSlider.value));
        LeaderBoard board = LeaderBoard.Instance;
        // The rows live in LeaderBoard's private arrays and are read by reflection; names is
        // indexed alongside scores, so it must hold at least as many rows (Scene builds 10 of
        // each).
        Text[] names = Scene.GetPrivate<Text[]>(board, "names"), scores = Scene.GetPrivate<Text[]>(board, "scores");
        Console.WriteLine("Leaderboard:");
        for (int i = 0; i < scores.Length; i++)
            Console.WriteLine(string.Format("  {0,2}. {1} {2}", i + 1, names[i].text, scores[i].text));
        Console.WriteLine("Nearby:");
        // Positions become Vector2, so the camera's z of -10 is dropped and the radius of 10 is
        // measured in the plane.
        Vector2 centre = Camera.main.transform.position;
        foreach (RigidMono thing in UnityEngine.Object.FindObjectsOfType<RigidMono>())
        {
            if (Vector2.Distance(thing.transform.position, centre) > 10)
                continue;
            // Food, water and the hole carry a RigidMono without an Animal, so they print their
            // type instead of an outline colour.
            Animal animal = thing.GetComponent<Animal>();
            Console.WriteLine(animal != null
                ? string.Format("  {0}: {1} at {2}, outline {3}", animal.name, animal.type, (Vector2)thing.transform.position, animal.outline.color)
                : string.Format("  {0}: {1} at {2}", thing.name, thing.type, (Vector2)thing.transform.position));
        }
    }
}
