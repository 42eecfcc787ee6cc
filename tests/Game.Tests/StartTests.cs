/*
 * Covers boot to the start page, the intro before a run, the start-page buttons and settings, and
 * pages opened through UIManager.ShowPage. Tests mostly drive Harness with text commands and use
 * Harness.Find, where a null result marks a page as closed or destroyed. GameStateManagerState
 * exposes the manager's private current state as a number: the tests expect 1 on the start page
 * and 2 once a run begins. The logo test builds its own minimal scene with Harness.Empty instead
 * of the full boot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Starting the game: the logo, the start page, its settings and the pages that UIManager opens.</summary>
public class StartTests
{
    [Fact]
    public void TheLogoPassesAndTheStartPageShowsLevelAndGold()
    {
        // Boot alone leaves the logo up. The start page appears only after the 2.5-second wait.
        Harness.Boot();
        Assert.NotNull(Harness.Find("Canvas/Logo"));
        Assert.Null(Harness.Find("Cn_Panel_GameStart(Clone)"));
        Harness.Run("wait 2.5");

        Assert.Null(Harness.Find("Canvas/Logo"));
        // On a fresh save the level label ends in level 1 and the gold label reads 0.
        Assert.Equal("等级 1", Harness.Text("Text_Level"));
        Assert.Equal("0", Harness.Text("Text_GoldCoin"));
        Assert.NotNull(Harness.Find("Panel_Background(Clone)/Anchors_Top/Image_UFO"));
        Assert.Equal(1, GameStateManagerState());
        // Setting PlayerGoldNum directly is expected to reach the gold label within one frame.
        GameDataManager.PlayerGoldNum = 12;
        Harness.Run("frames 1");
        Assert.Equal("12", Harness.Text("Text_GoldCoin"));
    }

    /// <summary>
    /// Reads the private curGameState field by reflection and casts its state to int. If the field
    /// is renamed, GetField returns null and GetValue throws.
    /// </summary>
    static int GameStateManagerState()
    {
        var field = typeof(GameStateManager).GetField("curGameState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        return (int)((BaseGameState)field.GetValue(GameStateManager.Instance)).state;
    }

    [Fact]
    public void PlayRunsTheUfoClipThenEntersTheRunState()
    {
        Harness.BootToStartPage();
        // One second after Start the state is still 1 while the intro runs. By two seconds it is
        // 2, and the run panel has replaced the start panel.
        Harness.Run("click Button_Start", "wait 1");
        Assert.Equal(1, GameStateManagerState());
        Harness.Run("wait 1");
        Assert.Equal(2, GameStateManagerState());
        Assert.NotNull(Harness.Find("Cn_Panel_GameRun1(Clone)"));
        Assert.Null(Harness.Find("Cn_Panel_GameStart(Clone)"));
    }

    [Fact]
    public void RateGoesToTheStoreAndNoAdsToThePlatformWithoutAGrant()
    {
        Harness.BootToStartPage();
        // The rate button opens the game's store page through Application.OpenURL.
        Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=com.torvedor.SquareBlocks", Harness.Log("click Button_Praise"));
        // Without a grant from the platform, the NotAds key stays 0 and the NoAds button remains.
        // This page has no Button_Rank.
        Harness.Run("click Button_NoAds", "wait 1");
        Assert.Equal(0, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds"));
        Assert.NotNull(Harness.Find("Button_NoAds"));
        Assert.Null(Harness.Find("Button_Rank"));
    }

    [Fact]
    public void SettingSwitchesPersistAcrossARestart()
    {
        Harness.BootToStartPage();
        // MusicOpen turns music off: its button becomes Button_MusicClose and the effect source
        // mutes. ShockOpen does the same for vibration.
        Harness.Run("click Button_Sitting", "click Button_MusicOpen", "click Button_ShockOpen");
        Assert.NotNull(Harness.Find("Button_MusicClose"));
        Assert.Null(Harness.Find("Button_MusicOpen"));
        Assert.True(Singleton<SoundManager>.Instance.EffAS.mute);

        // Both switches are read back after a restart, showing that they are saved and not just
        // held in memory.
        Harness.Restart();
        Harness.Run("wait 3", "click Button_Sitting");
        Assert.NotNull(Harness.Find("Button_MusicClose"));
        Assert.NotNull(Harness.Find("Button_ShockClose"));
        Assert.True(Singleton<SoundManager>.Instance.EffAS.mute);
        // MusicClose turns music back on, saves MusicOpen as 1 and unmutes the effect source.
        Harness.Run("click Button_MusicClose");
        Assert.Equal(1, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen"));
        Assert.False(Singleton<SoundManager>.Instance.EffAS.mute);
    }

    [Fact]
    public void TheSettingsCloseButtonShowsAnInterstitialAndAnSdkAnswerClosesThePage()
    {
        Harness.BootToStartPage();
        // Closing settings requests an interstitial ad, and the page is already gone before any
        // SDK answer arrives.
        string log = Harness.Log("click Button_Sitting", "click Button_Black");
        Assert.Contains("[Android] showInterstitial INTER_AD_3", log);
        Assert.Null(Harness.Find("Cn_Panel_Setting(Clone)"));

        // With settings open again, the SDK's interstitial callback tagged SettingHome also closes
        // the page.
        Harness.Run("click Button_Sitting", "send GameSdkManager SDKCallBack Interstitial SettingHome");
        Assert.Null(Harness.Find("Cn_Panel_Setting(Clone)"));
    }

    [Fact]
    public void ATeachingPageOpensThroughUIManagerAndClosesFromItsButton()
    {
        Harness.BootToStartPage();
        // Pages are created by UIManager.ShowPage. A frame is stepped so the page can set itself
        // up before its texts are read.
        UIManager.Instance.ShowPage<Panel_Teaching_DrawCard>();
        Harness.Run("frames 1");
        Assert.Equal("1/2", Harness.Text("Text_NumberPages"));
        Harness.Run("click Button_Next");
        Assert.Equal("2/2", Harness.Text("Text_NumberPages"));
        // On the last of the two pages the Next button is gone and Page02 is shown.
        Assert.Null(Harness.Find("Button_Next"));
        Assert.NotNull(Harness.Find("Page02"));
        Harness.Run("click Static_Image_Bg/Button_Close");
        Assert.Null(Harness.Find("Panel_Teaching_DrawCard(Clone)"));

        // Reopening after close starts back at 1/2, so the page position is not kept between
        // openings.
        UIManager.Instance.ShowPage<Panel_Teaching_DrawCard>();
        Harness.Run("frames 1");
        Assert.Equal("1/2", Harness.Text("Text_NumberPages"));

        UIManager.Instance.ShowPage<Panel_Teaching_Gesture>();
        Harness.Run("click Panel_Teaching_Gesture(Clone)/Close");
        Assert.Null(Harness.Find("Panel_Teaching_Gesture(Clone)"));
    }

    [Fact]
    public void FollowUpLogosPlayOneAfterAnotherBeforeTheGameLoads()
    {
        Harness.Empty();
        // Registers a factory for scene 1 that creates an object named Game. That object's
        // presence shows that the scene load happened.
        UnityEngine.SceneManagement.SceneManager.Register(1, () => new GameObject("Game"));
        GameObject canvas = new GameObject("Canvas");
        new GameObject("Background").AddComponent<Image>().transform.SetParent(canvas.transform);
        new GameObject("Logo").AddComponent<Image>().transform.SetParent(canvas.transform);
        LogoCtrl logo = canvas.AddComponent<LogoCtrl>();
        // Each logo is expected to fade from alpha 0 to full white over animationTimes, one
        // second.
        logo.logoAnimationData = new LogoAnimationData { animationTimes = 1, isUseColor = true, startColor = new Color(1, 1, 1, 0), endColor = Color.white };
        // Two LogoData entries add logos as canvas children 2 and 3, after Background and Logo.
        // They fade in turn: the second from 1 to 2 s (half done at 1.5), the third from 2 to 3 s
        // (half done at 2.5).
        logo.logoDatas = new System.Collections.Generic.List<LogoData> { new LogoData(), new LogoData() };
        Engine.Wait(1.5f);
        Image second = canvas.transform.GetChild(2).GetComponent<Image>(), third = canvas.transform.GetChild(3).GetComponent<Image>();
        Assert.InRange(second.color.a, 0.3f, 0.7f);
        Assert.Equal(0f, third.color.a);
        Engine.Wait(1);
        Assert.Equal(1f, second.color.a);
        Assert.InRange(third.color.a, 0.3f, 0.7f);
        // Scene 1 loads only after the last fade, so it is absent at 2.5 s and present by 3.1 s.
        Assert.Null(GameObject.Find("Game"));
        Engine.Wait(0.6f);
        Assert.NotNull(GameObject.Find("Game"));
    }

    [Fact]
    public void TheRatingAndNoAdsPagesCloseFromTheirButtons()
    {
        Harness.BootToStartPage();
        UIManager.Instance.ShowPage<UIGameEvaluate>();
        // The rating page's OK button opens a URL and closes the page.
        Assert.Contains("[Application] OpenURL", Harness.Log("click Star/Button_Ok"));
        Assert.Null(Harness.Find("UIGameEvaluate(Clone)"));

        UIManager.Instance.ShowPage<UIGameNotAds>();
        Harness.Run("click Panel_RequestNoAds(Clone)/Static_Image_Bg/Button_Close");
        // Closing the no-ads page opens the result page only when Twenty48Data.isOver is true.
        Assert.Null(Harness.Find("Panel_RequestNoAds(Clone)"));
        Assert.Null(Harness.Find("Cn_Panel_Result1(Clone)"));
        Twenty48Data.isOver = true;
        UIManager.Instance.ShowPage<UIGameNotAds>();
        Harness.Run("click Panel_RequestNoAds(Clone)/Static_Image_Bg/Button_Close");
        Assert.NotNull(Harness.Find("Cn_Panel_Result1(Clone)"));
    }
}
