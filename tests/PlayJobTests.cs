/*
 * Plays the stage select, tutorial and game scenes through typed clicks, keys and waits, then
 * checks the text dump from show(), the scene name, Time.timeScale and static state on Config,
 * Player, PowerManager and StatisticManager. Small helpers place enemies at a set distance from
 * the player, read the Meter and Coins lines back from the dump, and find the boss among root
 * objects. Each test sets any Config values before load so the scene starts from them, and works
 * in the fresh world the base class gives it.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayJobTests : SceneTest
{
    [Fact]
    public void StageSelectWorldsLockedAndOpenStages()
    {
        // With maxStageAvailable 7 the select screen opens on the second world page with Stage8
        // playable and Stage9 locked, so the stage labels run one ahead of the stored value.
        Config.maxStageAvailable = 7;
        load("StageSelect");
        string s = show();
        Assert.Contains("World: WORLD #2", s);
        Assert.Contains("Background: bg/bg1", s);
        Assert.Contains(" Stage8 ", s);
        Assert.Contains(" Stage9(locked) ", s);
        run("click PrevWorld");
        s = show();
        Assert.Contains("World: WORLD #1", s);
        Assert.Contains("Background: bg/bg0", s);
        Assert.Contains(" Stage1 ", s);
        run("click Back");
        Assert.Equal("Title", EngineHost.sceneName);
        load("StageSelect");
        // Clicking Stage8 stores 7 as currentStage, the same one-behind numbering as
        // maxStageAvailable.
        run("click Stage8");
        Assert.Equal("Game", EngineHost.sceneName);
        Assert.Equal(7, Config.currentStage);
    }

    [Fact]
    public void StageSelectAfterTheLastStageShowsTheLastWorld()
    {
        // Even at 12 the screen stays on world 2, with Stage12 open.
        Config.maxStageAvailable = 12;
        load("StageSelect");
        Assert.Contains("World: WORLD #2", show());
        Assert.Contains(" Stage12 ", show());
    }

    [Fact]
    public void TutorialStepsAndRememberedAsPlayed()
    {
        Config.setGameModeSurvival();
        load("Tutorial");
        // The two jumps 0.3 s apart and the waits carry the tutorial to its next prompt; timeScale
        // 0 shows the scene is held until the asked button is clicked.
        run("wait 1", "click Jump", "wait 0.3", "click Jump", "wait 4");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Instruction: Tap SWORD", show());
        run("click Sword", "wait 4");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Instruction: Tap SHURIKEN", show());
        run("click Shuriken", "wait 4");
        // One thrown shuriken takes the stock from 50 to 49.
        Assert.Contains("Shurikens: 49", show());
        run("click Skill1", "wait 3", "click Skill2", "wait 2");
        Assert.True(Player.instance.isGodMode());
        Assert.Contains("Instruction: Well done!", show());
        // The tutorial counts as played only once Next is clicked, not when the last step is
        // reached.
        Assert.False(Config.isPlayedTutorial());
        run("click Next");
        Assert.Equal("Game", EngineHost.sceneName);
        Assert.True(Config.isPlayedTutorial());
    }

    [Fact]
    public void RunMetersPlatformsEnemiesFlyers()
    {
        Config.setGameModeSurvival();
        load("Game");
        run("wait 4");
        // Four seconds of running gives 10 to 30 meters; 18 seconds more must add over 90 meters
        // and remove the starting platform.
        int first = meter();
        Assert.InRange(first, 10, 30);
        Assert.True(has("Flyer1(Clone)"));
        Assert.True(has("Starter(Clone)"));
        run("wait 18");
        Assert.True(meter() > first + 90);
        Assert.False(has("Starter(Clone)"));
        // Root-level objects with PlatformBackground are the live platforms; exactly two remain,
        // and enemies are placed as children of the second one.
        var platforms = EngineHost.objects.FindAll(o => o.GetComponent<PlatformBackground>() != null && o.transform.parent == null);
        Assert.Equal(2, platforms.Count);
        Assert.True(EngineHost.objects.Exists(o => o.GetComponent<Enemy>() != null && o.transform.parent == platforms[1].transform));
    }

    [Fact]
    public void AttacksHitsCombosCoinsAndPower()
    {
        Config.setGameModeSurvival();
        load("Game");
        run("wait 1");
        // An archer 1.5 and a stand man 2 units ahead are both in sword reach, so one swing gives
        // a two-kill combo worth 14 coins.
        ahead(EnemyManager.instance.archerPrefabs[0], 1.5f);
        ahead(EnemyManager.instance.standManPrefabs[0], 2f);
        run("click Sword", "wait 0.5");
        Assert.Contains("Combo: 2 kills combo", show());
        Assert.Contains("Coins: 14", show());
        ahead(EnemyManager.instance.archerPrefabs[0], 6f);
        // An archer 6 units ahead is out of sword reach; the shuriken kills it for one shuriken
        // and 2 coins (14 to 16).
        run("click Shuriken", "wait 1");
        Assert.Contains("Shurikens: 49", show());
        Assert.Contains("Coins: 16", show());
        // Power costs traced on the bar: Skill1 takes 0.10 (1.00 to 0.90), Skill3 takes 0.60 (to
        // 0.30), and Skill2 is refused at 0.30 with no god mode and no change; after refill it
        // takes 0.40, leaving 0.60.
        run("click Skill1");
        Assert.Contains("PowerBar: 0.90", show());
        run("click Skill3");
        Assert.Contains("PowerBar: 0.30", show());
        run("click Skill2");
        Assert.Contains("PowerBar: 0.30", show());
        Assert.False(Player.instance.isGodMode());
        PowerManager.instance.refill();
        run("click Skill2");
        Assert.True(Player.instance.isGodMode());
        Assert.Contains("PowerBar: 0.60", show());
        // During god mode the button line holds only Pause, and a stand man met then still pays 2
        // coins (16 to 18); five seconds later god mode is over and Skill3 shows again.
        Assert.Contains("buttons: Pause\n", show());
        ahead(EnemyManager.instance.standManPrefabs[0], 3f);
        run("wait 1");
        Assert.Contains("Coins: 18", show());
        run("wait 5");
        Assert.False(Player.instance.isGodMode());
        Assert.Contains(" Skill3", show());
    }

    [Fact]
    public void EnemiesHurtDeathAndFallEndTheRun()
    {
        Config.setGameModeSurvival();
        // Share index 4 skips the share prompt, so a death goes straight to the result screen.
        PlayerPrefs.SetInt("share_index", 4);
        load("Game");
        run("wait 1");
        // Damage: an archer 8 units ahead costs 0.05 of life, a stand man 4 ahead costs 0.10, and
        // nine more stand men empty the bar.
        ahead(EnemyManager.instance.archerPrefabs[0], 8f);
        run("wait 1");
        Assert.Contains("LifeBar: 0.95", show());
        ahead(EnemyManager.instance.standManPrefabs[0], 4f);
        run("wait 1");
        Assert.Contains("LifeBar: 0.85", show());
        crowd(9);
        Assert.Contains("LifeBar: 0.00", show());
        float x = Player.instance.getX();
        // After death Skill1 neither moves the player (to one decimal place) nor spends power.
        run("click Skill1", "wait 2");
        Assert.Equal(x, Player.instance.getX(), 1);
        Assert.Contains("PowerBar: 1.00", show());
        Assert.Contains("Result: GAME OVER", show());
        load("Game");
        run("wait 1");
        // Dropping the player to y -8 ends the run by falling while life is still full.
        Player.instance.transform.position = new Vector3(Player.instance.getX(), -8, 0);
        run("wait 3");
        Assert.Contains("Result: GAME OVER", show());
        Assert.Contains("LifeBar: 1.00", show());
    }

    [Fact]
    public void BossesSurvivalAndCampaign()
    {
        Config.setGameModeSurvival();
        load("Game");
        // In survival the first boss is out by 18 s; health 1 makes any hit lethal.
        run("wait 18");
        Assert.Equal("Boss(Clone)", boss().name);
        Assert.Contains("BossHealthBar: 1.00", show());
        boss().health = 1;
        int before = coins();
        run("wait 2.5", "click Skill2", "wait 2");
        Assert.Null(boss());
        Assert.DoesNotContain("BossHealthBar", show());
        // A boss kill pays at least 60 coins; no boss follows for 14 s, and the next, Boss1, shows
        // after a jump and 4 s.
        Assert.True(coins() >= before + 60);
        run("wait 14");
        Assert.Null(boss());
        run("click Jump", "wait 4");
        Assert.Equal("Boss1(Clone)", boss().name);
        Assert.Contains("BossHealthBar: 1.00", show());
        boss().health = 1;
        int bosses = StatisticManager.numOfBoss;
        // Two darts hitting the boss in the same frame kill it but raise numOfBoss by one only, so
        // one death is counted once.
        for (int i = 0; i < 2; i++)
        {
            UnityEngine.Object.Instantiate(Player.instance.dartPrefabs[0], boss().transform.position, Quaternion.identity);
        }
        run("wait 0.1");
        Assert.Null(boss());
        Assert.Equal(bosses + 1, StatisticManager.numOfBoss);

        Config.setGameModeCampaign();
        // currentStage 1 is the second stage; beating its Boss1 raises maxStageAvailable to 2, and
        // YOU WIN shows only after the missions panel is closed.
        Config.currentStage = 1;
        load("Game");
        run("wait 22");
        Assert.Equal("Boss1(Clone)", boss().name);
        boss().health = 1;
        run("click Jump", "wait 0.35", "click Skill3", "wait 2");
        Assert.Null(boss());
        Assert.Equal(2, Config.maxStageAvailable);
        run("wait 2", "click CloseMissions");
        Assert.Contains("Result: YOU WIN", show());
    }

    [Fact]
    public void EndShareScorePanelReplayHomeAds()
    {
        Config.setGameModeSurvival();
        Config.setTotalCoin(100);
        load("Game");
        run("wait 1");
        ahead(EnemyManager.instance.archerPrefabs[0], 1.5f);
        // This sword kill earns the 2 run coins that later show as RunCoins and lift TotalCoins
        // from 100 to 102.
        run("click Sword", "wait 0.5");
        crowd(10);
        float x = Player.instance.getX();
        // With share index at its default, the first death offers the share prompt; sharing logs
        // the page URL, refills life and resumes the run, so the player covers over 5 units in 2
        // s.
        Assert.Contains("ShareInfo: Share us on facebook to continue fighting", show());
        run("click Share", "wait 1");
        Assert.True(logged("[url] " + Config.facebookShareURL));
        Assert.Contains("LifeBar: 1.00", show());
        run("wait 2");
        Assert.True(Player.instance.getX() > x + 5);
        crowd(10);
        run("wait 1");
        string s = show();
        Assert.Contains("Result: GAME OVER", s);
        Assert.Contains("RunCoins: 2", s);
        Assert.Contains("TotalCoins: 102", s);
        Assert.True(Config.getBestRun() > 20);
        Assert.Contains("RunMeter: " + Config.getBestRun() + " m", s);
        Assert.Contains("BestRun: " + Config.getBestRun() + " m", s);
        Assert.Equal(102, Config.getTotalCoin());
        // The first game over logs no interstitial; after Replay (coins back to 0) a death
        // dismissed with Skip does log one.
        Assert.False(logged("[ad]"));
        run("click Replay");
        Assert.Contains("Coins: 0", show());
        run("wait 1");
        crowd(10);
        run("click Skip", "wait 2");
        Assert.Contains("Result: GAME OVER", show());
        Assert.True(logged("[ad] interstitial"));
        run("click Menu");
        Assert.Equal("Title", EngineHost.sceneName);
    }

    [Fact]
    public void PausePanelContinueRestartHome()
    {
        load("Game");
        // While paused, W, E and Space do nothing: position, power and shuriken stock stay put and
        // timeScale stays 0.
        run("wait 1", "click Pause", "key W", "key E", "key Space");
        float x = Player.instance.getX(), y = Player.instance.transform.position.y;
        run("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(x, Player.instance.getX());
        Assert.Contains("PowerBar: 1.00\nShurikens: 50", show());
        // Continue keeps the player's height; at 0.2 s only y is checked, and timeScale is back to
        // 1 by 1 s after the click.
        run("click Continue", "wait 0.2");
        Assert.Equal(y, Player.instance.transform.position.y, 1);
        run("wait 0.8");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player.instance.getX() > x + 3);
        // Restart puts the player behind the paused x, and both Restart and Home leave timeScale
        // at 1.
        run("click Pause", "click Restart", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player.instance.getX() < x);
        run("click Pause", "click Home");
        Assert.Equal("Title", EngineHost.sceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Spawns swordMen stand men 4 units ahead and waits 2 s before the caller checks; 9 or 10 of
    /// them empty a full life bar in these tests.
    /// </summary>
    void crowd(int swordMen)
    {
        for (int i = 0; i < swordMen; i++)
        {
            ahead(EnemyManager.instance.standManPrefabs[0], 4f);
        }
        run("wait 2");
    }

    /// <summary>
    /// Places a copy of prefab dx units right of the player at y -1 and returns the copy.
    /// </summary>
    Enemy ahead(Enemy prefab, float dx)
    {
        return UnityEngine.Object.Instantiate(prefab, new Vector3(Player.instance.getX() + dx, -1, 0), Quaternion.identity);
    }

    int meter()
    {
        // Takes the second space-separated token of the "Meter: N" line; a missing line makes
        // Split throw.
        string line = Array.Find(show().Split('\n'), l => l.StartsWith("Meter: "));
        return int.Parse(line.Split(' ')[1]);
    }

    bool has(string name)
    {
        return EngineHost.objects.Exists(o => o.name == name);
    }

    Boss boss()
    {
        // Only root objects count, so a Boss component on a child is ignored; null when no boss is
        // present.
        var go = EngineHost.objects.Find(o => o.GetComponent<Boss>() != null && o.transform.parent == null);
        return go == null ? null : go.GetComponent<Boss>();
    }

    int coins()
    {
        // Substring(7) skips exactly "Coins: "; a missing line makes it throw.
        return int.Parse(Array.Find(show().Split('\n'), l => l.StartsWith("Coins: ")).Substring(7));
    }
}
