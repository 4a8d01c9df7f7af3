/*
 * Walks a new player through the tutorial, from claiming the first car and choosing a name to
 * starting the first race. It also checks the rules on the name step. Refused types a name,
 * presses Ok and checks that the step has not moved on.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Tutorial.
/// </summary>
public class TutorialTests
{
    [Fact]
    public void TutorialTakesANewPlayerIntoTheFirstRace()
    {
        Play play = new Play();
        Assert.Contains("Tip0: 欢迎来到你的汽车工厂", play.Show("UiGuide"));
        // The four-second wait covers the first car's reveal before its pop-up can be confirmed.
        play.Run("tap UiGuide/BeginRoot/Bt_GetLock", "wait 4");
        Assert.Contains("Lb_Name: 小蜜蜂", play.Show("UiGetCar"));
        play.Run("tap UiGetCar/Root/Bt_Ok", "wait 1", "tap UiGuide/BeginRoot/Bt_Ok", "type UiGuide/BeginRoot/InputName 阿明");
        play.Run("tap UiGuide/BeginRoot/Bt_Ok", "tap UiGuide/BeginRoot/Bt_Begin", "wait 1");
        Assert.Contains("img1/Text: 按住屏幕，绕着弯道漂移", play.Show("UiGuide/GameRoot"));
        play.Run("tap UiGuide/GameRoot/Bt_Ok", "wait 3");
        Assert.DoesNotContain("Canvas/UiGuide", play.Show("UiGuide"));
        Assert.Contains(".阿明", play.Show("UiGame/Body"));
        Assert.True(PeopleController.Self.transform.position.z > 1);
        // Once the race has started, the Guide key holds 2 and the car in use is index 1.
        Assert.Equal(2, PlayerPrefs.GetInt("Guide"));
        Assert.Equal(1, Play.Player.CarIndex);
        play.NoErrors();
    }

    [Fact]
    public void NameStepRefusesBadNamesAndSuggestsOne()
    {
        Play play = new Play();
        // Change on the new-car step leads to the name step as Ok does.
        play.Run("tap UiGuide/BeginRoot/Bt_GetLock", "wait 4", "tap UiGetCar/Root/Bt_Ok", "wait 1", "tap UiGuide/BeginRoot/Bt_Change");
        string old = Play.Player.Name;
        // Seven characters is one over the limit, while the six-character name below is accepted.
        // None of the refused names may change the stored name.
        Refused(play, "一二三四五六七", "名字太长了，最多6个字");
        Refused(play, "", "名字不能为空");
        Refused(play, "1", "这个名字不能用，请换一个");
        Refused(play, "我是笨蛋", "您输入的名字有敏感字.");
        Assert.Equal(old, Play.Player.Name);
        // Random has to fill the input with one of the AI names from CurAiConfig.
        string screen = play.Run("tap UiGuide/BeginRoot/InputName/Bt_Random", "show InputName");
        Assert.Contains(ConfigManager.CurAiConfig.list, ai => screen.Contains("InputName: " + ai.name + "\n"));
        screen = play.Run("type UiGuide/BeginRoot/InputName 一二三四五六", "tap UiGuide/BeginRoot/Bt_Ok", "show UiGuide");
        Assert.Contains("button Game/Canvas/UiGuide/BeginRoot/Bt_Begin", screen);
        Assert.Equal("一二三四五六", Play.Player.Name);
        play.NoErrors();
    }

    private static void Refused(Play play, string name, string tip)
    {
        // Each refusal must show its tip, leave the refused text in the input and keep Begin
        // hidden, so the player stays on the name step.
        string screen = play.Run("type UiGuide/BeginRoot/InputName " + name, "tap UiGuide/BeginRoot/Bt_Ok", "show UiGuide");
        Assert.Contains("Tip0: " + tip, screen);
        Assert.Contains("input Game/Canvas/UiGuide/BeginRoot/InputName: " + name + "\n", screen);
        Assert.DoesNotContain("Bt_Begin", screen);
    }
}
