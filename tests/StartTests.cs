using UnityEngine;
using Xunit;

/// <summary>
/// J1 splash, J2 start and save, J3 daily sign-in, J4 offline earnings.
/// </summary>
public class StartTests
{
    [Fact]
    public void SplashShowsTheNoticeThenTheGame()
    {
        Play play = new Play(null, 1.1f);
        Assert.Contains("image Loading/Heath: heath", play.Show());
        play.Run("wait 4");
        Assert.DoesNotContain("Game/", play.Show());
        play.Run("wait 1");
        string screen = play.Show();
        Assert.DoesNotContain("Loading/", screen);
        Assert.Contains("button Game/Canvas/UiGuide/BeginRoot/Bt_GetLock", screen);
        play.NoErrors();
    }
}
