/*
 * Tests the player's round through LevelManager, Ui and CnInputManager, stepping the engine in
 * 1/60-second frames through Run. Play shows the hidden player and leaves only the GamePlay panel
 * open. The name field writes the player's name. The joystick moves the player and the camera
 * follows. Sprint costs water and has a cooldown. Water drains each frame, and at zero the player
 * dies and GameOver opens two seconds later. The HUD sliders follow the player's XP and water.
 */
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's round: start, steering, sprint, thirst, death and the HUD.
/// </summary>
public class RoundTests : SceneTest
{
    [Fact]
    public void PlayShowsTheHiddenPlayerAndOpensOnlyGamePlay()
    {
        LevelManager level = LevelManager.Instance;
        Assert.Equal(8, level.ais.Count);
        // Eight AIs are spawned, at least two of them mice. The player is hidden until Play, and
        // only Menu is open.
        Assert.True(level.ais.Count(a => a.animal.type == AnimalType.Mouse) >= 2);
        Assert.False(level.player.gameObject.activeSelf);
        Assert.Equal(new[] { "Menu" }, OpenPanels());

        level.InitPlayer();

        Assert.True(level.player.gameObject.activeSelf);
        Assert.Equal(new[] { "GamePlay" }, OpenPanels());
    }

    [Fact]
    public void TheNameFieldShowsTheSavedNameAndPlayUsesTheTypedOne()
    {
        // SceneTest deletes PlayerPrefs.json, so the field shows the name saved on a fresh
        // install.
        Assert.Equal("MOB iO", Ui.Instance.nameInput.text);
        // Setting the text fires onValueChanged, which writes MyData.PlayerName.
        Ui.Instance.nameInput.text = "Kit";
        Assert.Equal("Kit", MyData.PlayerName);

        LevelManager.Instance.InitPlayer();
        // With 70 XP the player has a score, which is why the name can be checked on the board.
        LevelManager.Instance.player.animal.XP = 70;

        Assert.Equal("Kit", LevelManager.Instance.player.animal.textMesh.text);
        Assert.Contains("Kit", Board("names"));
    }

    [Fact]
    public void PlayAgainLabelsThePlayerWithTheNewName()
    {
        Animal player = PlayAlone();
        // At zero water the player dies. Pressing Play again relabels the same Animal with the
        // name typed in between.
        player.Water = 0;
        Ui.Instance.nameInput.text = "Second";

        LevelManager.Instance.InitPlayer();

        Assert.Equal("Second", player.textMesh.text);
    }

    [Fact]
    public void TheJoystickMovesAndTurnsThePlayerAndTheCameraFollows()
    {
        Animal player = PlayAlone();
        Vector3 start = player.transform.position;

        // Full forward on the stick for two seconds moves the player more than 3 units up with x
        // unchanged, turns it to face up and brings the camera within 2 units.
        CnInputManager.SetAxis("Vertical", 1);
        Run(2);

        Assert.True(player.transform.position.y > start.y + 3);
        Assert.Equal(start.x, player.transform.position.x, 0.01f);
        Assert.True(player.transform.up.y > 0.99f);
        Assert.True(Vector2.Distance(Camera.main.transform.position, player.transform.position) < 2);
    }

    [Fact]
    public void TheSprintButtonSetsSpeedSixteenForThreeWater()
    {
        Animal player = PlayAlone();
        // Three seconds go by before the first sprint, as a sprint within three seconds of the
        // last one is refused.
        Run(3);
        float water = player.Water;

        Ui.Instance.Accelerate_CLICK();

        // A sprint sets the speed to 16 and costs 3 water.
        Assert.Equal(16, player.moveSpeed);
        Assert.Equal(water - 3, player.Water, 0.001f);
    }

    [Fact]
    public void SprintIsRefusedWithinThreeSecondsAtFifteenWaterOrAboveCruiseSpeed()
    {
        Animal player = PlayAlone();
        Run(3);
        player.Accelerate();
        Run(0.5f);
        // Half a second after the first sprint the speed has already fallen below 3, and this
        // second press is refused.
        player.Accelerate();
        Assert.True(player.moveSpeed < 3);

        Run(3);
        // At 15 water the sprint is refused.
        player.Water = 15;
        player.Accelerate();
        Assert.True(player.moveSpeed < 3);

        player.Water = 50;
        // At 3.5, above the cruise speed, a sprint is refused and no water is taken.
        player.moveSpeed = 3.5f;
        player.Accelerate();
        Assert.Equal(3.5f, player.moveSpeed);
        Assert.Equal(50, player.Water);
    }

    [Fact]
    public void WaterDrainsSlowerUnderTwentyAndThriceAsFastForADragon()
    {
        Animal player = PlayAlone();
        player.Water = 50;
        Run(1);
        // At 50 water the drain is 0.5 per second. Under twenty it is 0.15 (10 becomes 9.85). A
        // Dragon at 16000 XP drains three times as fast, 1.5 (50 becomes 48.5).
        Assert.Equal(49.5f, player.Water, 0.02f);

        player.Water = 10;
        Run(1);
        Assert.Equal(9.85f, player.Water, 0.02f);

        player.XP = 16000;
        player.Water = 50;
        Run(1);
        Assert.Equal(48.5f, player.Water, 0.02f);
    }

    [Fact]
    public void AtNoWaterThePlayerDiesAndGameOverOpensTwoSecondsLater()
    {
        Animal player = PlayAlone();
        // 400 XP makes the player a Pig, so the pig effect plays at its death.
        player.XP = 400;
        var log = new StringWriter();
        // The console is captured for the game-over and ad lines. SceneTest's Dispose restores it.
        System.Console.SetOut(log);

        player.Water = 0;

        Assert.False(player.gameObject.activeSelf);
        Assert.True(Particles.Instance.pig[0].isPlaying);
        Assert.Contains("Gameplay / GameOver", log.ToString());
        Assert.Empty(OpenPanels());
        // GameOver must not open at 1.9 seconds but must be open at 2.1.
        Run(1.9f);
        Assert.Empty(OpenPanels());
        Run(0.2f);
        Assert.Equal(new[] { "GameOver" }, OpenPanels());
        Assert.Contains("Ad: would show", log.ToString());

        LevelManager.Instance.InitPlayer();
        // Play after a death starts again as a Mouse with 100 water. Health at zero also kills.
        Assert.Equal(AnimalType.Mouse, player.type);
        Assert.Equal(100, player.Water);
        player.Health = 0;
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void TheHudShowsXpWithinTheSpeciesAndLowWater()
    {
        Animal player = PlayAlone();
        Ui ui = Ui.Instance;

        player.XP = 400;
        // One frame is stepped so the HUD reads the new XP. For a Pig the slider spans its
        // species, from 350 to 1400.
        Engine.Step(1 / 60f);
        Assert.Equal(350, ui.xpSlider.minValue);
        Assert.Equal(1400, ui.xpSlider.maxValue);
        Assert.Equal("400 XP ( 1400 XP Next Animal 'Fox')", ui.xpText.text);

        player.Water = 31;
        Assert.Equal("Water", ui.waterText.text);
        player.Water = 30;
        // 31 water still shows "Water". At 30 and below the text turns to red "LOW water".
        Assert.Equal("LOW water", ui.waterText.text);
        Assert.Equal(Color.red, ui.waterText.color);
        // After two seconds the sliders have caught up with the player's values.
        Run(2);
        Assert.Equal(player.Water, ui.waterSlider.value, 0.1f);
        Assert.Equal(400, ui.xpSlider.value, 1f);

        player.XP = 15999;
        Engine.Step(1 / 60f);
        player.XP = 16000;
        Engine.Step(1 / 60f);
        // After the step at 16000, the Dragon, the text still shows the 15999 line, so reaching
        // the last species writes no new line.
        Assert.Equal("15999 XP ( 16000 XP Next Animal 'Dragon')", ui.xpText.text);
    }
}
