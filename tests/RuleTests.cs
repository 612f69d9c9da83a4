/*
 * Sets counters, PlayerPrefs keys and Config values directly, loads a scene, then calls manager
 * methods or typed commands and compares totals and dump lines to exact numbers. Several tests
 * trace one value across steps, so the order of claims, hits and waits matters. One test points
 * the account API at a local port with no listener to force a connection error.
 */
using System;
using System.Net;
using System.Net.Sockets;
using com.lanlerex.dailyrewards;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths under the jobs: mission tracks, hits and combos, best run and coins,
/// stage unlocks, share prompts, account errors, daily reward timing, upgrade prices and stocks.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void MissionTracksAdvanceAndEnd()
    {
        // These counters ready three mission tracks; jump is claimed twice, moving its target to
        // 500, and the boss track at index 15 is spent after one claim, leaving four missions and
        // none available.
        StatisticManager.numOfJump = 250;
        StatisticManager.numOfKill = 50;
        StatisticManager.numOfBoss = 60;
        MissionManager.bossMissionIndex = 15;
        load("Title");
        Assert.Contains("MissionsReady: 3", show());
        run("click Missions", "click ClaimJump", "click ClaimJump", "click ClaimKills", "click ClaimBoss");
        string s = show();
        Assert.Contains("JumpProgress: 250/500", s);
        Assert.Contains("KillsProgress: 50/100", s);
        Assert.DoesNotContain("BossInfo", s);
        Assert.DoesNotContain("MissionsReady", s);
        Assert.Null(MissionManager.getBossMission());
        Assert.Equal(0, MissionManager.getNumberOfAvailableMission());
        Assert.Equal(4, MissionManager.numOfMission);
        // The four claims together add 100 + 150 + 200 + 1000 coins to an empty purse.
        Assert.Equal(100 + 150 + 200 + 1000, Config.getTotalCoin());
    }

    [Fact]
    public void HitsAndCombosByThrow()
    {
        Config.setCoinMultiple(2);
        Config.setTotalCoin(1000);
        load("Game");
        run("wait 1.6");
        var score = ScoreManager.instance;
        // With numOfFire 5 each showHit raises the combo by one and coins go 0, 0, 20, 50, 90,
        // 150, steps of 20, 30, 40 and 60 under coin multiple 2.
        score.numOfFire = 5;
        int[] combos = { 0, 1, 2, 3, 4, 5 };
        int[] coins = { 0, 0, 20, 50, 90, 150 };
        for (int i = 0; i < combos.Length; i++)
        {
            score.showHit();
            Assert.Equal(combos[i], score.getCombo());
            Assert.Equal(coins[i], score.getCoinCount());
        }
        Assert.Contains("Combo: 5 kills combo /  +30", show());
        // Raising numOfFire breaks the streak: at 6 the seventh hit reads "7 hits" with combo 1,
        // and at 8 the next reads "1 hit" with combo 0.
        score.numOfFire = 6;
        score.showHit();
        Assert.Equal(1, score.getCombo());
        Assert.Contains("Hits: 7 hits", show());
        score.numOfFire = 8;
        score.showHit();
        Assert.Equal(0, score.getCombo());
        Assert.Contains("Hits: 1 hit\n", show());
        // calculateScore banks the 150 run coins (1000 to 1150) and records the run's meters as
        // the best run.
        score.calculateScore();
        Assert.Equal(1150, Config.getTotalCoin());
        Assert.True(score.getMeterRun() > 0);
        Assert.Equal(score.getMeterRun(), Config.getBestRun());
    }

    [Fact]
    public void BestRunOnlyRisesAndCoinsNeverGoNegative()
    {
        PlayerPrefs.SetInt("best_run", 800);
        load("Title");
        // A lower best run is refused and 800 stays; 1200 is kept and sets the 1000 flag but not
        // the 2000 one, while the refused call left the 500 flag unset.
        Assert.False(Config.setBestRun(600));
        Assert.Equal(800, Config.getBestRun());
        Assert.Equal(0, PlayerPrefs.GetInt("archivement_ACHIEVEMENT_ID_500_PLACEHOLDER", 0));
        Assert.True(Config.setBestRun(1200));
        Assert.Equal(1200, Config.getBestRun());
        Assert.Equal(1, PlayerPrefs.GetInt("archivement_ACHIEVEMENT_ID_1000_PLACEHOLDER", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("archivement_ACHIEVEMENT_ID_2000_PLACEHOLDER", 0));
        Config.addCoin(100);
        // removeCoin fails without touching the balance when asked for more than is held: 150 of
        // 100 is refused, 100 leaves 0, and then even 1 is refused.
        Assert.False(Config.removeCoin(150));
        Assert.Equal(100, Config.getTotalCoin());
        Assert.True(Config.removeCoin(100));
        Assert.False(Config.removeCoin(1));
        Assert.Equal(0, Config.getTotalCoin());
    }

    [Fact]
    public void WinningAnEarlierStageKeepsLaterOnesOpen()
    {
        Config.maxStageAvailable = 5;
        load("Game");
        // Winning from currentStage 0 does not lower maxStageAvailable from 5.
        GameManager.instance.winGame();
        Assert.Equal(5, Config.maxStageAvailable);
    }

    [Fact]
    public void SharePromptsStopAfterTheFourth()
    {
        // At share index 3 one more prompt appears; sharing raises the index to 4, after which a
        // death shows Replay and no ShareInfo.
        PlayerPrefs.SetInt("share_index", 3);
        load("Game");
        GameManager.instance.endGame();
        run("wait 1.5");
        Assert.Contains("ShareInfo: Join Ninja Group to continue fighting", show());
        run("click Share", "wait 1");
        Assert.Equal(4, ShareUI.getShareIndex());
        load("Game");
        GameManager.instance.endGame();
        run("wait 3");
        Assert.DoesNotContain("ShareInfo", show());
        Assert.Contains(" Replay ", show());
    }

    [Fact]
    public void AccountErrorsReachTheInfoText()
    {
        string name = "rules" + Guid.NewGuid().ToString("N").Substring(0, 8);
        load("Title");
        run("click Account", "type Username " + name, "type Password pw", "click Register", "wait 0.2",
            "click Logout", "click Register", "wait 0.2");
        Assert.Contains("AccountInfo: Username already exists", show());
        Assert.False(AccountManager.instance.isLogined);

        // Port 0 makes the system pick a free port; stopping the listener leaves nothing on it, so
        // the later Login gets a refused connection.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        AccountManager.instance.apiURL = "http://127.0.0.1:" + port + "/api/";
        // Restoring while logged out leaves the earlier info text, while Login reports the socket
        // error with host and port.
        AccountManager.instance.restoreDataFromServer();
        run("wait 0.2");
        Assert.Contains("AccountInfo: Username already exists", show());
        run("click Login", "wait 0.2");
        Assert.Contains("AccountInfo: Connection refused (127.0.0.1:" + port + ")", show());
        Assert.False(AccountManager.instance.isLogined);
    }

    [Fact]
    public void DailyRewardOnlyTheOpenDayAndAfterSevenDayOne()
    {
        load("Title");
        run("click DailyRewards", "click Claim", "click RewardOK");
        int refused = -1;
        // Claiming day 2 while day 1 is the open day raises onPrizeAlreadyClaimed with 2 and pays
        // nothing, so totals stay at day 1's 100 coins and 60 shurikens.
        DailyRewards.instance.onPrizeAlreadyClaimed += d => refused = d;
        DailyRewards.instance.ClaimPrize(2);
        Assert.Equal(2, refused);
        Assert.Equal(100, Config.getTotalCoin());
        Assert.Equal(60, WeaponManager.instance.getNumberOfShuriken());

        // Days 2 to 7 each advance and claim; one more NextDay wraps to day 1, so the first seven
        // days pay 3200 in all and the repeated day 1 adds 100.
        for (int day = 2; day <= 7; day++)
        {
            run("click NextDay", "click Claim", "click RewardOK");
        }
        run("click NextDay");
        Assert.Equal(1, DailyRewards.instance.availableReward);
        Assert.Contains("Day1Available: available", show());
        run("click Claim");
        Assert.Equal(3200 + 100, Config.getTotalCoin());
    }

    [Fact]
    public void UpgradePricesAndTopLevel()
    {
        Config.setTotalCoin(3900);
        // At hero level 9 the next hero upgrade costs 3000 of 3900, leaving 900; sword level 17 is
        // already top, so its price reads MAX and clicking it opens the top-level notice.
        PlayerPrefs.SetInt("hero_level", 9);
        PlayerPrefs.SetInt("player_sword_level", 17);
        PlayerPrefs.SetInt("player_skill1_level", 5);
        load("Title");
        run("wait 1");
        Assert.Contains("UpgradesReady: 5", show());
        run("click Shop", "click SkillsTab");
        Assert.Contains("HeroPrice: 3000", show());
        Assert.Contains("SwordPrice: MAX", show());
        run("click UpgradeSword");
        Assert.Contains("ConfirmInfo: THIS IS THE TOP LEVEL", show());
        run("click OK", "click UpgradeHero");
        Assert.Contains("HeroPrice: MAX", show());
        Assert.Contains("UpgradesReady: 3", show());
        Assert.Equal(900, Config.getTotalCoin());
        var weapons = WeaponManager.instance;
        // Expected weapon powers at the stored levels after the hero upgrade, read by tag.
        Assert.Equal(95, weapons.getPowerByTag("ninja_weapon_sword2"));
        Assert.Equal(7, weapons.getPowerByTag("ninja_weapon_shuriken"));
        Assert.Equal(45, weapons.getPowerByTag("ninja_weapon_skill1"));
    }

    [Fact]
    public void ShurikensAndPowerRefuseWhenShort()
    {
        load("Game");
        Assert.Contains("Shurikens: 50", show());
        // Stock checks are all or nothing: 51 of 50 shurikens is refused, 50 is taken, and a
        // Shuriken click at 0 fires nothing; power 101 is refused, 100 is taken, then 1 more is
        // refused.
        Assert.False(PowerManager.instance.decreaseShuriken(51));
        Assert.True(PowerManager.instance.decreaseShuriken(50));
        run("wait 1", "click Shuriken");
        Assert.Equal(0, ScoreManager.instance.numOfFire);
        Assert.Equal(0, WeaponManager.instance.getNumberOfShuriken());
        Assert.Contains("Shurikens: 0", show());
        Assert.False(PowerManager.instance.decreasePower(101));
        Assert.True(PowerManager.instance.decreasePower(100));
        Assert.False(PowerManager.instance.decreasePower(1));
        Assert.Contains("PowerBar: 0.00", show());
    }
}
