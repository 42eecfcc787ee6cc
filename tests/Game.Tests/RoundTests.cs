/*
 * Plays the ball game from the start page into the pages around its turns: pause, home, reset and
 * its confirmation, both revive tiers and the ad revive, the result and its share, restarts on the
 * same data folder, and SDK answers sent as messages. Outcomes are read from found page objects,
 * label texts, saved PlayerPrefs values and the static game data. Board gives a sorted snapshot of
 * every block, so two boards can be compared across a restart.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The pages around the turns: pause, home, reset, death and revive, result, saving and the SDK answers.</summary>
public class RoundTests
{
    /// <summary>
    /// Reads the saved integer, the value that a restart would load.
    /// </summary>
    static int Prefs(string key) { return Singleton<GamePlayerPrefsManager>.Instance.GetIntData(key); }

    [Fact]
    public void PauseHoldsTheBallsAndContinueLetsThemGoOn()
    {
        Harness.Play();
        Harness.FireAt(new Vector3(0, 5, 0));
        Harness.Run("wait 0.5");
        // Half a second after the shot the first ball is in flight. Its velocity is kept to check
        // that continuing restores it, and the pause must hold its position for a whole second.
        Ball ball = GamePlayer.Instance.ListBall[0];
        Vector2 velocity = ball.rigidBody.velocity;
        Harness.Run("click Button_Pause");
        Vector3 held = ball.transform.position;
        Harness.Run("wait 1");
        Assert.Equal(held, ball.transform.position);
        Assert.NotNull(Harness.Find("Cn_Panel_GamePause(Clone)"));

        // Continue must close the pause page within a frame and give the ball back the same
        // velocity, to two decimals.
        Harness.Run("click Button_Continue", "frames 1");
        Assert.Null(Harness.Find("Cn_Panel_GamePause(Clone)"));
        Assert.Equal(velocity.x, ball.rigidBody.velocity.x, 2);
        Assert.Equal(velocity.y, ball.rigidBody.velocity.y, 2);
        Assert.False(TheSpeceBallData.isPause);
        Harness.Run("wait 1.1");
        Assert.False(TheSpeceBallData.isRevice);
    }

    [Fact]
    public void HomeKeepsTheBoardAndPlayContinuesIt()
    {
        Harness.Play();
        Harness.FireAt(new Vector3(0, 5, 0));
        Harness.WaitForTurnEnd();
        var board = Board();
        Harness.FireAt(new Vector3(0, 5, 0));
        // Home during a flight returns to the start page, removes the run page and saves HaveGame
        // as 1.
        Harness.Run("wait 0.3", "click Button_Pause", "click Button_Home", "wait 0.5");
        Assert.NotNull(Harness.Find("Cn_Panel_GameStart(Clone)"));
        Assert.Null(Harness.Find("Cn_Panel_GameRun1(Clone)"));
        Assert.Equal(1, Prefs("HaveGame"));

        // Starting again continues the game: the score shows 2 and each block keeps its row
        // height. A single ball is present and can be fired at once.
        Harness.Run("click Button_Start", "wait 2", "wait 1.2");
        Assert.Equal("2", Harness.Text("Text _Score"));
        Assert.Equal(board.Select(b => b.Item3), Board().Select(b => b.Item3));
        Assert.Single(GamePlayer.Instance.ListBall);
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.True(GamePlayer.Instance.IsFlying);
    }

    [Fact]
    public void ResetAsksFirstThenGivesANewBoardThatCanBeAimedAtOnce()
    {
        Harness.Play();
        Harness.FireAt(new Vector3(0, 5, 0));
        Harness.WaitForTurnEnd();
        // Set to 0 so the test can show that cancelling the reset leaves it unchanged.
        GameDataManager.reviveCount = 0;
        // Reset first opens a confirmation page; closing it returns to the pause page.
        Harness.Run("click Button_Pause", "click Button_Reset");
        Assert.NotNull(Harness.Find("Panel_RequestReset(Clone)"));
        Harness.Run("click Static_Image_Bg/Button_Close");
        Assert.NotNull(Harness.Find("Cn_Panel_GamePause(Clone)"));
        Assert.Equal(0, GameDataManager.reviveCount);

        Harness.Run("click Button_Continue", "wait 1.1");
        Harness.FireAt(new Vector3(0, 5, 0));
        // Confirming starts a new game: the saved revive count goes back to Revive_Count, with one
        // row and one ball labelled x1. A shot can be fired at once, with no intro touch.
        Harness.Run("wait 0.3", "click Button_Pause", "click Button_Reset", "click Static_Image_Bg/Button_Ok", "wait 1");
        Assert.Null(Harness.Find("Panel_RequestReset(Clone)"));
        Assert.Equal(TheSpeceBallData.Revive_Count, Prefs(GamePlayerPrefsManager.PlayerReiveCount));
        Assert.Equal(1, BlockManager.LineNum);
        Assert.Single(BlockManager.Instance.ListBlockManager);
        Assert.Single(GamePlayer.Instance.ListBall);
        Assert.Equal("x1", Harness.Text("Text_BallNum"));
        Assert.Equal(1, Prefs(GamePlayerPrefsManager.PlayerBallNum));
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.True(GamePlayer.Instance.IsFlying);
    }

    [Fact]
    public void AGoldReviveOfTheFirstTierClearsTheLowestRowsThatHoldBlocksAndPlayGoesOn()
    {
        Harness.Play();
        // 25 gold ends as 5 after the first tier, so that revive costs 20 here.
        GameDataManager.PlayerGoldNum = 25;
        LineManager emptied = BlockManager.Instance.ListBlockManager[0];
        // Takes the Block-type entries out of the lowest row, leaving only its other types.
        foreach (BlockNumAndType block in emptied.ListBlock.FindAll(b => b.InfoLine.TypeLine == LineType.Block))
        {
            emptied.ListBlock.Remove(block);
            UnityEngine.Object.Destroy(block.gameObject);
        }
        // Four more rows are spawned, one per frame, with LineNum set to 1 before each BornBlock.
        for (int i = 0; i < 4; i++)
        {
            BlockManager.LineNum = 1;
            BlockManager.Instance.BornBlock();
            Harness.Run("frames 1");
        }
        LineManager top = BlockManager.Instance.ListBlockManager[4];
        // The fifth row is the top. Sinking the second row onto the bottom line opens the revive
        // page with only its first tier offered.
        Harness.SinkRow(BlockManager.Instance.ListBlockManager[1]);
        Assert.NotNull(Harness.Find("FirstRevive/Button_GoldRevive"));
        Assert.Null(Harness.Find("SecondRevive/Button_GoldRevive"));
        Harness.Run("click FirstRevive/Button_GoldRevive", "frames 1");

        Assert.Null(Harness.Find("Cn_Panel_Resurrection(Clone)"));
        // After the revive only the top row is left, and the saved gold and PlayerReiveCount show
        // 5 and 1.
        Assert.Same(top, BlockManager.Instance.ListBlockManager.Single());
        Assert.Equal(5, Prefs(GamePlayerPrefsManager.PlayerGoldNum));
        Assert.Equal(1, Prefs(GamePlayerPrefsManager.PlayerReiveCount));
        Harness.Run("wait 1.1");
        Assert.False(TheSpeceBallData.isRevice);
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.True(GamePlayer.Instance.IsFlying);
    }

    [Fact]
    public void TheSecondTierCostsThirtyAndTooLittleGoldOpensTheShop()
    {
        Harness.Play();
        // With reviveCount at 1 only the second tier is shown. 29 gold is one short of its 30, so
        // the click opens the shop and changes nothing else.
        GameDataManager.reviveCount = 1;
        GameDataManager.PlayerGoldNum = 29;
        Harness.SinkLowestRow();
        Assert.Null(Harness.Find("FirstRevive/Button_GoldRevive"));
        Harness.Run("click SecondRevive/Button_GoldRevive");
        Assert.NotNull(Harness.Find("Panel_Shop(Clone)"));
        Assert.Equal(29, GameDataManager.PlayerGoldNum);
        Assert.Single(BlockManager.Instance.ListBlockManager);

        Harness.Run("click Panel_Shop(Clone)/Button_Close");
        GameDataManager.PlayerGoldNum = 30;
        Harness.Run("click SecondRevive/Button_GoldRevive");
        // With exactly 30 gold the revive spends it all, uses the last revive and clears every
        // row.
        Assert.Equal(0, GameDataManager.PlayerGoldNum);
        Assert.Equal(0, GameDataManager.reviveCount);
        Assert.Empty(BlockManager.Instance.ListBlockManager);

        // A restart after that revive must reach a started game with no exceptions and no rows.
        Harness.Restart();
        Harness.Run("wait 3", "click Button_Start", "wait 2");
        Assert.Empty(Engine.Exceptions);
        Assert.Empty(BlockManager.Instance.ListBlockManager);
    }

    [Fact]
    public void TheAdReviveWaitsForTheRewardedAnswer()
    {
        Harness.Play();
        Harness.SinkLowestRow();
        // The click only logs the rewarded-video request. One frame later the revive page is
        // closed and reviveCount is 1.
        string log = Harness.Log("click Button_AdsRevive");
        Assert.Contains("[Android] showRewardedVideo ReviveReward VIDEO_AD_1", log);
        Harness.Run("frames 1");
        Assert.Null(Harness.Find("Cn_Panel_Resurrection(Clone)"));
        Assert.Equal(1, GameDataManager.reviveCount);
    }

    [Fact]
    public void SkipOrNoReviveLeftEndsTheGameWithTheResult()
    {
        Harness.Play();
        Harness.SinkLowestRow();
        // Closing the revive page ends the game: the result shows score 1, which is also saved as
        // the best.
        Harness.Run("click Static_Image_Bg/Button_Close", "frames 1");
        Assert.NotNull(Harness.Find("Cn_Panel_Result1(Clone)"));
        Assert.Equal("Score: 1", Harness.Text("Miscellaneous/Text_Score"));
        Assert.Equal(1, Prefs(GamePlayerPrefsManager.PlayerMaxScore));

        Harness.Play();
        GameDataManager.reviveCount = 0;
        // With reviveCount at 0, death skips the revive page and goes straight to the result.
        Harness.SinkLowestRow();
        Assert.Null(Harness.Find("Cn_Panel_Resurrection(Clone)"));
        Assert.NotNull(Harness.Find("Cn_Panel_Result1(Clone)"));
    }

    [Fact]
    public void TheResultKeepsTheBestScoreSharesAScreenshotAndReplays()
    {
        Harness.Play();
        GameDataManager.MaxScore = 7;
        // The score shown is LineNum: 9 beats the best of 7, so 9 is saved and displayed.
        BlockManager.LineNum = 9;
        GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        Harness.Run("wait 0.5");
        Assert.Equal(9, Prefs(GamePlayerPrefsManager.PlayerMaxScore));
        Assert.Equal("Score: 9", Harness.Text("Miscellaneous/Text_Score"));
        // Share saves a screenshot into the data folder and hands its path to the native share
        // call. The log must mark the file as existing, and its first four bytes are compared.
        string log = Harness.Log("click Button_Share");
        string file = Path.Combine(Harness.DataDir, "ZombieRush.png");
        Assert.Contains("[Android] nativeShare", log);
        Assert.Contains(file + " (exists)", log);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));

        // A lower score of 3 leaves the saved best at 9.
        BlockManager.LineNum = 3;
        GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        Assert.Equal(9, Prefs(GamePlayerPrefsManager.PlayerMaxScore));
        // Replay from the result starts a fresh game: LineNum 1, one ball and reviveCount back at
        // 2.
        Harness.Run("click Button_Start", "frames 2");
        Assert.Null(Harness.Find("Cn_Panel_Result1(Clone)"));
        Assert.Equal(1, BlockManager.LineNum);
        Assert.Single(GamePlayer.Instance.ListBall);
        Assert.Equal(2, GameDataManager.reviveCount);
    }

    static System.Collections.Generic.List<(string, double, float, int, LineType)> Board()
    {
        // Each block as its name, x rounded to a whole unit, its row's y, the number shown and the
        // line type. Sorting by row y and then x makes two boards compare element by element
        // whatever their list order.
        return Harness.Blocks().Select(b => (b.name, Math.Round(b.transform.localPosition.x), b.GetComponentInParent<LineManager>().transform.localPosition.y, b.TextNow, b.InfoLine.TypeLine))
                      .OrderBy(b => b.Item3).ThenBy(b => b.Item2).ToList();
    }

    [Fact]
    public void ARestartContinuesTheSavedBoardAndBallsButNotAGameThatDied()
    {
        Harness.Play();
        // Shooting at a supply block is expected to leave two balls and move the first ball off x
        // = 0 once the turn ends.
        BlockNumAndType supply = Harness.Blocks().First(b => b.InfoLine.TypeLine == LineType.Suppy);
        Harness.FireAt(supply.transform.position);
        Harness.WaitForTurnEnd();
        // Gold is set both in memory and in the store, one block becomes a prism, and each row and
        // the manager save. The snapshot then matches what a restart loads.
        GameDataManager.PlayerGoldNum = 4;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerGoldNum, 4);
        Harness.Blocks().First(b => b.InfoLine.TypeLine == LineType.Block).SetTypePrism();
        Harness.Run("frames 1");
        BlockManager.Instance.ListBlockManager.ForEach(l => l.SaveGame());
        BlockManager.Instance.SaveGame();
        var saved = Board();
        float ballX = GamePlayer.Instance.FirstBall.transform.localPosition.x;
        Assert.NotEqual(0, Math.Round(ballX));

        // After the restart the gold label, score, board, ball count and the first ball's x (to
        // whole units) must match the saved state.
        Harness.Restart();
        Harness.Run("wait 3");
        Assert.Equal("4", Harness.Text("Text_GoldCoin"));
        Harness.Run("click Button_Start", "wait 2");
        Assert.Equal("2", Harness.Text("Text _Score"));
        var loaded = Board();
        Assert.Equal(saved, loaded);
        Assert.Equal(2, GamePlayer.Instance.ListBall.Count);
        Assert.Equal(ballX, GamePlayer.Instance.FirstBall.transform.localPosition.x, 0);

        // The touch closes the pages a restarted game opens. With one revive left, the death that
        // follows opens the revive page.
        Harness.Run("touch down 540 1000", "touch up 540 1000", "wait 0.5");
        GameDataManager.reviveCount = 1;
        Harness.DieInATurn();
        Assert.NotNull(Harness.Find("Cn_Panel_Resurrection(Clone)"));

        // Quitting on the revive page does not bring the dead game back. A fresh game starts with
        // score 1, one row and x1 balls, and the saved revive count is back at 2.
        Harness.Restart();
        Harness.Run("wait 3");
        Assert.NotNull(Harness.Find("Cn_Panel_GameStart(Clone)"));
        Assert.Null(Harness.Find("Cn_Panel_Result1(Clone)"));
        Assert.Empty(Engine.Exceptions);
        Harness.Run("click Button_Start", "wait 2", "touch down 540 1000", "touch up 540 1000", "wait 0.5");
        Assert.Equal("1", Harness.Text("Text _Score"));
        Assert.Single(BlockManager.Instance.ListBlockManager);
        Assert.Equal("x1", Harness.Text("Text_BallNum"));
        Assert.Equal(2, Prefs(GamePlayerPrefsManager.PlayerReiveCount));
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.True(GamePlayer.Instance.IsFlying);

        Harness.WaitForTurnEnd();
        // Dying again and skipping the revive shows the result. After a further restart no result
        // page returns and the new game starts at score 1.
        Harness.DieInATurn();
        Harness.Run("click Static_Image_Bg/Button_Close", "frames 1");
        Assert.NotNull(Harness.Find("Cn_Panel_Result1(Clone)"));
        Harness.Restart();
        Harness.Run("wait 3");
        Assert.Null(Harness.Find("Cn_Panel_Result1(Clone)"));
        Assert.Empty(Engine.Exceptions);
        Harness.Run("click Button_Start", "wait 2");
        Assert.Equal("1", Harness.Text("Text _Score"));
    }

    [Fact]
    public void PlayedRowsStandWhereTheyStoodAfterARestartAndAnother()
    {
        // A supply on the bottom line, a "5" low on the left and, as the top row, a lone "1" straight
        // above the ball: the first straight shot empties the top row and the supply steps off.
        Harness.BootToStartPage();
        // Rewrites the saved JSON in PlayerPrefs and restarts, so the game loads the board the
        // comment above describes.
        LitJson.JsonData save = LitJson.JsonMapper.ToObject(PlayerPrefs.GetString("SaveData"));
        save[GamePlayerPrefsManager.PlayerLineNum] = 2;
        save[GamePlayerPrefsManager.PlayerColorList] = LitJson.JsonMapper.ToObject("[[[6,0,155,6,1,0,-616]],[[0,5,-465,0,0,5,483]],[[1,1,0,0,0,1,640]]]");
        PlayerPrefs.SetString("SaveData", save.ToJson());
        Harness.Restart();
        Harness.Run("wait 3", "click Button_Start", "wait 2", "touch down 540 1000", "touch up 540 1000", "wait 0.5");
        for (int turn = 1; turn <= 2; turn++)
        {
            Harness.FireAt(new Vector3(0, 5, 0));
            Harness.WaitForTurnEnd();
            var played = Board();
            // Each turn moves the rows one YLineOffset down: the block at x -465 stands at 483
            // less one offset after turn 1 and two after turn 2. Each restart must bring back that
            // board and the score turn + 2, that is 3 and then 4.
            Assert.Equal(483 - TheSpeceBallData.YLineOffset * turn, played.First(b => b.Item2 == -465).Item3);
            Harness.Restart();
            Harness.Run("wait 3", "click Button_Start", "wait 2");
            Assert.Equal(played, Board());
            Assert.Equal((turn + 2).ToString(), Harness.Text("Text _Score"));
            Harness.Run("touch down 540 1000", "touch up 540 1000", "wait 0.5");
        }
    }

    [Fact]
    public void EachSdkAnswerDoesWhatItsBranchSays()
    {
        Harness.Play();
        // Each send calls SDKCallBack with space-separated arguments: an interstitial Pause opens
        // the pause page, OpenNum sets GameLogic.Open and a rewarded 1 for RepealNumAdd adds one
        // undo. The final assertion expects none of these answers to throw, the rewarded 0
        // included.
        Harness.Run("send GameSdkManager SDKCallBack Interstitial Pause");
        Assert.NotNull(Harness.Find("Cn_Panel_GamePause(Clone)"));
        Harness.Run("click Button_Continue", "send GameSdkManager SDKCallBack Interstitial LevelUp");
        Harness.Run("send GameSdkManager SDKCallBack OpenNum 3");
        Assert.Equal(3, GameLogic.Open);
        Harness.Run("send GameSdkManager SDKCallBack Rewarded 1 RepealNumAdd");
        Assert.Equal(1, CardManager.RepealNum);
        Harness.Run("send GameSdkManager SDKCallBack Rewarded 0 RepealNumAdd");

        UIManager.Instance.ShowPage<UIGameNotAds>();
        // Buying the remove-ads item saves NotAds as 1 and closes the request page.
        Harness.Run("send GameSdkManager SDKCallBack BuyGoods bvm_removeads");
        Assert.Equal(1, Prefs("NotAds"));
        Assert.Null(Harness.Find("Panel_RequestNoAds(Clone)"));

        UIManager.Instance.ShowPage<UIGameSkin>();
        // Gode2 is pointed at the shop content so the purchase has an object to work on;
        // ShopItem02 brings the gold to 200.
        TheSpeceBallData.Gode2 = Harness.Find("ShopScrollView/Content");
        Harness.Run("send GameSdkManager SDKCallBack BuyGoods ShopItem02");
        Assert.Equal(200, GameDataManager.PlayerGoldNum);
        TheSpeceBallData.Gode1 = TheSpeceBallData.Gode3 = TheSpeceBallData.Gode2;
        // ShopItem03 and the Gold2 reward take the gold from 200 to 705, so between them they add
        // 505.
        Harness.Run("send GameSdkManager SDKCallBack BuyGoods ShopItem03", "send GameSdkManager SDKCallBack Rewarded 1 Gold2");
        Assert.Equal(705, GameDataManager.PlayerGoldNum);
        // The Gold2 and Gold3 rewards push their next free time 900 and 1200 seconds ahead, give
        // or take ten seconds.
        Assert.InRange((GameDataManager.Instance.nextFreeDate2 - DateTime.Now).TotalSeconds, 890, 900);
        Harness.Run("send GameSdkManager SDKCallBack Rewarded 1 Gold3");
        Assert.InRange((GameDataManager.Instance.nextFreeDate3 - DateTime.Now).TotalSeconds, 1190, 1200);
        Harness.Run("click Panel_Shop(Clone)/Button_Close");

        // An interstitial PauseHome leads to the start page and Skip to the result page, each a
        // frame later.
        Harness.Run("send GameSdkManager SDKCallBack Interstitial PauseHome", "frames 1");
        Assert.NotNull(Harness.Find("Cn_Panel_GameStart(Clone)"));
        Harness.Run("send GameSdkManager SDKCallBack Interstitial Skip", "frames 1");
        Assert.NotNull(Harness.Find("Cn_Panel_Result1(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }
}
