/*
 * Drives the game through Play command scripts of taps, waits and ad outcomes, then checks the
 * coin total that Coins parses, the boost entries in Play.Player.bufConfig and the text that show
 * prints. Each test builds its save with Play.Returning and turns on any feature switch through
 * WithPrefs before the Play is constructed. A failed ad is tried first, to prove it gives the
 * failure tip and no boost entry, then a working ad proves the reward; every test ends with
 * NoErrors.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Airdrop, double income, lucky wheel, sponsors, random car events.
/// </summary>
public class BoostTests
{
    [Fact]
    public void AirdropPaysAnHourNowThenCoolsDownThreeHours()
    {
        // WithPrefs runs inside the argument list, after Returning and before the Play is
        // constructed, so the airdrop switch is already on at start.
        Play play = new Play(WithPrefs(Play.Returning("1000", new[] { 1 }, new[] { 1 }), "KongtouSw")).ToMenu();
        Assert.Contains("Root0/Lb_Tip3: 10.8K\n", play.Run("ad no", "tap Bt_Kongtou", "wait 1", "show UiKongtou"));
        Assert.Contains("Text: 广告播放失败", play.Run("tap UiKongtou/Root/Root0/Bt_Get", "show UiTip"));
        Assert.False(Play.Player.bufConfig.ContainsKey(999));
        play.Run("ad yes", "wait 1", "tap Bt_Kongtou");
        // Coins is read just before the claim so the difference counts only the airdrop's 10800,
        // not line payouts from the earlier waits.
        int coins = Coins();
        play.Run("tap UiKongtou/Root/Root0/Bt_Get");
        Assert.Equal(coins + 10800, Coins());
        // Red0 is the badge that goes once the airdrop is claimed.
        Assert.DoesNotContain("Red0", play.Show("UiGameBegin/Red"));
        // A second or two into the three-hour cooldown of 10800 s, the window switches to Root1
        // and shows 2:59:5x; the last digit is left open for timing.
        Assert.Contains("Root1/Time: 2:59:5", play.Run("wait 1", "tap Bt_Kongtou", "wait 1", "show UiKongtou"));
        play.Run("tap UiKongtou/Root/Root1/Button", "wait 10800");
        Assert.Contains("Red0", play.Show("UiGameBegin/Red"));
        Assert.Contains("Root0/Bt_Get", play.Run("tap Bt_Kongtou", "wait 1", "show UiKongtou"));
        play.NoErrors();
    }

    [Fact]
    public void AirdropCooldownKeepsItsBadgeOffAfterARestart()
    {
        string file = WithPrefs(Play.Returning("1000", new[] { 1 }, new[] { 1 }), "KongtouSw");
        Play play = new Play(file).ToMenu();
        play.Run("tap Bt_Kongtou", "tap UiKongtou/Root/Root0/Bt_Get", "wait 1");
        // Quit and a new Play on the same file restart the game, so the badge must stay off from
        // the saved state alone.
        play.Quit();
        play = new Play(file);
        Assert.DoesNotContain("Red0", play.Show("UiGameBegin/Red"));
        play.NoErrors();
    }

    [Fact]
    public void DoubleIncomeAdsAddHoursUpToTwelve()
    {
        Play play = new Play(WithPrefs(Play.Returning("2000", new[] { 1 }, new[] { 1 }), "DoubleSw")).ToMenu();
        play.Run("ad no", "tap UiGameBegin/Bt_Double", "wait 1");
        Assert.Contains("Text: 广告播放失败", play.Run("tap UiDouble/Root/Bt_Get", "show UiTip"));
        Assert.False(Play.Player.bufConfig.ContainsKey(555));
        string labels = play.Run("ad yes", "tap UiDouble/Root/Bt_Get", "wait 0.5", "show Double");
        Assert.Contains("UiGameBegin/Bt_Double/TextTime: 1:00:00\n", labels);
        Assert.Contains("UiDouble/Root/Lb_Time: 1:00:00\n", labels);
        Assert.Contains("Root1/EarnText: 20\n", play.Run("wait 3", "show Content/1/Root1/EarnText"));
        for (int i = 0; i < 12; i++)
        {
            play.Run("tap UiDouble/Root/Bt_Get");
        }
        // Twelve more hours on top of the first would make 46800 s; the entry stops at 43200,
        // twelve hours of 3600.
        Assert.Equal(43200f, Play.Player.bufConfig[555].NeedTime);
        // Later presses of the menu button play the ad straight away.
        play.Run("tap UiDouble/Root/Bt_Close", "wait 3700", "tap UiGameBegin/Bt_Double");
        BufItem boost = Play.Player.bufConfig[555];
        // NeedTime minus UseTime is expected near 43200 − 3700 + 3600 = 43100; the range leaves
        // room for the few seconds used before the cap.
        Assert.InRange(boost.NeedTime - boost.UseTime, 43000, 43150);
        play.Run("tap UiGameBegin/Bt_Double");
        Assert.Equal(43200f, Play.Player.bufConfig[555].NeedTime);
        Assert.Contains("Bt_Double/TextTime: 12:00:00\n", play.Run("wait 0.2", "show UiGameBegin/Bt_Double"));
        play.NoErrors();
    }

    [Fact]
    public void WheelSpinsFreeOnceThenForAnAdAndPaysItsSlot()
    {
        // Line 2 earns 20 a second and pays every 6 s, so no payout falls inside a 2.2 s spin.
        string file = Play.Returning("0", new[] { 2 }, new[] { 2 });
        PlayerPrefs.DeleteKey("PlayCount");
        PlayerPrefs.Save();
        Play play = new Play(file);
        Assert.Contains("Root/Item1/Text: 3.6K\n", play.Show("UiTurnTable/Root/Item"));
        play.Run("ad no", "tap UiTurnTable/Root/Bt_Play", "wait 2.2");
        // Starting from 0 coins with no line payout inside the spin, the coins are the prize
        // alone, so dividing by 20 must give one slot's seconds.
        Assert.Contains(Coins() / 20, new[] { 180, 300, 480, 600, 900 });
        Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
        int coins = Coins();
        Assert.Contains("Text: 广告播放失败", play.Run("wait 1", "tap UiTurnTable/Root/Bt_Play", "show UiTip"));
        Assert.Contains("Root/Bt_Close", play.Show("UiTurnTable/Root/Bt_Close"));
        Assert.Equal(coins, Coins());
        Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
        play.Run("ad yes");
        // Ad spins repeat, each 4 s after the last, up to ten times until one lands on a time slot
        // that adds entry 9999; if none does, the indexer below throws and the test fails.
        for (int i = 0; i < 10 && !Play.Player.bufConfig.ContainsKey(9999); i++)
        {
            play.Run("wait 4", "tap UiTurnTable/Root/Bt_Play", "wait 2.2");
        }
        float time = Play.Player.bufConfig[9999].NeedTime;
        Assert.Contains(time, new[] { 1800f, 3600f, 7200f });
        Assert.Contains("Text: 恭喜获得加成时间", play.Show("UiTip"));
        play.Run("tap UiTurnTable/Root/Bt_Close", "wait 1", "tap UiOffline/Root/Bt_Close", "wait 4");
        coins = Coins();
        play.Run("wait 6");
        Assert.Equal(coins + 240, Coins());
        play.Run("wait " + time);
        Assert.False(Play.Player.bufConfig.ContainsKey(9999));
        play.NoErrors();
    }

    [Fact]
    public void SponsorsRaiseALineOrCutItsPriceAndLeaveTheList()
    {
        Play play = new Play(Play.Returning("800", new[] { 1 }, new[] { 1 })).ToMenu();
        string list = play.Run("tap Bt_Zanzhu", "wait 1", "show Content/Item");
        // The two sponsors on offer cost 500 and 300, together the whole 800 of the start balance.
        Assert.Contains("Item/Bt_Get/Lb_Nub: 500\n", list);
        Assert.Contains("Item[2]/Bt_Get/Lb_Nub: 300\n", list);
        Assert.Contains("Item[3]/Bt_CantGet/LbTip: 10K\n", list);
        int coins = Coins();
        play.Run("tap Content/Item/Bt_Get", "tap Content/Item/Bt_Get");
        Assert.Equal(coins - 800, Coins());
        list = play.Run("tap UiSponsor/Root/Bt_Close", "wait 1", "tap Bt_Zanzhu", "show Content/Item");
        Assert.DoesNotContain(": 500\n", list);
        Assert.DoesNotContain(": 300\n", list);
        Assert.Contains("/Bt_CantGet/LbTip: 800M\n", list);
        Assert.Equal(2, PlayerPrefs.GetInt("Sponsor_1_1"));
        Assert.Equal(90, PlayerPrefs.GetInt("Sponsor_1_2"));
        Assert.Contains("Root1/EarnText: 20\n", play.Run("tap UiSponsor/Root/Bt_Close", "wait 3.2", "show Content/1/Root1/EarnText"));
        play.NoErrors();
    }

    [Fact]
    public void AnUpgradeCostsThePriceTheSponsorCutGives()
    {
        Play play = new Play(Play.Returning("390", new[] { 1 }, new[] { 1 })).ToMenu();
        int coins = Coins();
        // Sponsor 2 cuts line 1's price of 100 to 90.
        play.Run("tap Bt_Zanzhu", "tap Content/Item[2]/Bt_Get", "tap UiSponsor/Root/Bt_Close", "tap 1/Root1/Bt_UpGrade");
        Assert.Equal(coins - 300 - 90, Coins());
        // 103 fits the 15% step that takes 100 to 115 to 132, applied to the cut price: 90 × 1.15
        // = 103.5, shown as 103.
        Assert.Contains("Bt_UnUpGrade/Lb_Money: 103\n", play.Show("Content/1/Root1/Bt_UnUpGrade"));
        play.NoErrors();
    }

    [Fact]
    public void ARandomCarEventFollowsItsKindAndAnAdCancelsAPriceDrop()
    {
        string file = Play.Returning("1000", new[] { 1, 2 }, new[] { 1, 2 });
        PlayerPrefs.SetInt("ramcarnub", 0);
        PlayerPrefs.Save();
        Play play = new Play(file).ToMenu();
        string popup = play.Show("UiRandomCar/Root");
        Assert.Equal(1, PlayerPrefs.GetInt("ramcarnub"));
        Dictionary<int, BufItem> bufs = Play.Player.bufConfig;
        int coins = Coins();
        // The event is random, so each branch checks its own kind by the popup text: the price
        // drop adds entry 445 and an ad cancels it, the price rise adds 444, and the rest move
        // coins once confirmed.
        if (popup.Contains("售价降低30%"))
        {
            Assert.Equal(3600f, bufs[445].NeedTime);
            play.Run("tap UiRandomCar/Root/Bt_Mv");
            Assert.False(bufs.ContainsKey(445));
        }
        else if (popup.Contains("售价提升50%"))
        {
            Assert.Equal(3600f, bufs[444].NeedTime);
        }
        else
        {
            play.Run("tap UiRandomCar/Root/Bt_Ok");
            Assert.True(popup.Contains("大量退货") ? Coins() < coins : Coins() > coins);
        }
        play.NoErrors();

        // An order bonus pays an hour of that car's line alone: line 1 makes 10 every 3 s.
        file = Play.Returning("1000", new[] { 1, 2 }, new[] { 1, 2 });
        PlayerPrefs.SetInt("ramcarnub", 0);
        PlayerPrefs.Save();
        play = new Play(file);
        // Seeding after the Play is built but before ToMenu fixes which event the menu draws, here
        // the order bonus.
        UnityEngine.Random.InitState(26);
        Assert.Contains("小蜜蜂订单暴增", play.ToMenu().Show("UiRandomCar/Root/Lb_Tip0"));
        coins = Coins();
        play.Run("tap UiRandomCar/Root/Bt_Ok");
        Assert.Equal(coins + 10800, Coins());
        play.NoErrors();
    }

    [Fact]
    public void APriceDropCancelledByAnAdTakesItsIconAway()
    {
        string file = Play.Returning("1000", new[] { 1 }, new[] { 1, 2 });
        PlayerConfig config = new PlayerConfig();
        config.Unserialized(PlayerPrefs.GetString("PlayerConfig"));
        // Adding entry 445 to the saved config before start gives a running price drop without
        // waiting on a random event.
        config.bufConfig.list.Add(new BufItem(445, 1, 3600, 0, 9999, 1));
        PlayerPrefs.SetString("PlayerConfig", config.Serialized().ToString());
        PlayerPrefs.Save();
        Play play = new Play(file).ToMenu();
        Assert.Contains("Content/1/Root1/EarnDown", play.Show("EarnDown"));
        int coins = Coins();
        play.Run("wait 3.2");
        Assert.Contains(Coins() - coins, new[] { 6, 12 });
        play.Run("ad no", "tap 1/Root1/EarnDown", "wait 1", "tap UiRandomCar/Root/Bt_Mv");
        Assert.Contains("Text: 广告播放失败", play.Show("UiTip"));
        Assert.True(Play.Player.bufConfig.ContainsKey(445));
        play.Run("ad yes", "wait 1", "tap 1/Root1/EarnDown", "wait 1", "tap UiRandomCar/Root/Bt_Mv", "wait 1");
        Assert.False(Play.Player.bufConfig.ContainsKey(445));
        // No button line in the show output means the EarnDown icon is gone.
        Assert.DoesNotContain("button", play.Show("EarnDown"));
        play.NoErrors();
    }

    /// <summary>
    /// Sets the switch to 1 and saves, then returns the file unchanged so the call can wrap
    /// Play.Returning inline.
    /// </summary>
    private static string WithPrefs(string file, string key)
    {
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
        return file;
    }

    /// <summary>
    /// Parses the coin text as an int, which throws once the total passes int.MaxValue.
    /// </summary>
    private static int Coins()
    {
        return int.Parse(Play.Player.Coin.SetToString());
    }
}
