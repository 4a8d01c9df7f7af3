using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Change car, race, race results.
/// </summary>
public class RaceTests
{
    [Fact]
    public void ChosenCarDrivesTheNextRace()
    {
        Play play = new Play(Play.Returning("1000", new[] { 1 }, new[] { 1, 2, 3 })).ToMenu();
        play.Run("tap UiGameBegin/Bt_Change", "wait 1");
        string list = play.Show("UiChangeCar");
        Assert.Contains("Item/Lb_Name: 小蜜蜂", list);
        Assert.Contains("Item[3]/Lb_Name: 疾风", list);
        // The third row, by the path that show prints for it.
        Assert.Contains("button Game/Canvas/UiChangeCar/Root/ScrollView/Viewport/Content/Item[3]/Bt_Use", list);
        // Choosing row 3 and closing the list puts car 3 on the menu and into the next race, which
        // Drives checks.
        play.Run("tap Content/Item[3]/Bt_Use", "tap UiChangeCar/Root/Bt_Close", "wait 1");
        Assert.Contains("Lb_Car: 疾风", play.Show("UiGameBegin/Bg_Carss"));
        play.Run("tap UiGameBegin/Bt_Begin", "wait 3");
        Assert.True(Drives(3));
        play.NoErrors();
    }

    [Fact]
    public void RaceDriftsRoundACurveAndFinishes()
    {
        Play play = Race(1, new[] { 1 });
        string hud = play.Show("UiGame/");
        Assert.Contains("RoadSilderBg/Text: 1", hud);
        Assert.Contains(".阿飞", hud);
        Assert.Contains("Body3/Text: 4.", hud);
        // Three seconds in, the player car has moved forward along z.
        Assert.True(PeopleController.Self.transform.position.z > 1);
        // Holding between the curve's In and Out triggers is a drift, which leaves extra line
        // speed once released.
        play.Run("trigger Edit#R#90/R#90/In", "hold", "wait 1", "trigger Edit#R#90/R#90/Out", "release", "wait 0.1");
        Assert.True(PeopleController.Self.AddLineSpeed > 0);
        play.Run("wait 1", "collide Edit#R#90/R#90");
        Assert.Equal(90f, PeopleController.Self.transform.eulerAngles.y, 1f);
        Assert.Contains("RoadSilderCenter: 0.18", play.Show("UiGame/"));
        Assert.Contains("Nub: 3", play.Run("trigger Edit#ZhongDian/End", "wait 1", "show UiGame/Nub"));
        Assert.Contains("Rank0/Text: 阿飞", play.Run("wait 3.5", "show UiEnding"));
        play.NoErrors();
    }

    [Fact]
    public void AiCarsDriveTheTrackAndOvertakeAStalledPlayer()
    {
        Play play = Race(1, new[] { 1 });
        Assert.Equal(3, AiManager.Self.AiCarList.Count);
        Assert.All(AiManager.Self.AiCarList, car => Assert.NotEqual("阿飞", car.AiName));
        play.Run("wait 10");
        // Ten seconds in, every AI car is on a track piece short of the finish.
        Assert.All(AiManager.Self.AiCarList, car => Assert.InRange(car.CurNub, 1, MapManager.Self.MainMapNub - 1));
        play.Run("wait 40");
        // Each AI car that reaches the finish scores it, 10 fewer than the one before.
        int end = MapManager.Self.MainMapNub + 100;
        // If MainMapNub were 20, the scores would be 120, 110 and 100.
        Assert.Equal(new[] { end, end - 10, end - 20 }, AiManager.Self.AiCarList.Select(car => car.CurNub).OrderByDescending(nub => nub));
        Assert.All(AiManager.Self.AiCarList, car => Assert.False(car.IsRun));
        // The player is listed fourth, behind the three AI cars.
        Assert.Contains("Body3/Text: 4.阿飞", play.Show("UiGame/Body"));
        // Crossing the finish behind them loses.
        string screen = play.Run("trigger Edit#ZhongDian/End", "wait 4.5", "show Canvas");
        Assert.Contains("UiEndLose", screen);
        Assert.DoesNotContain("UiEnding", screen);
        play.NoErrors();
    }

    [Fact]
    public void CarWonDuringARaceWaitsForTheMenu()
    {
        Play play = Race(1, new[] { 1, 2 }, new[] { 1 });
        play.Run("wait 3");
        Assert.True(Play.Player.CarList.ContainsKey(2));
        Assert.DoesNotContain("Canvas/UiGetCar", play.Show("UiGetCar"));
        play.Run("trigger Edit#ZhongDian/End", "wait 4.5", "tap UiEnding/Root/Scale/CoinRoot/Bt_Get", "wait 1");
        Assert.Contains("Lb_Name: 城市之星", play.Show("UiGetCar"));
        play.NoErrors();
    }

    [Fact]
    public void WinPaysThePlayersRowAndMovesToTheNextLevel()
    {
        Play play = Race(1);
        string result = play.Run("trigger Obs#Jinbi/Coin", "trigger Obs#Jinbi[2]/Coin", "trigger Edit#ZhongDian/End", "wait 4.5", "show UiEnding");
        Assert.Contains("Rank0/Text: 阿飞", result);
        Assert.Contains("Rank3/Text: ", result);
        string before = Play.Player.Coin.SetToString();
        play.Run("tap UiEnding/Root/Scale/CoinRoot/Bt_Get");
        string paid = Paid(before);
        Assert.Equal(2, Play.Player.CaseIndex);
        // The coin animation shows the same paid amount in unit text.
        Assert.Contains("Lb_Nub[2]: " + new BigInt(paid).GetUnitText(), play.Run("wait 0.3", "show UiCoinAni"));
        string menu = play.Run("wait 1.5", "show Canvas");
        Assert.DoesNotContain("UiCoinAni", menu);
        Assert.False(UiCoinAni.Self.Father.activeSelf);
        Assert.DoesNotContain("UiEnding", menu);
        Assert.Contains("UiGameBegin/Lb_Case: 当前关卡2", menu);
        // First place pays 50 s of earnings (173 a second) plus a tenth of 2 s for the 2 coins.
        Assert.Equal("8684", paid);
        play.NoErrors();
    }

    [Fact]
    public void FallLosesPaysTheCoinsAndKeepsTheLevel()
    {
        Play play = Race(3);
        // A coin already taken is hidden, and a hidden collider touches nothing.
        play.Run("trigger Obs#Jinbi/Coin", "wait 1", "trigger Obs#Jinbi/Coin");
        // Two distinct coins pay 34, the retriggered first one counting once.
        Assert.Contains("Lb_Coin: 34", play.Run("trigger Obs#Jinbi[2]/Coin", "fall", "wait 0.1", "show UiEndLose"));
        Assert.All(AiManager.Self.AiCarList, car => Assert.False(car.IsRun));
        string before = Play.Player.Coin.SetToString();
        play.Run("tap UiEndLose/Root/Bt_Get");
        Assert.Equal("34", Paid(before));
        Assert.Equal(3, Play.Player.CaseIndex);
        string menu = play.Run("wait 1", "show Canvas");
        Assert.DoesNotContain("UiEndLose", menu);
        Assert.Contains("UiGameBegin/Lb_Case: 当前关卡3", menu);
        play.NoErrors();
    }

    [Fact]
    public void DoubleNeedsAWatchedAd()
    {
        Play play = Race(1);
        play.Run("trigger Edit#ZhongDian/End", "wait 4.5", "ad no");
        string before = Play.Player.Coin.SetToString();
        string screen = play.Run("tap UiEnding/Root/Scale/CoinRoot/Bt_Double", "show Canvas");
        // A failed ad pays nothing and leaves the normal collect button on screen.
        Assert.Equal("0", Paid(before));
        Assert.Contains("UiTip/Item/Text: 广告播放失败", screen);
        Assert.Contains("UiEnding/Root/Scale/CoinRoot/Bt_Get", screen);
        before = Play.Player.Coin.SetToString();
        play.Run("ad yes", "tap UiEnding/Root/Scale/CoinRoot/Bt_Double");
        // 17300 is twice 50 × 173 = 8650, with no coins taken in this race.
        Assert.Equal("17300", Paid(before));
        Assert.Equal(2, Play.Player.CaseIndex);
        // The next race is at level 2; the ad button on the lose screen also pays nothing when the
        // ad fails.
        play.Run("wait 3", "tap UiGameBegin/Bt_Begin", "wait 3", "trigger Obs#Jinbi/Coin", "fall", "wait 0.1", "ad no");
        before = Play.Player.Coin.SetToString();
        screen = play.Run("tap UiEndLose/Root/Button", "show Canvas");
        Assert.Equal("0", Paid(before));
        Assert.Contains("UiTip/Item/Text: 广告播放失败", screen);
        play.NoErrors();
    }

    /// <summary>
    /// A returning player at level caseIndex with lines 1-3 (173 coins a second) in a race 3 s old.
    /// </summary>
    private static Play Race(int caseIndex, int[] lines = null, int[] cars = null)
    {
        // Cars default to the same ids as the lines, so each line's car is already owned.
        lines = lines ?? new[] { 1, 2, 3 };
        Play play = new Play(Play.Returning("1000", lines, cars ?? lines, 10, caseIndex)).ToMenu();
        play.Run("tap UiGameBegin/Bt_Begin", "wait 3");
        return play;
    }

    private static string Paid(string before)
    {
        // Subtracts in BigInt and prints the difference as plain digits, as the comparisons with
        // 8684 and 17300 expect.
        return (Play.Player.Coin - new BigInt(before)).SetToString();
    }

    private static bool Drives(int car)
    {
        // Only direct children of the player are searched for Model<car>(Clone), the name Unity
        // gives an instantiated copy of a prefab.
        Transform ts = PeopleController.Self.transform;
        for (int i = 0; i < ts.childCount; i++)
        {
            if (ts.GetChild(i).name == "Model" + car + "(Clone)")
            {
                return true;
            }
        }
        return false;
    }
}
