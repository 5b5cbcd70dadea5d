/*
 * Tests the AI opponents against a player that does not move. Beside takes the first AI, gives it
 * 60 XP, the first threshold in MyData's species table, and puts it 4 units to the right of the
 * player. The chase and flee tests then run one second of 60 frames and check whether that gap of
 * 4 has shrunk or grown. The thirst test sets Water to zero and asserts straight away, with no
 * frame stepped.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The AI opponents, each against the player standing still.
/// </summary>
public class AiTests : SceneTest
{
    static Ai Beside(Animal player)
    {
        Ai ai = Ais[0];
        ai.animal.XP = 60;
        ai.transform.position = player.transform.position + new Vector3(4, 0, 0);
        return ai;
    }

    [Fact]
    public void AnAiChasesASmallerAnimalInSight()
    {
        Animal player = PlayAlone();
        Ai ai = Beside(player);
        Run(1);
        Assert.True(Vector2.Distance(ai.transform.position, player.transform.position) < 3);
    }

    [Fact]
    public void AnAiFleesABiggerAnimalInSight()
    {
        Animal player = PlayAlone();
        // 400 XP makes the player a Pig, larger than the 60-XP AI, so the AI should move away and
        // end up more than 5 units off.
        player.XP = 400;
        Ai ai = Beside(player);
        Run(1);
        Assert.True(Vector2.Distance(ai.transform.position, player.transform.position) > 5);
    }

    [Fact]
    public void AnAiWithoutWaterComesBackElsewhereWithFullWater()
    {
        Ai ai = Ais[0];
        ai.animal.XP = 400;
        Vector3 before = ai.transform.position = new Vector3(0.5f, 40.5f, 0);

        ai.animal.Water = 0;

        Assert.True(ai.gameObject.activeSelf);
        Assert.Equal(100, ai.animal.Water);
        Assert.NotEqual(before, ai.transform.position);
        Assert.True(Particles.Instance.pig[0].isPlaying);
        // The death effect plays where the AI stood before it moved, not at the spot where it
        // comes back.
        Assert.Equal(before, Particles.Instance.pig[0].transform.position);
    }
}
