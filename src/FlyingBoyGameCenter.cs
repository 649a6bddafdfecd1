/*
 * Reports scores to one fixed leaderboard through Unity's Social API, and opens the leaderboard
 * view, using a single instance made on first use; a failed report is only logged.
 */
using UnityEngine;

/// <summary>
/// Game Center: the weekly score board.
/// </summary>
public class FlyingBoyGameCenter
{
    private const string LEADERBOARD_ID = "weekly_height";

    private static FlyingBoyGameCenter m_instance = null;

    public static FlyingBoyGameCenter Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new FlyingBoyGameCenter();
            }
            return m_instance;
        }
    }

    public void ReportScore(int score)
    {
        // The outcome arrives later through OnReportScore, and the int score widens to the long
        // that the API takes.
        Social.ReportScore(score, LEADERBOARD_ID, OnReportScore);
    }

    private void OnReportScore(bool isSuccess)
    {
        if(isSuccess == false)
        {
            Debug.Log("Game Center: score report failed");
        }
    }

    public void OpenLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
