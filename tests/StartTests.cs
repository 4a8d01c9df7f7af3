/*
 * Drives the game from launch through the Play harness, covering splash timing, when a save is
 * first written and what it keeps, the daily sign-in rules, and offline earnings with and without
 * the ad doubling. Play.Returning builds a returning player's save from coins, unlocked line ids,
 * owned car ids, seconds away and, optionally, the level. new Play(file) starts the game on that
 * save, and Play.Player is the live record the asserts read. Screens are checked through the text
 * that Show returns, which lists images, buttons, texts and inputs by scene path.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Splash, start and save, daily sign-in, offline earnings.
/// </summary>
public class StartTests
{
    [Fact]
    public void SplashShowsTheNoticeThenTheGame()
    {
        Play play = new Play(null, 1.1f);
        Assert.Contains("image Loading/Heath: heath", play.Show());
        // After four seconds the notice is still up and no game screen is shown. One more second
        // replaces it with the tutorial's first button.
        play.Run("wait 4");
        Assert.DoesNotContain("Game/", play.Show());
        play.Run("wait 1");
        string screen = play.Show();
        Assert.DoesNotContain("Loading/", screen);
        Assert.Contains("button Game/Canvas/UiGuide/BeginRoot/Bt_GetLock", screen);
        play.NoErrors();
    }

    [Fact]
    public void SaveWaitsForTheTutorialThenKeepsProgress()
    {
        Play fresh = new Play();
        // A fresh player quits before finishing the tutorial, so nothing is stored under
        // PlayerConfig.
        fresh.Quit();
        Assert.False(PlayerPrefs.HasKey("PlayerConfig"));

        string file = Play.Returning("12345", new[] { 1, 2 }, new[] { 2, 1 }, 10, 3);
        Play play = new Play(file);
        Assert.Equal("12345", Play.Player.Coin.SetToString());
        Assert.Equal(3, Play.Player.CaseIndex);
        Assert.Equal(2, Play.Player.CarIndex);
        // Both lists keep the save's key order instead of being sorted, so the cars read 2 then 1.
        Assert.Equal(new[] { 1, 2 }, Play.Player.buildConfig.Keys);
        Assert.Equal(new[] { 2, 1 }, Play.Player.CarList.Keys);
        play.ToMenu();
        Assert.Contains("当前关卡3", play.Show("Lb_Case"));

        play.Run("wait 7");
        // A boost added during play, under a large id, must also reach the save.
        Play.Player.bufConfig.Add(9999, new BufItem(9999, 9999, 600, 0, 9999, 3));
        // Pausing the app credits the coins earned during the seven seconds and writes the record.
        // The saved Coin must match the live value.
        GameManager.Self.OnApplicationPause(true);
        string earned = Play.Player.Coin.SetToString();
        Assert.NotEqual("12345", earned);
        Assert.Contains("\"Coin\":\"" + earned + "\"", PlayerPrefs.GetString("PlayerConfig"));
        // The leave coin level a save holds is kept.
        Assert.Contains("\"LeaveCoinLv\":1,", PlayerPrefs.GetString("PlayerConfig"));
        play.Quit();

        // Starting again from the same file restores what the pause saved, so both the earned
        // coins and the added boost are present.
        new Play(file);
        Assert.Equal(earned, Play.Player.Coin.SetToString());
        Assert.True(Play.Player.bufConfig.ContainsKey(9999));
    }

    [Fact]
    public void ClaimingTheNextDayAfterEightHoursGivesItsCar()
    {
        // Nine hours away is more than the eight-hour gap, so SignDay moves on to 2 as the game
        // starts.
        Play play = new Play(Play.Returning("0", new[] { 1 }, new[] { 1 }, 9 * 3600));
        Assert.Equal(2, PlayerPrefs.GetInt("SignDay"));
        play.Run("tap UiGetPrize/Root/Bt_Get", "wait 1");
        // Once the prize is taken, HasSignDay catches up to SignDay, and the day-2 prize is car
        // 24.
        Assert.Equal(2, PlayerPrefs.GetInt("HasSignDay"));
        Assert.True(Play.Player.CarList.ContainsKey(24));
        Assert.Contains("text Game/Canvas/UiGetCar/Root/Lb_Name: " + ConfigManager.ClientCarConfig[24].name, play.Show("UiGetCar"));
        play.NoErrors();
    }

    [Fact]
    public void AClaimIsKeptWhenASecondFastTapThrows()
    {
        string file = Play.Returning("0", new[] { 1 }, new[] { 1 }, 9 * 3600);
        Play play = new Play(file);
        // The second tap comes straight after the first. The car has to be saved by the first
        // claim, so quitting still keeps it.
        play.Run("tap UiGetPrize/Root/Bt_Get", "tap UiGetPrize/Root/Bt_Get");
        play.Quit();
        new Play(file);
        Assert.True(Play.Player.CarList.ContainsKey(24));
    }

    [Fact]
    public void NoNewDayBeforeEightHoursOrWhileADayIsUnclaimed()
    {
        // Seven hours away is less than eight, so the day stays at 1.
        new Play(Play.Returning("0", new[] { 1 }, new[] { 1 }, 7 * 3600));
        Assert.Equal(1, PlayerPrefs.GetInt("SignDay"));

        Play.Returning("0", new[] { 1 }, new[] { 1 }, 9 * 3600);
        // Day 2 is set as due but not yet claimed before nine hours pass. Starting from these
        // edited prefs must not move on to day 3, and the claim button has to stay on screen.
        PlayerPrefs.SetInt("SignDay", 2);
        PlayerPrefs.Save();
        Play play = new Play(PlayerPrefs.FilePath);
        Assert.Equal(2, PlayerPrefs.GetInt("SignDay"));
        Assert.Contains("button Game/Canvas/UiGetPrize/Root/Bt_Get", play.Show("UiGetPrize"));
    }

    [Fact]
    public void OfflineEarningsCountEveryUnlockedLine()
    {
        // Line 1 earns 10 every 3 s and line 2 120 every 6 s: 3 + 20 coins a second.
        Play play = new Play(Play.Returning("0", new[] { 1, 2 }, new[] { 1 }, 100));
        // The turntable pop-up comes first and has to be closed before the offline pop-up is
        // shown.
        play.Run("tap UiTurnTable/Root/Bt_Close", "wait 1");
        string shown = play.Show("UiOffline/Root/Lb_Nub");
        play.Run("tap UiOffline/Root/Bt_Get");
        // The clock may pass a second boundary between the save and the start.
        Assert.Contains(Play.Player.Coin.SetToString(), new[] { "2300", "2323" });
        // The pop-up shows the offline amount in the same short form as the credited coins, which
        // were zero before.
        Assert.Contains("text Game/Canvas/UiOffline/Root/Lb_Nub: " + Play.Player.Coin.GetUnitText(), shown);
        // The amount flies to the coin counter and is gone once the coins land.
        Assert.Contains("UiCoinAni/Lb_Nub[2]: " + Play.Player.Coin.GetUnitText(), play.Show("UiCoinAni"));
        // One and a half seconds is long enough for the coin flight to finish and clear its label.
        Assert.DoesNotContain("Lb_Nub", play.Run("wait 1.5", "show UiCoinAni"));
        play.NoErrors();
    }

    [Fact]
    public void DoublingOfflineEarningsNeedsAWatchedAd()
    {
        Play play = new Play(Play.Returning("0", new[] { 1 }, new[] { 1 }, 100));
        // With the ad refused, Double pays nothing and the pop-up stays open with Collect still
        // available.
        play.Run("tap UiTurnTable/Root/Bt_Close", "wait 1", "ad no", "tap UiOffline/Root/Bt_Double");
        Assert.Equal("0", Play.Player.Coin.SetToString());
        Assert.Contains("button Game/Canvas/UiOffline/Root/Bt_Get", play.Show("UiOffline"));
        play.Run("ad yes", "tap UiOffline/Root/Bt_Double");
        // A watched ad pays twice 100 seconds at 3 coins a second, which is 600. 606 covers one
        // extra second.
        Assert.Contains(Play.Player.Coin.SetToString(), new[] { "600", "606" });
        // Earnings credited as the pop-up opens are not paid again: Collect adds nothing more, the
        // ad the second half.
        play.Run("wait 1");
        // The expected total is taken before SetShow. That way the 500 credited as the pop-up
        // opens is counted, and Collect must add nothing on top of it.
        string coins = (Play.Player.Coin + new BigInt(500)).SetToString();
        UiOffline.Self.SetShow(new BigInt(500), true);
        play.Run("tap UiOffline/Root/Bt_Get");
        Assert.Equal(coins, Play.Player.Coin.SetToString());
        play.Run("wait 1");
        // The expected 1000 is the 500 credited on opening plus the 500 the ad adds, since the ad
        // is still set to be watched.
        coins = (Play.Player.Coin + new BigInt(1000)).SetToString();
        UiOffline.Self.SetShow(new BigInt(500), true);
        play.Run("tap UiOffline/Root/Bt_Double");
        Assert.Equal(coins, Play.Player.Coin.SetToString());
        play.NoErrors();
    }
}
