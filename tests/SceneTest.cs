using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new player in a fresh world with the example's own scenes, plays through typed
/// commands and fails when any script threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
    static SceneTest()
    {
        Scenes.Register();
    }

    protected SceneTest()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        GooglePlayGames.PlayGamesPlatform.Reset();
        Config.gameMode = (int)enumGameMode.MODE_CAMPAIGN;
        Config.currentStage = 0;
        Config.isTutorial = false;
        PeltaLorAdsService.instance.isStartedAdsReward = false;
        UnityPurchasing.approvePurchases = false;
        UnityEngine.Random.InitState(1);
    }

    protected void load(string scene)
    {
        EngineHost.LoadScene(scene);
        EngineHost.RunFrame(1f / 60f);
    }

    /// <summary>Runs typed commands; a click fails the test when no such button is active.</summary>
    protected void run(params string[] lines)
    {
        foreach (string line in lines)
        {
            if (line.StartsWith("click "))
            {
                string buttons = " " + show().Split('\n')[1].Substring(8).Replace("[on]", "").Replace("[off]", "") + " ";
                Assert.Contains(" " + line.Substring(6) + " ", buttons);
            }
            Commands.Run(line);
        }
    }

    protected string show()
    {
        return Commands.Show();
    }

    protected bool logged(string part)
    {
        return EngineHost.log.Exists(l => l.Contains(part));
    }

    public void Dispose()
    {
        Assert.Empty(EngineHost.exceptions);
    }
}
