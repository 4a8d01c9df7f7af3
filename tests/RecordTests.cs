/*
 * Checks the data layer the game rests on without driving any screen: BigInt arithmetic and its
 * short unit text, a PlayerConfig written to text and read back, and the config tables together
 * with every level map. Each test first calls the ConfigManager initialisers it depends on,
 * because the code under test reads the static tables they fill.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rules under every job: coin numbers, the save record, the config files and the level maps.
/// </summary>
public class RecordTests
{
    [Fact]
    public void BigIntCountsComparesAndShortens()
    {
        // GetUnitText looks up unit suffixes, so the suffix table has to be loaded before any
        // shortening is asserted.
        ConfigManager.InitSuffixConfig();
        BigInt a = new BigInt("123456789012345678901234567890");
        Assert.Equal("123456789012345678901234567891", (a + new BigInt(1)).SetToString());
        Assert.Equal("-3", (new BigInt(5) - new BigInt("8")).SetToString());
        Assert.Equal("246913578024691357802469135780", (a * 2).SetToString());
        Assert.Equal("3", (new BigInt(7) / 2).SetToString());
        // Division truncates toward zero. That is why -7 / 2 gives -3 rather than -4, the mirror
        // of 7 / 2 giving 3.
        Assert.Equal("-3", (new BigInt(-7) / 2).SetToString());
        Assert.True(new BigInt(5) >= new BigInt(5));
        Assert.False(new BigInt(4) >= new BigInt("5"));
        Assert.Equal("999", new BigInt(999).GetUnitText());
        Assert.Equal("1K", new BigInt(1000).GetUnitText());
        Assert.Equal("1.5K", new BigInt(1500).GetUnitText());
        // Short text cuts to two decimals rather than rounding, so 1.999 thousand reads 1.99K, not
        // 2K. Trailing zeros are dropped, so 1500 reads 1.5K and 1000 reads 1K.
        Assert.Equal("1.99K", new BigInt(1999).GetUnitText());
        Assert.Equal("1.23M", new BigInt(1234567).GetUnitText());
    }

    [Fact]
    public void PlayerConfigReadsBackWhatItSaved()
    {
        PlayerConfig saved = new PlayerConfig();
        saved.Name = "阿飞";
        saved.CaseIndex = 7;
        saved.CarIndex = 24;
        saved.Coin = "98765432109876543210";
        saved.LeaveTime = "1700000000";
        saved.buildConfig = new List<CarQuantitativeItem> { new CarQuantitativeItem { id = 2, earn = "120", lv = 3 }, null };
        saved.bufConfig = new BufConfig { list = new List<BufItem> { new BufItem(555, 999, 3600, 0, 3, 2) } };
        saved.bufConfig.list[0].UseTime = 12.5f;
        // CarList is left null on purpose. The reader below starts with one car, so the test can
        // see whether a null list overwrites it.
        saved.CarList = null;

        PlayerConfig read = new PlayerConfig();
        read.CarList = new List<UseCar> { new UseCar(1) };
        // The text form of Serialized is fed straight into Unserialized, so every field makes a
        // full round trip through text.
        read.Unserialized(saved.Serialized().ToString());

        Assert.Equal("阿飞", read.Name);
        Assert.Equal(7, read.CaseIndex);
        Assert.Equal(24, read.CarIndex);
        Assert.Equal("98765432109876543210", read.Coin);
        Assert.Equal("1700000000", read.LeaveTime);
        // A null entry is written as null and dropped on reading.
        CarQuantitativeItem line = Assert.Single(read.buildConfig);
        Assert.Equal(3, line.lv);
        Assert.Equal("120", line.earn);
        Assert.Equal(12.5f, read.bufConfig.list[0].UseTime);
        // NeedTime comes from the third BufItem constructor argument, 3600, and has to come back
        // as a float.
        Assert.Equal(3600f, read.bufConfig.list[0].NeedTime);
        // A null list is written as null, which leaves the reader's list as it was.
        Assert.Equal(1, Assert.Single(read.CarList).CarIndex);
        // The game's own record keeps the leave time when it is saved again.
        UsePlayConfig use = new UsePlayConfig();
        // UsePlayConfig is filled from the record that was read back and then serialized again, so
        // the leave time has to pass through both steps unchanged.
        use.Unserialized(read);
        Assert.Equal("1700000000", use.Serialized().LeaveTime);
    }

    [Fact]
    public void EveryConfigLoadsAndEveryLevelHasATrack()
    {
        // The three initialisers fill the tables read below, including the resource list that the
        // map loop depends on.
        ConfigManager.Init();
        ConfigManager.InitCorResConfig();
        ConfigManager.InitMinganConfig();
        Assert.Equal(6, ConfigManager.CurCarQuantitativeConfig.Count);
        Assert.Equal(50, ConfigManager.ClientCorresResList.list.Length);
        // Levels are numbered 1 to 50, one for each of the 50 resource entries asserted above.
        for (int level = 1; level <= 50; level++)
        {
            MapManager.Self.Load(level);
            Assert.True(MapManager.Self.MainMapNub > 0);
            List<UnityEngine.Transform> track = MapManager.Self.GetBuildList();
            // Every track's build list has to open with a Qidian node and close with an
            // Edit#ZhongDian node. A map missing either end fails here.
            Assert.StartsWith("Qidian", track[0].name);
            Assert.StartsWith("Edit#ZhongDian", track[track.Count - 1].name);
        }
    }
}
