/*
 * Plays turns of the ball game: Harness.Play starts a run, Harness.FireAt aims and fires at a
 * world point, and Harness.WaitForTurnEnd waits out the flight. The tests then check blocks, rows,
 * balls and saved values. Rows are LineManager objects in BlockManager.Instance.ListBlockManager,
 * each with a ListBlock of BlockNumAndType entries. BlockManager.LineNum is the row counter, and
 * it is 2 after the first turn. Several tests set static values (LineNum, BallCount, Exp,
 * ReboundY) or a PlayerDef directly before BornBlock or a shot. A destroyed block is checked with
 * == null, which Unity's equality makes true after Destroy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A turn of the ball game: aim, fire, hits, pickups, special blocks and the level page.</summary>
public class TurnTests
{
    [Fact]
    public void AFiredTurnHitsBlocksMovesTheRowsAndBearsANewOne()
    {
        Harness.Play();
        LineManager first = BlockManager.Instance.ListBlockManager.Single();
        BlockNumAndType target = first.ListBlock.First(b => b.InfoLine.TypeLine == LineType.Block);
        int before = target.TextNow;
        float y = first.transform.localPosition.y;
        // Every Block-type entry is born with a full health bar.
        Assert.All(first.ListBlock.Where(b => b.InfoLine.TypeLine == LineType.Block), b => Assert.Equal(1f, b.BlockBlood.fillAmount));
        Harness.FireAt(target.transform.position);
        Harness.WaitForTurnEnd();

        // The target is either destroyed or shows a lower number than before.
        Assert.True(target == null || target.TextNow < before);
        Assert.Equal(2, BlockManager.LineNum);
        // The score label shows 2 after one turn.
        Assert.Equal("2", Harness.Text("Text _Score"));
        Assert.Equal(2, BlockManager.Instance.ListBlockManager.Count);
        // An older row moves down one YLineOffset per turn; the comparison uses two decimals.
        Assert.Equal(y - TheSpeceBallData.YLineOffset, first.transform.localPosition.y, 2);
        // The first ball rests at local y −720 when the turn ends.
        Assert.Equal(-720, GamePlayer.Instance.FirstBall.transform.localPosition.y, 2);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASupplyBallRaisesTheBallCountEvenWhenTheNextShotFiresBeforeItGathers()
    {
        Harness.Play();
        BlockNumAndType supply = Harness.Blocks().First(b => b.InfoLine.TypeLine == LineType.Suppy);
        Harness.FireAt(supply.transform.position);
        // Steps up to 900 frames until the flight ends, without the turn-end wait. The next shot
        // is then fired while the picked-up BallClone still exists.
        for (int i = 0; i < 900 && GamePlayer.Instance.IsFlying; i++) Harness.Run("frames 1");
        Assert.NotNull(Harness.Find("BallParent/BallClone(Clone)"));
        Harness.FireAt(new Vector3(0, 5, 0));
        Harness.WaitForTurnEnd();

        Assert.Empty(Engine.Exceptions);
        Assert.True(supply == null);
        // The ball count goes from 1 to 2 in GameManager, in the ball list, in the label and in
        // the saved value.
        Assert.Equal(2, GameManager.BallCount);
        Assert.Equal(2, GamePlayer.Instance.ListBall.Count);
        Assert.Equal("x2", Harness.Text("Text_BallNum"));
        Assert.Equal(2, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerBallNum));
    }

    [Fact]
    public void ABoomBlockHurtsItsNeighbours()
    {
        Harness.Play(3);
        LineManager line = BlockManager.Instance.ListBlockManager.Single();
        BlockNumAndType boom = line.ListBlock.First(b => b.InfoLine.TypeLine == LineType.Block);
        // Makes the first block a boom block with number 1, so one hit kills it.
        boom.SetTypeBoom(1);
        boom.TextNow = 1;
        BlockNumAndType neighbour = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Block/BlockRed"), line.transform).GetComponent<BlockNumAndType>();
        // Places a five-point red block one XBlockOffset beside the bomb: to its right if the bomb
        // is on the left half, otherwise to its left, so it stays on the board.
        neighbour.transform.localPosition = boom.transform.localPosition + new Vector3(TheSpeceBallData.XBlockOffset * (boom.transform.localPosition.x < 0 ? 1 : -1), 0, 0);
        neighbour.TextNow = 5;
        line.ListBlock.Add(neighbour);
        // A boss above the bomb that the blast kills splits into blocks of a quarter of its own sum.
        line.StrColorBoss = "R";
        BlockNumAndType boss = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Block/RedBoss"), line.transform).GetComponent<BlockNumAndType>();
        // The boss sits one row above the bomb, with sum 12 and number 1, so the blast kills it.
        boss.transform.localPosition = boom.transform.localPosition + new Vector3(0, TheSpeceBallData.YLineOffset, 0);
        boss.InfoBlock.TypeBlock = BlockType.Double;
        boss.TextSum = 12;
        boss.TextNow = 1;
        line.ListBlock.Add(boss);
        Harness.Run("frames 2");
        // Exp and LineNum are read after setup, as the baselines for the checks below.
        int exp = GameDataManager.Exp, lineNum = BlockManager.LineNum;
        Harness.FireAt(boom.transform.position);
        // Steps until the bomb is destroyed, capped at 300 frames.
        for (int i = 0; i < 300 && boom != null; i++) Harness.Run("frames 1");

        Assert.True(boss == null);
        // Exp rises by 2, matching the deaths of the bomb and the boss.
        Assert.Equal(exp + 2, GameDataManager.Exp);
        // The boss splits into two blocks of 12 / 4 = 3, both at full number.
        Assert.Equal(2, line.ListBlock.Count(b => b != null && b.TextSum == 3 && b.TextNow == 3));
        // The blast takes LineNum from the neighbour: with LineNum 2, its 5 becomes 3.
        Assert.Equal(5 - lineNum, neighbour.TextNow);
    }

    [Fact]
    public void APrismSplitsABall()
    {
        Harness.Play();
        LineManager line = BlockManager.Instance.ListBlockManager.Single();
        // Both of the row's first two blocks become prisms.
        line.ListBlock[0].SetTypePrism();
        line.ListBlock[1].SetTypePrism();
        BlockNumAndType prism = line.ListBlock[0], next = line.ListBlock[1];
        Assert.Equal(BlockType.prism, next.InfoBlock.TypeBlock);
        Harness.Run("frames 2");
        Harness.FireAt(prism.transform.position);
        // 2.5 seconds gives the ball time to reach the prism, which adds PrismBall copies and sets
        // isPrismTrigger.
        Harness.Run("wait 2.5");

        Assert.NotEmpty(BallManager.Instance.PrismBall);
        Assert.True(line.isPrismTrigger);
        Harness.WaitForTurnEnd();
        // At turn end both prisms are gone and the extra balls are cleared.
        Assert.True(prism == null);
        Assert.True(next == null);
        Assert.Empty(BallManager.Instance.PrismBall);
    }

    [Fact]
    public void SpecialBlockCountsOfZeroMakeNoneAndABossAloneGetsNoPrism()
    {
        Harness.Play();
        PlayerDef def = PlayerDefs.Instance.GetPlayerDefByLevel(2);
        // The prism-or-black-hole rule is on but its count range is 0 to 0, so the row gets no
        // prism or black hole.
        def.PrismOrBlackHole = 1;
        def.PrismOrBlackHoleNumMin = def.PrismOrBlackHoleNumMax = 0;
        LineManager row = BornRow();
        Assert.DoesNotContain(row.ListBlock, b => b.isPrism || b.isBlackHole || b.InfoBlock.TypeBlock == BlockType.prism);

        def.PrismOrBlackHole = 0;
        // The same check for bomb squares: with the rule on and a count of 0, no row block is a
        // bomb.
        def.BomebSquare = 1;
        def.BombSquareNumMin = def.BombSquareNumMax = 0;
        row = BornRow();
        Assert.DoesNotContain(row.ListBlock, b => b.isBoom);

        // Only the boss fits in the row, and prism rules are on.
        def.BomebSquare = 0;
        def.PrismOrBlackHole = 1;
        def.PrismOrBlackHoleNumMin = def.PrismOrBlackHoleNumMax = 1;
        def.IsBornBoss = 1;
        def.IsBornGoldCoin = 0;
        // Only columns 4, 5 and 6 are free for the row.
        row = BornRow(new System.Collections.Generic.List<int> { 4, 5, 6 });
        // The only Block-type entry is the Double boss, so no prism replaced it.
        Assert.Equal(new[] { BlockType.Double }, row.ListBlock.Where(b => b.InfoLine.TypeLine == LineType.Block).Select(b => b.InfoBlock.TypeBlock));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Sets LineNum to 1 and has BlockManager bear a row, then takes the newest row. If columns are
    /// given, it swaps in that list as the row's ListSuppy before the frame step. The row is
    /// returned after one frame so its blocks exist.
    /// </summary>
    static LineManager BornRow(System.Collections.Generic.List<int> freeColumns = null)
    {
        BlockManager.LineNum = 1;
        BlockManager.Instance.BornBlock();
        LineManager row = BlockManager.Instance.ListBlockManager.Last();
        if (freeColumns != null) row.ListSuppy = freeColumns;
        Harness.Run("frames 1");
        return row;
    }

    [Fact]
    public void AShotBelowTheFirstBallFollowsTheArrowClampedToFifteenDegrees()
    {
        Harness.Play();
        // Aiming three right of the first ball and one below it points below horizontal. The
        // direction is expected to be clamped to 15° up: x = cos 15° ≈ 0.966, y = sin 15° ≈ 0.259.
        Harness.FireAt(GamePlayer.Instance.FirstBall.transform.position + new Vector3(3, -1, 0));

        Assert.Equal(System.Math.Cos(15 * System.Math.PI / 180), RadialSlider.dir.x, 3);
        Assert.Equal(System.Math.Sin(15 * System.Math.PI / 180), RadialSlider.dir.y, 3);
        Assert.True(GamePlayer.Instance.IsFlying);
    }

    [Fact]
    public void ABlackHoleTakesABall()
    {
        Harness.Play();
        // Sets five balls in both the game count and the saved number, clears the player, and
        // steps two frames before aiming.
        GameManager.BallCount = 5;
        GameDataManager.PlayerBallNum = 5;
        GamePlayer.Instance.Clear();
        Harness.Run("frames 2");
        BlockNumAndType hole = Harness.Blocks().First(b => b.InfoLine.TypeLine == LineType.Block);
        // Sets the number to 1 before SetTypeBlackHole and to 9 after it.
        hole.TextNow = 1;
        hole.SetTypeBlackHole();
        hole.TextNow = 9;
        Harness.FireAt(hole.transform.position);
        Harness.WaitForTurnEnd();

        // Each ball that meets the hole is taken while at least four remain.
        Assert.Equal(3, GameManager.BallCount);
        // Five balls less two taken leaves three in the count, the list and the saved value.
        Assert.Equal(3, GamePlayer.Instance.ListBall.Count);
        Assert.Equal(3, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerBallNum));
    }

    [Fact]
    public void ATurnWhoseOnlyBallEndsInABlackHoleEndsAndTheNextShotFires()
    {
        Harness.Play();
        BlockNumAndType hole = Harness.Blocks().First(b => b.InfoLine.TypeLine == LineType.Block);
        hole.SetTypeBlackHole();
        hole.TextNow = 9;
        Harness.FireAt(hole.transform.position);
        Harness.WaitForTurnEnd();

        // The only hit lowers the hole from 9 to 8, and the turn still ends.
        Assert.Equal(8, hole.TextNow);
        Assert.Equal(2, BlockManager.LineNum);
        // The single remaining ball is the first ball, so the next shot can fire.
        Assert.Same(GamePlayer.Instance.ListBall.Single(), GamePlayer.Instance.FirstBall);
        Assert.Equal("x1", Harness.Text("Text_BallNum"));
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.True(GamePlayer.Instance.IsFlying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeadBlocksFillTheExpBarAndALevelUpPausesTheBallsForTwoSeconds()
    {
        Harness.Play();
        // Exp is one below the level 1 threshold, so killing a block at number 1 levels up.
        GameDataManager.Exp = PlayerLevelUps.Instance.GetPlayerExpByLevel(1).Exp - 1;
        BlockNumAndType block = Harness.Blocks().First(b => b.InfoLine.TypeLine == LineType.Block);
        block.TextNow = 1;
        Harness.FireAt(block.transform.position);
        Harness.Run("wait 2");

        Assert.Equal(2, GameDataManager.Level);
        Assert.NotNull(Harness.Find("Cn_Panel_LevelUp(Clone)"));
        Assert.Equal("2", Harness.Text("Text_LevelNow"));
        Ball ball = GamePlayer.Instance.ListBall[0];
        Vector3 held = ball.transform.position;
        Harness.Run("wait 1");
        // While the level page is up, the ball holds its position for at least a second.
        Assert.Equal(held, ball.transform.position);
        Harness.Run("wait 1.2");
        // By 4.2 s after the shot the page has closed, the ball moves again and the exp bar is
        // empty.
        Assert.Null(Harness.Find("Cn_Panel_LevelUp(Clone)"));
        Assert.NotEqual(held, ball.transform.position);
        Assert.Equal(0f, Harness.Find("Static_Image_ProgressBar").GetComponent<UnityEngine.UI.Image>().fillAmount);
    }

    [Fact]
    public void TheTeachPageShowsTheFirstTimeAndItsOkLetsAimingGoOn()
    {
        Harness.Play();
        // A row born at LineNum 3 has a boom block and shows the teach page. While the page is up,
        // a shot does not fire.
        BlockManager.LineNum = 3;
        BlockManager.Instance.BornBlock();
        Harness.Run("frames 1");
        Assert.NotNull(Harness.Find("Panel_Teach(Clone)"));
        Assert.StartsWith("炸弹怪物", Harness.Text("Text_Description"));
        Assert.Contains(Harness.Blocks(), b => b.InfoBlock.TypeBlock == BlockType.Boom);
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.False(GamePlayer.Instance.IsFlying);

        // Button_Ok closes the page and lets aiming fire again.
        Harness.Run("click Button_Ok", "wait 0.1");
        Harness.FireAt(new Vector3(0, 5, 0));
        Assert.True(GamePlayer.Instance.IsFlying);
        // A later row born at LineNum 7 does not show the teach page again.
        BlockManager.LineNum = 7;
        BlockManager.Instance.BornBlock();
        Harness.Run("frames 1");
        Assert.Null(Harness.Find("Panel_Teach(Clone)"));
    }

    [Fact]
    public void EveryBossRowIsBornWithNumbersASupplyAndItsSave()
    {
        Harness.Play();
        for (int i = 0; i < 20; i++)
        {
            // Twenty rows are born at LineNum 9. Each must have positive numbers, a supply, and
            // one ContinueX entry per block.
            BlockManager.LineNum = 9;
            BlockManager.Instance.BornBlock();
            Harness.Run("frames 1");
            LineManager row = BlockManager.Instance.ListBlockManager.Last();
            Assert.All(row.ListBlock.Where(b => b.InfoLine.TypeLine == LineType.Block), b => Assert.True(b.TextNow > 0));
            Assert.Contains(row.ListBlock, b => b.InfoLine.TypeLine == LineType.Suppy);
            Assert.Equal(row.ListBlock.Count, row.ContinueX.Count);
        }
        // At least one of those rows holds a boss of type Double.
        Assert.Contains(Harness.Blocks(), b => b.InfoBlock.TypeBlock == BlockType.Double);
    }

    [Fact]
    public void LongTurnsSpeedUpAndABumperLastsUntilTheTurnEnds()
    {
        Harness.Play();
        // After half a second of flight the time scale is expected to double to 2.
        BallManager.Instance.SpeedUpTime = 0.5f;
        Harness.FireAt(new Vector3(-2, 5, 0));
        Harness.Run("wait 0.6");
        Assert.Equal(2, Time.timeScale);
        // With ReboundY 0, DisturbBall adds a bumper tagged Rebound under BallParent.
        BallManager.ReboundY = 0;
        BallManager.Instance.DisturbBall();
        GameObject bumper = BallManager.Instance.Rebound[0];
        Assert.Equal("Rebound", bumper.tag);
        Assert.Same(GameManager.BallParent.transform, bumper.transform.parent);
        Harness.WaitForTurnEnd();

        // At turn end the time scale is back to 1, and the bumper is removed from the list and
        // destroyed.
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(BallManager.Instance.Rebound);
        Assert.True(bumper == null);
    }

    [Fact]
    public void ATouchClosesTheCommentaryAndTheFingerPage()
    {
        Harness.BootToStartPage();
        Harness.Run("click Button_Start", "wait 2");
        // After Start both the commentary and finger pages show. One touch closes both and clears
        // isChar.
        Assert.NotNull(Harness.Find("Panel_CharacterCommentary(Clone)"));
        Assert.NotNull(Harness.Find("Cn_Panel_TeachFinger(Clone)"));
        Harness.Run("touch down 540 1000", "touch up 540 1000", "wait 0.5");

        Assert.Null(Harness.Find("Panel_CharacterCommentary(Clone)"));
        Assert.Null(Harness.Find("Cn_Panel_TeachFinger(Clone)"));
        Assert.False(TheSpeceBallData.isChar);

        Harness.BootToStartPage();
        // The second path closes both pages with their own buttons, with the same result.
        Harness.Run("click Button_Start", "wait 2", "click ButtonClose", "click Cn_Panel_TeachFinger(Clone)/Close", "wait 0.3");
        Assert.Null(Harness.Find("Panel_CharacterCommentary(Clone)"));
        Assert.False(TheSpeceBallData.isChar);
    }
}
