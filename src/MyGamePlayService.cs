/*
 * Connects the game to Google Play Games through Unity's Social API for sign-in, the leaderboard,
 * achievements and score posting. Each of the three auth methods builds a default client
 * configuration and initializes and activates PlayGamesPlatform so it becomes Social.Active. It
 * then sets the default leaderboard and authenticates. The show methods go through that path only
 * when the user is not signed in. Reporting methods return quietly when signed out, and
 * achievement unlocks are remembered in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MyGamePlayService : MonoBehaviour {

    public static void auth()
    {
        // Initialize and Activate must run before setDefaultLeaderBoard, whose cast needs
        // Social.Active to be the Play Games platform.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();

        setDefaultLeaderBoard();

        // The sign-in result is ignored here; later calls read localUser.authenticated instead.
        Social.localUser.Authenticate((bool success) =>
        {
        });
    }

    /// <summary>
    /// The cast throws InvalidCastException if Social.Active is not yet a PlayGamesPlatform, that
    /// is, before Activate.
    /// </summary>
    public static void setDefaultLeaderBoard()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI("LEADERBOARD_ID_PLACEHOLDER");
    }

    public static void authAndShowLeaderBoard()
    {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        setDefaultLeaderBoard();

        // Authenticate and register a ProcessAuthentication callback
        // This will prompt the user if they are not logged in
        Social.localUser.Authenticate((bool success) =>
        {
            // The leaderboard opens only on successful sign-in; on failure nothing is shown.
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
        });
    }

    public static void authAndShowArchivement()
    {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        setDefaultLeaderBoard();

        // Authenticate and register a ProcessAuthentication callback
        // This will prompt the user if they are not logged in
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ShowAchievementsUI();
            }
        });
    }

    public static void showLeaderBoard()
    {
        // A signed-out user triggers the full initialize, activate and sign-in sequence again.
        if (!Social.Active.localUser.authenticated)
        {
            authAndShowLeaderBoard();
        } else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public static void showArchivementUI()
    {
        if (!Social.Active.localUser.authenticated)
        {
            authAndShowArchivement();
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public static void reportArchivementWithCheck(string id)
    {
        string key = "archivement_" + id;
        // The flag is set only inside the success callback, so a failed report is retried on the
        // next call with the same id.
        if (PlayerPrefs.GetInt(key,0) == 0)
        {
            Social.ReportProgress(id, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt(key, 1);
                }
            });
        } else
        {
            // archivement has been completed
        }
    }

    public static void reportArchivement (int levelIndex = 0)
    {
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }

        // Only the listed counts unlock anything; 7 falls to default, while 10 reports its
        // achievement once.
        switch (levelIndex)
        {
            case 2: reportArchivementWithCheck("ACHIEVEMENT_ID_2_PLACEHOLDER"); break;
            case 5: reportArchivementWithCheck("ACHIEVEMENT_ID_5_PLACEHOLDER"); break;
            case 10: reportArchivementWithCheck("ACHIEVEMENT_ID_10_PLACEHOLDER"); break;
            case 15: reportArchivementWithCheck("ACHIEVEMENT_ID_15_PLACEHOLDER"); break;
            case 100: reportArchivementWithCheck("ACHIEVEMENT_ID_100_PLACEHOLDER"); break;
            case 500: reportArchivementWithCheck("ACHIEVEMENT_ID_500_PLACEHOLDER"); break;
            case 1000: reportArchivementWithCheck("ACHIEVEMENT_ID_1000_PLACEHOLDER"); break;
            case 2000: reportArchivementWithCheck("ACHIEVEMENT_ID_2000_PLACEHOLDER"); break;
            case 3000: reportArchivementWithCheck("ACHIEVEMENT_ID_3000_PLACEHOLDER"); break;
            default: break;
        }
    }

    public static void reportScore(int scoreNum = 0)
    {
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }

        // Posts to the same leaderboard id used as the UI default; the outcome is ignored.
        Social.ReportScore(scoreNum, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
        {
        });
    }

}
