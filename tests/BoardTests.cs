/*
 * Tests the leaderboard, read through Board, which gets a private Text array from LeaderBoard by
 * its field name ("names" or "scores") and returns its texts. The board has ten rows, and unused
 * rows read " --- ".
 */
using System.Linq;
using Xunit;

/// <summary>
/// The leaderboard as the animals fill it.
/// </summary>
public class BoardTests : SceneTest
{
    [Fact]
    public void TheBoardListsXpHighestFirstAndDropsADisabledAnimal()
    {
        Animal rival = Ais[0].animal;
        rival.name = "Rival";
        rival.XP = 20000;
        Ais[1].animal.XP = 100;

        Assert.Equal("Rival", Board("names")[0]);
        Assert.Equal("20000", Board("scores")[0]);
        // Placeholder rows are dropped before parsing, so only the filled rows have to be in
        // descending order.
        int[] shown = Board("scores").Where(s => s != " --- ").Select(int.Parse).ToArray();
        Assert.Equal(shown.OrderByDescending(s => s), shown);
        // Eight AIs are active and the player is still hidden, so at most eight rows are filled
        // and the tenth row stays a placeholder.
        Assert.Equal(" --- ", Board("names")[9]);

        rival.gameObject.SetActive(false);
        Assert.DoesNotContain("Rival", Board("names"));
    }

    [Fact]
    public void AFullBoardTakesOnlyAStrictlyHigherScoreAndANameKeepsItsBest()
    {
        LeaderBoard board = LeaderBoard.Instance;
        for (int i = 0; i < 10; i++)
            board.TryAddScoreToTopTable("P" + i, 100000 + i);

        // 100000 ties the lowest of the ten entries (P0), and a tie is not enough to get in.
        board.TryAddScoreToTopTable("Tie", 100000);
        Assert.DoesNotContain("Tie", Board("names"));

        board.TryAddScoreToTopTable("High", 200000);
        Assert.Equal("High", Board("names")[0]);
        Assert.DoesNotContain("P0", Board("names"));

        // P5 already holds 100005, so a lower score for the same name leaves that 100005 in place.
        board.TryAddScoreToTopTable("P5", 1);
        Assert.Equal("100005", Board("scores")[System.Array.IndexOf(Board("names"), "P5")]);
    }
}
