using UnityEngine;
using Xunit;

/// <summary>
/// Production lines, the AutoIE income clock, new buttons.
/// </summary>
public class FactoryTests
{
    [Fact]
    public void AnUnlockedLineGivesItsCarOnceAndUpgradesRaiseLevelAndPrice()
    {
        Play play = new Play(Play.Returning("2500", new[] { 1 }, new[] { 1 }, 10, 3)).ToMenu();
        Assert.Contains("Content/3/Root0/Bt_UnLock", play.Show("Content/3/Root0"));
        string line2 = play.Run("tap 2/Root0/Bt_GetLock", "show Content/2/Root1");
        Assert.Equal("500", Play.Player.Coin.SetToString());
        Assert.Contains("Content/2/Root1/Lb_Money: 120\n", line2);
        Assert.Contains("Content/2/Root1/Bt_UnUpGrade/Lb_Money: 1.5K\n", line2);
        Assert.DoesNotContain("Lb_Name:", play.Run("wait 5.8", "show UiGetCar/Root/Lb_Name"));
        Assert.Contains("Lb_Name: 城市之星", play.Run("wait 0.3", "show UiGetCar/Root/Lb_Name"));
        Assert.True(Play.Player.CarList.ContainsKey(2));
        // With the car owned, a second cycle opens no new car window.
        Assert.DoesNotContain("Lb_Name:", play.Run("tap UiGetCar/Root/Bt_Ok", "wait 6.1", "show UiGetCar/Root/Lb_Name"));
        int coins = Coins();
        string line1 = play.Run("tap 1/Root1/Bt_UpGrade", "tap 1/Root1/Bt_UpGrade", "show Content/1/");
        // Two upgrades cost 100 then 115, and the next is priced 132.
        Assert.Equal(coins - 100 - 115, Coins());
        Assert.Contains("Content/1/Lv: Lv2\n", line1);
        Assert.Contains("Content/1/Root1/Bt_UpGrade/Lb_Money: 132\n", line1);
        // Line 1 compounds its earnings: 10, 11, 12.
        Assert.Contains("Content/1/Root1/Lb_Money: 12\n", line1);
        play.NoErrors();
    }

    [Fact]
    public void TheClockPaysEveryCycleAndEndsADoubleBoost()
    {
        string file = Play.Returning("40000", new[] { 1 }, new[] { 1 }, 10, 6);
        PlayerPrefs.SetInt("DoubleSw", 1);
        PlayerPrefs.Save();
        Play play = new Play(file).ToMenu();
        play.Run("tap UiGameBegin/Bt_Double", "tap UiDouble/Root/Bt_Get", "tap UiDouble/Root/Bt_Close");
        Assert.Equal(3600f, Play.Player.bufConfig[555].NeedTime);
        int coins = Coins();
        play.Run("wait 30");
        // Line 1 pays 10 every 3 s, doubled.
        Assert.InRange(Coins() - coins, 180, 200);
        // Payouts are 20 each, so only 180 or 200 pass: nine or ten of the 3 s cycles in 30 s.
        Assert.Equal(0, (Coins() - coins) % 20);
        // Lines unlocked while the boost runs and after it ran out each get a timer of their own.
        play.Run("tap 2/Root0/Bt_GetLock", "wait 3600");
        Assert.False(Play.Player.bufConfig.ContainsKey(555));
        play.Run("tap 3/Root0/Bt_GetLock");
        Assert.Equal(3, Play.Player.bufConfig.Count);
        Assert.Equal(2, Play.Player.bufConfig[2].BuildId);
        Assert.Equal(3, Play.Player.bufConfig[3].BuildId);
        play.Run("wait 10.1");
        Assert.True(Play.Player.CarList.ContainsKey(3));
        play.NoErrors();
    }

    [Fact]
    public void ALinePaysOnceEveryCdSeconds()
    {
        Play play = new Play(Play.Returning("0", new[] { 1 }, new[] { 1 })).ToMenu();
        int coins = Coins();
        float used = Play.Player.bufConfig[1].UseTime;
        play.Run("wait 312");
        // Line 1 earns 10 every 3 s: 104 pays, as many as whole cycles fit.
        Assert.Equal(104, (int)((used + 312) / 3));
        Assert.Equal(1040, Coins() - coins);
        play.NoErrors();
    }

    [Fact]
    public void ALineBelowItsLevelStaysLockedWhenCoinsArrive()
    {
        Play play = new Play(Play.Returning("2500", new[] { 1 }, new[] { 1 })).ToMenu();
        Assert.Contains("Content/2/Root0/Bt_UnLock", play.Show("Content/2/Root0"));
        // Line 1 pays, and the coin counter refreshes the lines' buttons.
        play.Run("wait 3.2");
        Assert.Contains("Content/2/Root0/Bt_UnLock", play.Show("Content/2/Root0"));
        play.NoErrors();
    }

    [Fact]
    public void UnlockingLine3BringsTheDoubleButtonAndLine6TheAirdrop()
    {
        Play play = new Play(Play.Returning("200000000", new[] { 1 }, new[] { 1 }, 10, 20)).ToMenu();
        Assert.DoesNotContain("button", play.Show("UiGameBegin/Bt_Double") + play.Show("UiGameBegin/Bt_Kongtou"));
        Assert.Contains("Root/Text: 解锁双倍", play.Run("tap 3/Root0/Bt_GetLock", "wait 1", "show UiShowBt"));
        // Line 3's first car comes while the pop-up is open and waits for it to close.
        play.Run("wait 10");
        Assert.DoesNotContain("Lb_Name:", play.Show("UiGetCar/Root/Lb_Name"));
        play.Run("tap UiShowBt/Root/Bt_Ok", "wait 1");
        // Closing the pop-up shows the Double button and lets the held car window open.
        Assert.Contains("button Game/Canvas/UiGameBegin/Bt_Double", play.Show("UiGameBegin/Bt_Double"));
        Assert.Contains("Lb_Name: 疾风", play.Show("UiGetCar/Root/Lb_Name"));
        Assert.Contains("Lb_Car: 疾风", play.Run("tap UiGetCar/Root/Bt_Ok", "wait 1", "show Lb_Car"));
        Assert.Contains("Root/Text: 解锁空投", play.Run("tap 6/Root0/Bt_GetLock", "wait 1", "show UiShowBt"));
        play.Run("tap UiShowBt/Root/Bt_Ok", "wait 1");
        Assert.Contains("button Game/Canvas/UiGameBegin/Bt_Kongtou", play.Show("UiGameBegin/Bt_Kongtou"));
        Assert.DoesNotContain("button", play.Show("UiShowBt"));
        play.NoErrors();
    }

    private static int Coins()
    {
        return int.Parse(Play.Player.Coin.SetToString());
    }
}
