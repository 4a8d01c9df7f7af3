/*
 * Checks menu state across restarts and rewards: the sound switch kept in PlayerPrefs, the badge
 * images that Badges reads under UiGameBegin/Red, and failure tips that stack and then leave.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Sound switch, badges, tips.
/// </summary>
public class MenuTests
{
    [Fact]
    public void SoundSwitchMutesAndIsKeptAcrossStarts()
    {
        string file = Play.Returning("100", new[] { 1 }, new[] { 1 });
        Play play = new Play(file).ToMenu();
        Assert.Contains("UiGameBegin/Bt_OpenSound", play.Run("tap Bt_CloseSound", "show Sound"));
        // Every AudioSource under SoundHelper.Self must be muted, both now and after the restart.
        Assert.All(SoundHelper.Self.GetComponentsInChildren<AudioSource>(), source => Assert.True(source.mute));
        play.Quit();
        play = new Play(file);
        Assert.Contains("UiGameBegin/Bt_OpenSound", play.Show("Sound"));
        Assert.All(SoundHelper.Self.GetComponentsInChildren<AudioSource>(), source => Assert.True(source.mute));
        Assert.Contains("UiGameBegin/Bt_CloseSound", play.Run("tap Bt_OpenSound", "show Sound"));
        Assert.All(SoundHelper.Self.GetComponentsInChildren<AudioSource>(), source => Assert.False(source.mute));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundSwtich"));
        play.NoErrors();
    }

    [Fact]
    public void BadgesShowWhatThereIsToTakeAndGoOnceTaken()
    {
        string file = Play.Returning("200", new[] { 1 }, new[] { 1 });
        PlayerPrefs.SetInt("KongtouSw", 1);
        PlayerPrefs.SetInt("DoubleSw", 1);
        PlayerPrefs.SetInt("SignDay", 2);
        PlayerPrefs.DeleteKey("PlayCount");
        PlayerPrefs.Save();
        Play play = new Play(file);
        // With both switches on, a second sign-in day and no spin count, four badges show at
        // start.
        Assert.Equal("Red0 Red1 Red3 Red4", Badges(play));
        play.Run("tap UiGetPrize/Root/Bt_Get", "wait 1", "tap UiGetCar/Root/Bt_Ok", "wait 1");
        Assert.Equal("Red0 Red1 Red4", Badges(play));
        // The free spin pays enough for a sponsor.
        play.Run("tap UiTurnTable/Root/Bt_Play", "wait 3", "tap UiTurnTable/Root/Bt_Close", "wait 1", "tap UiOffline/Root/Bt_Close", "wait 1");
        // The spin's prize makes a sponsor affordable, so Red2 appears as Red4 goes.
        Assert.Equal("Red0 Red1 Red2", Badges(play));
        play.Run("tap Bt_Kongtou", "tap UiKongtou/Root/Root0/Bt_Get", "tap UiGameBegin/Bt_Double", "tap UiDouble/Root/Bt_Get", "tap UiDouble/Root/Bt_Close");
        // Claiming the airdrop and the double boost clears Red0 and Red1.
        Assert.Equal("Red2", Badges(play));
        play.NoErrors();
    }

    [Fact]
    public void FailedAdsShowATipEachThatGoesAway()
    {
        string file = Play.Returning("100", new[] { 1 }, new[] { 1 });
        PlayerPrefs.SetInt("DoubleSw", 1);
        PlayerPrefs.Save();
        Play play = new Play(file).ToMenu();
        play.Run("ad no", "tap UiGameBegin/Bt_Double", "wait 1", "tap UiDouble/Root/Bt_Get", "wait 0.5", "tap UiDouble/Root/Bt_Get");
        string tips = play.Show("UiTip");
        Assert.Contains("UiTip/Item/Text: 广告播放失败\n", tips);
        // Two failed ads 0.5 s apart stack two tips, the first under Item and the second under 1.
        Assert.Contains("UiTip/1/Text: 广告播放失败\n", tips);
        Assert.DoesNotContain("UiTip/Item/", play.Run("wait 2", "show UiTip"));
        // Each tip leaves on its own: the first is gone after 2 s, the second half a second later.
        Assert.DoesNotContain("Text:", play.Run("wait 0.5", "show UiTip"));
        play.NoErrors();
    }

    /// <summary>
    /// Takes the four characters after the last slash of each image line, such as Red0 from a path
    /// ending in Red/Red0, in the order show prints; a name shorter than four characters makes
    /// Substring throw.
    /// </summary>
    private static string Badges(Play play)
    {
        string badges = string.Empty;
        foreach (string line in play.Show("UiGameBegin/Red").Split('\n'))
        {
            if (line.StartsWith("image "))
            {
                badges += " " + line.Substring(line.LastIndexOf('/') + 1, 4);
            }
        }
        return badges.Trim();
    }
}
