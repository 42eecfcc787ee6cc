/*
 * Drives the booted game through Harness text commands (clicks, waits, frame steps, touches) and
 * checks the shop's gem-pack rows, its skin rows and the sound and vibration switches. Tests start
 * from Harness.BootToStartPage, open the shop with the Button_Skin click, and reach rows by child
 * index under a scroll view's Content. Assertions read both live values such as
 * GameDataManager.PlayerGoldNum and the values saved through GamePlayerPrefsManager, so a grant
 * passes only if it is both shown and stored. Row and Shown are the shared lookups.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop's gem packs and skins, and the game's sounds.</summary>
public class ShopTests
{
    /// <summary>
    /// Returns the child at the given index under the named object, in sibling order, so index 0 is
    /// the first row listed.
    /// </summary>
    static Transform Row(string content, int index) { return Harness.Find(content).transform.GetChild(index); }
    /// <summary>
    /// Uses activeInHierarchy rather than activeSelf, so a child under an inactive parent also
    /// reads as hidden. Transform.Find returns null for a missing path, so a renamed child makes
    /// this throw instead of returning false.
    /// </summary>
    static bool Shown(Transform t, string path) { return t.Find(path).gameObject.activeInHierarchy; }

    [Fact]
    public void AFreePackOnceDuePlaysTheRewardedAdAndAddsFiveGold()
    {
        Harness.BootToStartPage();
        Harness.Run("click Button_Skin");
        Transform pack = Row("ShopScrollView/Content", 0);
        // Right after boot the first pack's free timer is still running. Its buy button is hidden,
        // and the countdown reads as minutes and seconds from 9:00 to 10:59.
        Assert.False(Shown(pack, "Button_Buy"));
        Assert.Matches(@"^(9|10):\d\d$", pack.Find("Text_Time").GetComponent<Text>().text);

        // Putting the due time one second in the past makes the pack due. The single stepped frame
        // lets the row notice this and show its button.
        GameDataManager.Instance.nextFreeDate1 = DateTime.Now.AddSeconds(-1);
        Harness.Run("frames 1");
        Assert.True(Shown(pack, "Button_Buy"));
        // Harness.Log runs the commands and returns what was logged while they ran. The test
        // expects the platform's rewarded-video call, carrying the pack key and an ad slot.
        string log = Harness.Log("click ShopScrollView/Content/ShopGold(Clone)/Button_Buy", "wait 0.1");
        Assert.Contains("[Android] showRewardedVideo Gold1 VIDEO_AD_2", log);
        Assert.Equal(5, GameDataManager.PlayerGoldNum);
        // Gold icons fly under GoldParent after the grant and are all gone within a second.
        Assert.True(Harness.Find("GoldParent").transform.childCount > 0);
        Harness.Run("wait 1");
        Assert.Equal(0, Harness.Find("GoldParent").transform.childCount);
        Assert.Equal(5, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerGoldNum));
        Assert.False(Shown(pack, "Button_Buy"));
        // After claiming, the next free time is about ten minutes ahead. The range 590 to 600
        // seconds allows for the time the click and waits used.
        Assert.InRange((GameDataManager.Instance.nextFreeDate1 - DateTime.Now).TotalSeconds, 590, 600);
    }

    [Fact]
    public void AClosedShopIsKeptHiddenAndShowsAgainInFrontWithItsRowsAfterATurn()
    {
        Harness.BootToStartPage();
        Harness.Run("click Button_Skin");
        // The shop page object is kept so it can be compared after reopening.
        GameObject shop = Harness.Page<UIGameSkin>().gameobject;
        // Closes the shop, starts a game, and dismisses the opening touch pages so a shot can be
        // fired.
        Harness.Run("click Panel_Shop(Clone)/Button_Close", "click Button_Start", "wait 2", "touch down 540 1000", "touch up 540 1000", "wait 0.5");
        Assert.False(shop.activeSelf);
        Harness.FireAt(Harness.Blocks().First().transform.position);
        Harness.WaitForTurnEnd();
        Assert.Equal(2, BlockManager.LineNum);
        Assert.Empty(Engine.Exceptions);

        Harness.Run("click Button_Pause", "click Button_Home", "wait 0.5");
        // Reopening the shop is expected to report an open count to the platform.
        Assert.Contains("[Android] OpenNum", Harness.Log("click Button_Skin"));
        // Closing only deactivated the shop. The same object comes back, made last among its
        // siblings so it draws in front, and its five pack rows are rebuilt.
        Assert.Same(shop, Harness.Page<UIGameSkin>().gameobject);
        Assert.True(shop.activeInHierarchy);
        Assert.Equal(shop.transform.parent.childCount - 1, shop.transform.GetSiblingIndex());
        Assert.Equal(5, Harness.Find("ShopScrollView/Content").transform.childCount);
        Assert.Matches(@"^(9|10):\d\d$", Row("ShopScrollView/Content", 0).Find("Text_Time").GetComponent<Text>().text);
    }

    [Fact]
    public void APaidPackGoesToThePlatformAndGrantsNothing()
    {
        Harness.BootToStartPage();
        Harness.Run("click Button_Skin");
        // Row 3 is a paid pack with a price and a gem count.
        Transform paid = Row("ShopScrollView/Content", 3);
        Assert.Equal("$1.99", paid.Find("Button_Buy/Text_Money").GetComponent<Text>().text);
        Assert.Equal("200 GEMS", paid.Find("Text_GoldNum").GetComponent<Text>().text);
        // Invoking the button's onClick directly skips the harness's click lookup. The test
        // expects no gold to be granted, and the clicked button object to be held in
        // TheSpeceBallData.Gode3.
        paid.Find("Button_Buy").GetComponent<Button>().onClick.Invoke();
        Harness.Run("wait 1");
        Assert.Equal(0, GameDataManager.PlayerGoldNum);
        Assert.Same(paid.Find("Button_Buy").gameObject, TheSpeceBallData.Gode3);
    }

    [Fact]
    public void BuyingASkinUnlocksItWithEnoughGoldAndShakesTheLockWithout()
    {
        Harness.BootToStartPage();
        // With 15 gold, the skin in row 2 costs more than the player has, while row 1 costs 10 (15
        // − 10 = 5).
        GameDataManager.PlayerGoldNum = 15;
        Harness.Run("click Button_Skin");
        Transform dear = Row("SkinScrollView/Content", 2);
        dear.Find("Money/ButtonBuy").GetComponent<Button>().onClick.Invoke();
        // A buy without enough gold only plays the lock's Animation, and leaves gold and isLock
        // unchanged.
        Assert.True(dear.Find("Image_Lock").GetComponent<Animation>().isPlaying);
        Assert.Equal(15, GameDataManager.PlayerGoldNum);
        Assert.Equal(0, dear.GetComponent<SkinIsLock>().isLock);

        Transform cheap = Row("SkinScrollView/Content", 1);
        cheap.Find("Money/ButtonBuy").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(5, GameDataManager.PlayerGoldNum);
        Assert.True(Shown(cheap, "Button_Use"));
        Assert.False(Shown(cheap, "Money"));
        // The lock image of a bought skin stays shown until after this wait.
        Harness.Run("wait 1.2");
        Assert.False(Shown(cheap, "Image_Lock"));
        // The saved skins array has five entries. The skin bought from row 1 appears as its first
        // entry, so row 0 is not stored there. The Subscribe key is also set to 1.
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Singleton<GamePlayerPrefsManager>.Instance.GetSkinsData());
        Assert.Equal(1, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.Subscribe));
        Assert.Equal(5, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerGoldNum));
    }

    [Fact]
    public void AUsedSkinIsKeptAndWornByTheBallsAfterARestart()
    {
        Harness.BootToStartPage();
        GameDataManager.PlayerGoldNum = 10;
        Harness.Run("click Button_Skin");
        Transform skin = Row("SkinScrollView/Content", 1);
        skin.Find("Money/ButtonBuy").GetComponent<Button>().onClick.Invoke();
        // Using the bought skin moves the Image_Used mark from row 0 to row 1.
        skin.Find("Button_Use").GetComponent<Button>().onClick.Invoke();
        Assert.True(Shown(skin, "Image_Used"));
        Assert.False(Shown(Row("SkinScrollView/Content", 0), "Image_Used"));

        // Harness.Restart reloads the game. Three seconds covers the 2.5-second logo before the
        // start page.
        Harness.Restart();
        Harness.Run("wait 3", "click Button_Skin");
        skin = Row("SkinScrollView/Content", 1);
        Assert.True(Shown(skin, "Image_Used"));
        Assert.False(Shown(skin, "Button_Use"));
        // Row 2 was never bought, so it has no Use button.
        Assert.False(Shown(Row("SkinScrollView/Content", 2), "Button_Use"));
        // After the restart the balls wear row 1's sprite, which is named Skin1.
        Assert.Equal("Skin1", GamePlayer.Instance.ListBall[0].GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SoundsPlayFromTheirClipsAndTheSwitchesSilenceThem()
    {
        Harness.BootToStartPage();
        SoundManager sound = Singleton<SoundManager>.Instance;
        Harness.Run("click Button_Sitting");
        // EffAS.History records each clip the effect source played, so its last entry is the click
        // sound.
        Assert.Equal("ButtonClick", sound.EffAS.History.Last().name);
        // Clicking MusicOpen turns music off and mutes the effect source. Later clicks therefore
        // add nothing to History, which the count comparison checks.
        Harness.Run("click Button_MusicOpen");
        int heard = sound.EffAS.History.Count;
        Harness.Run("click Button_ShockOpen", "click Button_Black");
        Assert.Equal(heard, sound.EffAS.History.Count);

        Harness.Play();
        // With vibration on, sinking the lowest row is expected to vibrate the handheld.
        Assert.Contains("[Handheld] Vibrate", Harness.Log(Harness.SinkLowestRow));
        Harness.BootToStartPage();
        // On a fresh start page, ShockOpen turns vibration off before the game starts. The same
        // sinking must then not vibrate.
        Harness.Run("click Button_Sitting", "click Button_ShockOpen", "click Button_Black", "click Button_Start", "wait 2", "touch down 540 1000", "touch up 540 1000");
        Assert.DoesNotContain("[Handheld] Vibrate", Harness.Log(Harness.SinkLowestRow));
    }
}
