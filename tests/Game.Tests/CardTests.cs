/*
 * Drives scene 2 through the harness with scripted touches and clicks, then checks dealing,
 * dropping, merging, scoring, the wildcard, the skills, undo and a row's boom. It reads the card
 * manager's private top and bottom cards by reflection and each column's card list. Every test
 * begins with Start, a fresh boot. The wait after each drop gives the drop and merge animations
 * time to end before anything is read.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The card game of scene 2: dealing, drops, merges and their score, the wildcard and the skills.</summary>
public class CardTests
{
    static Card Field(string name)
    {
        // Reads a non-public instance field of the single CardManager by name. If the field is
        // renamed, GetField returns null and the GetValue call throws, so the helper fails loudly
        // instead of handing back a wrong card.
        return (Card)typeof(CardManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CardManager._instance);
    }
    static Card Top() { return Field("theFirstCard"); }
    static Card Bottom() { return Field("theSecondCard"); }
    /// <summary>
    /// Tests number columns from 1, so n is shifted to the zero-based ListBack index: column 1 is
    /// ListBack[0].
    /// </summary>
    static LineController Column(int n) { return CardManager._instance.ListBack[n - 1]; }

    static void Start()
    {
        Harness.BootToStartPage();
        // BootToStartPage already waits through the logo. Opening scene 2 and waiting one more
        // second lets the first pair of cards be dealt before a test reads Top and Bottom.
        Harness.Run("scene 2", "wait 1");
    }

    /// <summary>Drags the top card from its place onto column n (0: below the columns) and lets go.</summary>
    static void Drop(int n, float wait = 1.5f)
    {
        // Target 0 is the fixed screen point (540, 300), which the snap-back test expects to lie
        // outside every column. Any other target converts the column's world position to screen
        // pixels.
        Vector3 at = n == 0 ? new Vector3(540, 300) : new Camera().WorldToScreenPoint(Column(n).transform.position);
        // The touch starts at (540, 200), where the top card is expected to be picked up. It moves
        // to 100 pixels below the target, then onto it, and lifts there. F0 rounds each coordinate
        // to a whole pixel.
        Harness.Run("touch down 540 200", $"touch move {at.x:F0} {at.y - 100:F0}", $"touch move {at.x:F0} {at.y:F0}", $"touch up {at.x:F0} {at.y:F0}", $"wait {wait}");
    }

    /// <summary>
    /// Values come in the column's own list order, so element 0 is the card that landed first.
    /// </summary>
    static int[] Values(int n) { return Column(n).listCard.Select(c => c.Info.Value).ToArray(); }

    [Fact]
    public void ADealtCardDroppedOnAnEmptyColumnStaysAndTheNextCardComesUp()
    {
        Start();
        Card top = Top(), bottom = Bottom();
        int value = top.Info.Value;
        // Marks the card as a boom card before the drop; after the restart the test expects that
        // type to have been saved with column 1.
        CardHelper.BoomImage(top);
        Drop(1);

        Assert.Equal(new[] { value }, Values(1));
        Assert.Same(top.transform.parent, Column(1).UI.CardFinalParent);
        // After a drop the old bottom card becomes the top and a fresh card is dealt beneath it;
        // only the top card is enabled for dragging.
        Assert.Same(bottom, Top());
        Assert.NotSame(bottom, Bottom());
        Assert.True(Top().enabled);
        Assert.False(Bottom().enabled);

        // Quits, which writes the data, and boots again on the same folder. The three-second wait
        // covers the logo; reopening scene 2 then shows whether column 1 and a usable dealt pair
        // were restored.
        Harness.Restart();
        Harness.Run("wait 3", "scene 2", "wait 1");
        Assert.Equal(new[] { value }, Values(1));
        Assert.Equal(CardType.Boom, Column(1).listCard[0].Info.Type);
        top = Top();
        Assert.True(top != null && top.enabled);
        Assert.True(Bottom() != null && Bottom() != top && !Bottom().enabled);
        Drop(4);
        Assert.Equal(new[] { top.Info.Value }, Values(4));
    }

    [Fact]
    public void EqualCardsMergeIntoTheDoubleAndChainsScoreEachStep()
    {
        Start();
        // Values are forced so the outcome does not hang on the random deal. 8 and 4 must stay
        // side by side, since only equal cards merge.
        Top().Info.Value = 8;
        Drop(2);
        Top().Info.Value = 4;
        Drop(2);
        Assert.Equal(new[] { 8, 4 }, Values(2));
        Top().Info.Value = 4;
        // The shorter wait ends while the merge chain is still animating, which ifAnimationFinish
        // must report as false. The next 2.2 s let 4 + 4 become 8 and then 8 + 8 become 16.
        Drop(2, 0.8f);
        Assert.False(CardManager._instance.ifAnimationFinish());
        Harness.Run("wait 2.2");

        Assert.Equal(new[] { 16 }, Values(2));
        // The merged card is a new instance of the prefab for its value, so its name follows the
        // value 16.
        Assert.Equal("Card16(Clone)", Column(2).listCard[0].name);
        // 4 x 2 for the first merge, then 2 x 4 x 2 x 2 for the chained one.
        Assert.Equal(40, CardManager.FinalScore);
        Assert.Equal(40, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerScore));
        Assert.True(CardManager._instance.ifAnimationFinish());
    }

    [Fact]
    public void AWildcardTakesTheValueItLandsOn()
    {
        Start();
        Top().Info.Value = 32;
        Drop(3);
        // Turns the top card into a wildcard of value 1. Landing on the 32 it takes that value and
        // merges, leaving a single 64 after the two-second wait.
        CardManager._instance.AllPowerful();
        Assert.Equal(CardType.AllPower, Top().Info.Type);
        Assert.Equal(1, Top().Info.Value);
        Drop(3, 2);

        Assert.Equal(new[] { 64 }, Values(3));
    }

    [Fact]
    public void ADropOutsideAColumnSnapsBack()
    {
        Start();
        Card top = Top();
        // A drop that hits no column must return the card to theFirstCardPlace and leave every
        // column empty.
        Drop(0);

        Assert.Same(top, Top());
        Assert.Equal(CardManager.theFirstCardPlace.position, top.transform.position);
        Assert.All(CardManager._instance.ListBack, l => Assert.Empty(l.listCard));
    }

    [Fact]
    public void DeleteAndDisplacementChangeTheTopAndBottomCards()
    {
        Start();
        Card top = Top(), bottom = Bottom();
        int deletes = CardManager.DeleteNum;
        // Displacement swaps the top and bottom cards; the 0.6 s wait covers the swap before the
        // positions are compared.
        Harness.Run("click Button_Displacement", "wait 0.6");
        Assert.Same(bottom, Top());
        Assert.Same(top, Bottom());
        Assert.Equal(CardManager.theFirstCardPlace.position, bottom.transform.position);

        Harness.Run("click Button_Delete", "wait 0.6");
        // Delete destroys the current top, the former bottom, which Unity's == then reports as
        // null. The other card moves up, a new bottom is dealt and one delete is spent.
        Assert.True(bottom == null);
        Assert.Same(top, Top());
        Assert.NotSame(top, Bottom());
        Assert.Equal(deletes - 1, CardManager.DeleteNum);
    }

    [Fact]
    public void DrawingASpecialCardGivesTheTopCardASkillAfterItsAnimation()
    {
        Start();
        Harness.Run("click Button_DrawSpextalCard");
        // While the drawing animation runs, SpecCanDrag stays false and the top card is still
        // Normal. The skill arrives only after the 0.7 s wait.
        Assert.False(Twenty48Data.SpecCanDrag);
        Assert.Equal(CardType.Normal, Top().Info.Type);
        Harness.Run("wait 0.7");

        Assert.True(Twenty48Data.SpecCanDrag);
        // StarNum falls by one per draw and is expected to pass below zero, from 0 to -1 to -2,
        // without the second draw being refused.
        Assert.Equal(-1, CardManager.StarNum);
        Assert.NotEqual(CardType.Normal, Top().Info.Type);
        Harness.Run("click Button_DrawSpextalCard", "wait 0.7");
        Assert.Equal(-2, CardManager.StarNum);
    }

    [Fact]
    public void AnUndoneDropRestoresTheRowItsResumeSnapshotAndRefundsNothingItDidNotRaise()
    {
        Start();
        Top().Info.Value = 8;
        CardHelper.RepealImage(Top());
        Drop(1);
        Top().Info.Value = 4;
        CardHelper.RepealImage(Top());
        int repeals = CardManager.RepealNum;
        Drop(1);
        Assert.Equal(new[] { 8, 4 }, Values(1));
        // Undo takes two calls, the manager's and the column's. Together they must remove the 4
        // and put it back on top, leave the resume snapshot InfoValueContinue at [8] and use one
        // RepealNum.
        CardManager._instance.Repeal();
        Column(1).Repeal();
        Harness.Run("wait 1");

        Assert.Equal(new[] { 8 }, Values(1));
        Assert.Equal(new[] { 8 }, Column(1).InfoValueContinue);
        Assert.Equal(repeals - 1, CardManager.RepealNum);
        Assert.Equal(4, Top().Info.Value);
    }

    [Fact]
    public void ASlotTweenCallsBackOnceAfterItAndABoomEmptiesAFullRow()
    {
        Start();
        // Eight alternating 2s and 4s fill column 1 with no equal neighbours, so no merge shortens
        // the row.
        for (int i = 0; i < 8; i++)
        {
            Top().Info.Value = i % 2 == 0 ? 2 : 4;
            Drop(1);
        }
        LineController row = Column(1);
        int calls = 0;
        // Tweens the eighth card's object onto the seventh's slot. The callback must fire once,
        // after more than 1.5 s and within 2.5 s.
        row.UI.SetCardPosWithTween(row.listCard[7].gameObject, row.listCard[6].gameObject, () => calls++);
        Harness.Run("wait 1.5");
        Assert.Equal(0, calls);
        Harness.Run("wait 1");
        Assert.Equal(1, calls);

        // isFull is set by hand so PlayBoom runs on a full row. With no wait it must empty
        // listCard and clear the flag.
        row.isFull = true;
        row.PlayBoom();
        Assert.Empty(row.listCard);
        Assert.False(row.isFull);
    }
}
