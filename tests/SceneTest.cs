using System;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene that the start builds, on a fresh install, and unloads it after.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        File.Delete("PlayerPrefs.json");
        Scene.Build();
        Engine.Step(1 / 60f);
    }

    public void Dispose()
    {
        Engine.Unload();
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        Console.SetOut(console);
    }

    protected static void Run(float seconds)
    {
        for (int frames = (int)Math.Round(seconds * 60); frames > 0; frames--)
            Engine.Step(1 / 60f);
    }

    protected static Ai[] Ais { get { return LevelManager.Instance.ais.ToArray(); } }

    /// <summary>
    /// Puts the AIs far off the level and out of each other's sight, standing still.
    /// </summary>
    protected static void SendAisAway()
    {
        for (int i = 0; i < Ais.Length; i++)
        {
            Ais[i].transform.position = new Vector3(100 + 20 * i, 100, 0);
            Ais[i].animal.rigidMon.rigid.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Presses Play and puts the player off the level, where nothing else is.
    /// </summary>
    protected static Animal PlayAlone()
    {
        LevelManager.Instance.InitPlayer();
        SendAisAway();
        Animal player = LevelManager.Instance.player.animal;
        player.transform.position = new Vector3(0, 25, 0);
        Engine.Step(1 / 60f);
        return player;
    }

    protected static string[] OpenPanels()
    {
        return PanelManager.Inst.panels.Where(p => p.activeSelf).Select(p => p.name).ToArray();
    }

    protected static string[] Board(string column)
    {
        return Scene.GetPrivate<Text[]>(LeaderBoard.Instance, column).Select(t => t.text).ToArray();
    }

    protected static Bunch BunchOf(iType type)
    {
        return UnityEngine.Object.FindObjectsOfType<Bunch>().First(b => b.itemPrefab.type == type);
    }
}
