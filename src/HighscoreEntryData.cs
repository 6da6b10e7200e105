/*
 * One row of a friend highscore table, with ranks, scores and the player's all-time best.
 */
using UnityEngine;

public class HighscoreEntryData
{
    public string playerOnlineID;
    public string playerName;

    public int currentRank;
    public int lastRank;

    public int currentScore;
    public int lastScore;

    public int bestScore;

    public bool useLastScore;
}
