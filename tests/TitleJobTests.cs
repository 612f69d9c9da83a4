/*
 * Drives the title scene's panels, mostly through typed clicks, and checks the dump, PlayerPrefs,
 * Config and log lines for daily rewards, missions, shop, store, gift codes, accounts, options,
 * leaderboard and quitting. The local has() looks for a button name as a whole token on the button
 * line of the dump, so a toggle shown with a state tag such as Music[off] does not match its bare
 * name. Several tests wait about 3 s before checking sign-in, music or the gift-ads button.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class TitleJobTests : SceneTest
{
    /// <summary>
    /// Returns false rather than failing, so tests can assert that a button is absent.
    /// </summary>
    private bool has(string button)
    {
        return (" " + show().Split('\n')[1] + " ").Contains(" " + button + " ");
    }

    [Fact]
    public void TitleOpens()
    {
        // 300 coins and 100 jumps give one ready mission and five affordable upgrades; after 3.2 s
        // the user is signed in, a looping music source plays, and GiftAds stays hidden on a first
        // play.
        Config.setTotalCoin(300);
        StatisticManager.numOfJump = 100;
        load("Title");
        run("wait 3.2");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains(SoundManager.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.loop);
        Assert.Contains("MissionsReady: 1\n", show());
        Assert.Contains("UpgradesReady: 5\n", show());
        Assert.False(has("GiftAds"));
        // Claiming the daily reward schedules a push notification, seen as a log line.
        run("click DailyRewards", "click Claim");
        Assert.True(logged("[push] FREE Coins: Daily Reward is ready to collect!"));
    }

    [Fact]
    public void ModeSelect()
    {
        load("Title");
        // Campaign leads to the tutorial until it is marked played; after that it leads to stage
        // select and switches the mode from survival to campaign.
        run("click Play", "click Campaign");
        Assert.Equal("Tutorial", EngineHost.sceneName);
        Config.setPlayedTutorial();
        Config.setGameModeSurvival();
        load("Title");
        run("click Play", "click Campaign");
        Assert.Equal("StageSelect", EngineHost.sceneName);
        Assert.True(Config.isCampaignMode());
        load("Title");
        // CloseMode shuts the mode panel, so Survival is gone until Play is clicked again.
        run("click Play", "click CloseMode");
        Assert.False(has("Survival"));
        run("click Play", "click Survival");
        Assert.Equal("Game", EngineHost.sceneName);
        Assert.True(Config.isSurvivalMode());
    }

    [Fact]
    public void OptionsKept()
    {
        load("Title");
        run("wait 3.2", "click Options");
        // Both toggles off stop the looping music; after a reload they still read off and stay
        // silent, and turning Music on starts the loop again.
        run("click Music");
        run("click Sound");
        Assert.DoesNotContain(SoundManager.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.loop);
        load("Title");
        run("wait 3.2", "click Options");
        Assert.Contains("Music[off] Sound[off]", show());
        Assert.DoesNotContain(SoundManager.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.loop);
        run("click Music");
        Assert.Contains(SoundManager.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.loop);
    }

    [Fact]
    public void BackKey()
    {
        load("Title");
        // Escape closes the open panel first; with none open it asks to quit, a second Escape
        // dismisses that question, and only Yes quits.
        run("click Options", "key Escape");
        Assert.False(has("CloseOptions"));
        run("key Escape");
        Assert.Contains("ConfirmInfo: ARE YOU SURE YOU WANT TO QUIT?", show());
        run("click No");
        Assert.False(has("Yes"));
        Assert.False(EngineHost.quit);
        run("key Escape", "key Escape");
        Assert.False(has("Yes"));
        run("key Escape", "click Yes");
        Assert.True(logged("[quit]"));
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void DailyRewardClaimAndNextDay()
    {
        load("Title");
        // Day 1 pays 100 coins and 10 shurikens on top of the starting 50, and its push line
        // carries a send_after delay.
        run("click DailyRewards", "click Claim");
        Assert.Equal(100, Config.getTotalCoin());
        Assert.Equal(60, WeaponManager.instance.getNumberOfShuriken());
        Assert.Contains("RewardInfo: You got 100 coins and 10 shurikens", show());
        Assert.Contains("(send_after ", EngineHost.log.Find(l => l.StartsWith("[push]")));
        // After an hour's skip and a one-second wait the countdown reads 22:59:5x; only the first
        // seconds digit is checked, which allows for frame timing.
        run("click RewardOK", "click NextHour", "wait 1");
        Assert.Contains("TimeDue: Return in 22:59:5", show());
        Assert.False(has("Claim"));
        load("Title");
        run("click DailyRewards");
        Assert.Contains("Day1Claimed", show());
        Assert.False(has("Claim"));
        // Day 2 pays 200 (100 to 300); ResetRewards returns to day 1, clears every claimed mark,
        // and day 1 pays 100 again.
        run("click NextDay", "click Claim");
        Assert.Equal(300, Config.getTotalCoin());
        Assert.Contains("Day2Claimed", show());
        run("click RewardOK", "click ResetRewards");
        Assert.Contains("Day1Available", show());
        Assert.DoesNotContain("Claimed", show());
        run("click Claim");
        Assert.Equal(400, Config.getTotalCoin());
    }

    [Fact]
    public void DailyRewardOpensAfterWaiting()
    {
        // The last claim is stored as day 1 at ticks from 24 h minus 5 s ago, so the countdown
        // reads 00:00:0x and a 6 s wait opens day 2, paying 200.
        PlayerPrefs.SetInt("daily_last_reward", 1);
        PlayerPrefs.SetString("daily_last_reward_time", DateTime.Now.AddHours(-24).AddSeconds(5).Ticks.ToString());
        load("Title");
        run("click DailyRewards");
        Assert.Contains("TimeDue: Return in 00:00:0", show());
        run("wait 6");
        Assert.Contains("Day2Available", show());
        run("click Claim");
        Assert.Equal(200, Config.getTotalCoin());
    }

    [Fact]
    public void MissionClaim()
    {
        // 100 jumps ready the JUMP 100 mission; claiming pays 100 coins and 100 shurikens (50 to
        // 150) and moves the target to 200, while the boss mission at 0/1 stays unclaimable.
        StatisticManager.numOfJump = 100;
        load("Title");
        Assert.Contains("MissionsReady: 1", show());
        run("click Missions");
        Assert.Contains("JumpInfo: JUMP 100 TIMES", show());
        Assert.Contains("BossProgress: 0/1", show());
        Assert.False(has("ClaimBoss"));
        run("click ClaimJump");
        Assert.Equal(100, Config.getTotalCoin());
        Assert.Equal(150, WeaponManager.instance.getNumberOfShuriken());
        Assert.Contains("MissionCoins: 100\n", show());
        Assert.Contains("JumpInfo: JUMP 200 TIMES", show());
        Assert.Contains("JumpProgress: 100/200", show());
        Assert.DoesNotContain("MissionsReady", show());
    }

    [Fact]
    public void FreeCoinsOnce()
    {
        load("Title");
        // Like logs the page URL and pays 300 after about a second; ShareUs and Rate together add
        // 300 more; with all three done they are gone after a reload.
        run("click FreeCoins", "click Like", "wait 1.1");
        Assert.True(logged("[url] " + Config.facebookPageURL));
        Assert.Equal(300, Config.getTotalCoin());
        Assert.Contains("FreeCoinsCoins: 300", show());
        Assert.Contains("ConfirmInfo: You got 300 coins", show());
        run("click OK", "click ShareUs", "wait 1.1", "click OK", "click Rate");
        Assert.Equal(600, Config.getTotalCoin());
        Assert.Contains("FreeCoinsCoins: 600", show());
        Assert.Contains("ConfirmInfo: THANK YOU VERY MUCH", show());
        load("Title");
        run("click FreeCoins");
        Assert.False(has("Like") || has("ShareUs") || has("Rate"));
    }

    [Fact]
    public void ShopUpgrade()
    {
        // 450 coins afford six upgrades; Skill3 level 1 costs 400, leaving 50, and then none is
        // affordable, so UpgradesReady disappears.
        Config.setTotalCoin(450);
        load("Title");
        run("wait 0.6");
        Assert.Contains("UpgradesReady: 6", show());
        run("click Shop");
        Assert.Contains("ShopCoins: 450\n", show());
        Assert.Contains("ShopShurikens: 50\n", show());
        Assert.Contains("Skill3Price: 400\n", show());
        run("click UpgradeSkill3");
        Assert.Equal(50, Config.getTotalCoin());
        Assert.Equal(1, PlayerPrefs.GetInt("player_skill3_level"));
        Assert.Contains("Skill3Level: LV 1/10", show());
        Assert.Contains("ShopCoins: 50\n", show());
        Assert.DoesNotContain("UpgradesReady", show());
        // A refused hero upgrade shows NOT ENOUGH COINS and leaves hero_level at 0.
        run("click UpgradeHero");
        Assert.Contains("ConfirmInfo: NOT ENOUGH COINS", show());
        Assert.Equal(0, PlayerPrefs.GetInt("hero_level"));
        // Coin packs and upgrade buttons sit on separate tabs, and only the open tab's buttons
        // show.
        run("click OK", "click CoinsTab");
        Assert.True(has("Coin1k"));
        Assert.False(has("UpgradeHero"));
        run("click SkillsTab");
        Assert.True(has("UpgradeHero"));
    }

    [Fact]
    public void StoreDeclinedThenApproved()
    {
        load("Title");
        // Purchases are declined while approvePurchases is false, as the base class sets it, and a
        // declined buy changes no coins, VIP level or ads.
        run("click Shop", "click Coin1k");
        Assert.Contains("StoreInfo: Payment Declined", show());
        run("click VIP1");
        Assert.Equal(0, Config.getTotalCoin());
        Assert.Equal(0, Config.getVIP());
        Assert.True(Config.isShowingAds());
        // Once approved, Coin5k adds 5000, turns ads off and sends one purchase report; VIP1 sets
        // VIP 1, adds 5000 more and then shows its own button locked.
        UnityPurchasing.approvePurchases = true;
        int reports = GameServer.purchaseReports.Count;
        run("click Coin5k");
        Assert.Equal(5000, Config.getTotalCoin());
        Assert.Contains("ShopCoins: 5000\n", show());
        Assert.False(Config.isShowingAds());
        Assert.Equal(reports + 1, GameServer.purchaseReports.Count);
        run("click VIP1");
        Assert.Equal(1, Config.getVIP());
        Assert.Equal(10000, Config.getTotalCoin());
        Assert.Contains("VIP1(locked)", show());
        Assert.Contains("VIP1Label: READY", show());
        // Restore is not supported here and shows only as a log line.
        run("click RestorePurchases");
        Assert.True(logged("RestorePurchases FAIL. Not supported on this platform"));
    }

    [Fact]
    public void GiftCode()
    {
        load("Title");
        // NINJA2026 gives 1000, an unknown code is refused, and WELCOME pays once (1000 to 1500)
        // and is refused on reuse.
        run("click Shop", "type GiftCode NINJA2026", "click SendCode", "wait 0.1");
        Assert.Contains("GiftInfo: You got 1000 coins from your gift code", show());
        Assert.Contains("ShopCoins: 1000\n", show());
        run("type GiftCode NOPE", "click SendCode", "wait 0.1");
        Assert.Contains("GiftInfo: Invalid Gift Code", show());
        run("type GiftCode WELCOME", "click SendCode", "wait 0.1", "click SendCode", "wait 0.1");
        Assert.Contains("GiftInfo: Invalid Gift Code", show());
        Assert.Equal(1500, Config.getTotalCoin());
    }

    [Fact]
    public void AccountRegisterLoginSaveRestore()
    {
        // A random name keeps Register from colliding with accounts made by earlier runs.
        string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        Config.setTotalCoin(700);
        load("Title");
        run("click Account", "type Username " + name, "type Password pw1", "type Email a@b.c", "click Register", "wait 0.1");
        Assert.Contains("AccountInfo: Welcome " + name, show());
        Assert.Contains("AccountName: " + name, show());
        // Logging out zeroes the local coins; a wrong password is refused, and the right one with
        // saved data asks before loading, where Yes brings back the 700 held at register time.
        run("click Logout");
        Assert.Contains("AccountInfo: You are logged out", show());
        Assert.Contains("AccountName: [ Guest ]", show());
        Assert.Equal(0, Config.getTotalCoin());
        run("type Password nope", "click Login", "wait 0.1");
        Assert.Contains("AccountInfo: Wrong username or password", show());
        run("type Password pw1", "click Login", "wait 0.1");
        Assert.Contains("ConfirmInfo: DO YOU WANT TO LOAD YOUR SAVED DATA?", show());
        run("click Yes");
        Assert.Equal(700, Config.getTotalCoin());
        Assert.Contains("AccountCoins: 700\n", show());
        // Save stores 900; after the local total is set to 5, Restore brings 900 back.
        Config.setTotalCoin(900);
        run("click Save", "wait 0.1");
        Assert.Contains("AccountInfo: Your data is saved", show());
        Config.setTotalCoin(5);
        run("click Restore", "wait 0.1");
        Assert.Contains("AccountInfo: Your data is restored", show());
        Assert.Equal(900, Config.getTotalCoin());
        run("click CloseAccount");
        // Reopening the account panel shows the current local total, not the saved one.
        Config.setTotalCoin(1234);
        run("click Account");
        Assert.Contains("AccountCoins: 1234\n", show());
    }

    [Fact]
    public void LeaderboardShowsBestRun()
    {
        Config.setPlayedTutorial();
        // Share index 4 skips the share prompt, so the fall to y -8 ends the run directly and sets
        // a best run above 0, which Leaderboard then logs as the submitted score.
        PlayerPrefs.SetInt("share_index", 4);
        load("Title");
        run("click Play", "click Survival", "wait 3");
        Player.instance.transform.position = new Vector3(Player.instance.getX(), -8, 0);
        run("wait 5");
        int best = Config.getBestRun();
        Assert.Contains("BestRun: " + best + " m", show());
        Assert.True(best > 0);
        run("click Menu", "click Leaderboard");
        Assert.Equal("[leaderboard] LEADERBOARD_ID_PLACEHOLDER: " + best, EngineHost.log.FindLast(l => l.StartsWith("[leaderboard]")));
    }

    [Fact]
    public void PushOpensDailyRewards()
    {
        load("Title");
        // A notify with the text Ninja Time leaves the panels alone; any other text opens the
        // daily rewards panel with Claim showing.
        run("notify Ninja Time");
        Assert.False(has("CloseRewards"));
        run("notify Anything");
        Assert.True(has("CloseRewards"));
        Assert.True(has("Claim"));
    }

    [Fact]
    public void GiftAdsFromSecondPlay()
    {
        load("Title");
        // GiftAds stays hidden after one counted play and shows after the second, each checked
        // after a 3.1 s wait.
        Config.increaseNoOfPlay();
        run("wait 3.1");
        Assert.False(has("GiftAds"));
        Config.increaseNoOfPlay();
        run("wait 3.1", "click GiftAds");
        Assert.Contains("GiftAdsInfo: Watch a video for a gift", show());
    }
}
