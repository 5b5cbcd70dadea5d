/*
 * Holds the best score per player name, capped at as many entries as there are name rows, and
 * redraws the UI rows in descending score order after each change. Each name keeps only its
 * highest score. When the board is full, a new name replaces the lowest entry only if its score is
 * strictly higher.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LeaderBoard : SingletonType<LeaderBoard>
{
    /// <summary>
    /// Sorted snapshot, rebuilt from topPlayers on every redraw.
    /// </summary>
    [HideInInspector]
    public List<TopCell> top;

    [SerializeField]
    private Text[] names = new Text[10];
    [SerializeField]
    private Text[] scores = new Text[10];
    [SerializeField]
    private int topLimit = 10;

    private Dictionary<string, int> topPlayers = new Dictionary<string, int>();

    void Start()
    {
        // The serialized limit is overridden so the board never holds more names than there are
        // rows.
        topLimit = names.Length;
        ResetTopTable();
    }

    public void ResetTopTable()
    {
        for (int i = 0; i < scores.Length; i++)
        {
            // Placeholder shown for an empty row.
            scores[i].text = " --- "; names[i].text = " --- ";
        }

    }

    public void TryAddScoreToTopTable(string playerName, int newVal)
    {
        if (topPlayers.Count == 0)
        {
            topPlayers.Add(playerName, newVal);
        }
        else
            if (topPlayers.ContainsKey(playerName))
        {
            // A player's lower or equal score never replaces their stored best.
            if (topPlayers[playerName] < newVal)
                topPlayers[playerName] = newVal;
        }
        else
                if (topPlayers.Count < topLimit)
            {
                topPlayers.Add(playerName, newVal);
            }
            else
            {
                // Scans for the lowest stored score. For example, with {A:10, B:5, C:8} full and D
                // arriving with 7, the low is 5 and B is replaced; D with 5 is ignored because the
                // test is strict.
                float lowScore = 9999999;
                foreach (KeyValuePair<string, int> player in topPlayers)
                {
                    if (player.Value < lowScore)
                        lowScore = player.Value;
                }
                if (newVal > lowScore)
                {
                    string lowPlayerName = string.Empty;

                    // On a tie for lowest, whichever matching entry the dictionary enumerates
                    // first is evicted.
                    foreach (KeyValuePair<string, int> player in topPlayers)
                    {
                        if (player.Value == lowScore)
                        {
                            lowPlayerName = player.Key;
                            break;
                        }
                    }
                    if (topPlayers.ContainsKey(lowPlayerName))
                    {
                        topPlayers.Remove(lowPlayerName);
                        topPlayers.Add(playerName, newVal);
                    }
                }
            }
        UpdateTopTable();
    }

    public void RemoveNameFromTable(string playerName)
    {
        if (topPlayers.Count == 0)
            return;
        if (topPlayers.ContainsKey(playerName))
        {
            topPlayers.Remove(playerName);
            UpdateTopTable();
        }
    }

    private void UpdateTopTable()
    {
        top = new List<TopCell>();
        foreach (KeyValuePair<string, int> player in topPlayers)
        {
            TopCell newTop = new TopCell(player.Key, player.Value);
            top.Add(newTop);
        }
        // CompareScore orders highest first; the order of equal scores is not fixed.
        top.Sort(TopCell.CompareScore);

        for (int i = 0; i < scores.Length; i++)
        {
            if (top.Count > i)
            {
                scores[i].text = string.Empty + top[i].Score;
                names[i].text = top[i].Name;
            }
            else
            {
                scores[i].text = " --- "; names[i].text = " --- ";
            }
        }
    }
}


public class TopCell
{
    public string Name { get; private set; }
    public int Score { get; private set; }

    public TopCell(string name, int score)
    {
        Name = name;
        Score = score;
    }

    public static int CompareScore(TopCell c1, TopCell c2)
    {
        // Arguments are swapped to get descending order.
        return c2.Score.CompareTo(c1.Score);
    }
}
