/*
 * Runs one row of stacked cards in a merge game. A dropped card either stacks on the top card or
 * fuses with it when the values match or one of them is the wildcard 1, and the doubled result may
 * fuse again with the new top. AddCard first takes a one-step undo snapshot (InfoValue, cardType,
 * SpecialCardIndex) that Repeal rebuilds from. The Continue lists hold a resume snapshot that is
 * refreshed after each change and saved through CardManager.SaveInfo. Each merge step runs
 * MergeAnimation, MergeAndClear and Merge, then DoMerge after the effect callback, so the chain
 * advances only as tweens and effects finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// 卡片行，只记录一行卡片的信息，包括消除卡片等
/// </summary>
public class LineController : MonoBehaviour
{
    /// <summary>
    /// 存储卡牌信息(GameObject)的列表
    /// </summary>
    [HideInInspector]
    public List<Card> listCard = new List<Card>();

    /// <summary>
    /// 存储卡牌信息(点数值)的列表
    /// </summary>
    [HideInInspector]
    public List<int> InfoValue;

    /// <summary>
    /// 白色背景
    /// </summary>
    public GameObject WhiteBack;

    /// <summary>
    /// 灰色背景
    /// </summary>
    public GameObject GrayBack;

    public Transform OneImage;

    /// <summary>
    /// 卡片父节点
    /// </summary>
    public Transform CardFinalParent;

    /// <summary>
    /// 容纳卡片对象
    /// </summary>
    public UIWorkerSlotEffect UI;

    /// <summary>
    /// This class only ever sets it true, when a drop settles without merging or when a merge chain
    /// ends.
    /// </summary>
    public bool isAnimationfinish;

    /// <summary>
    /// 行的序号（从1开始） 
    /// </summary>
    [SerializeField]public int LinControllerNum;
    /// <summary>
    /// Shared by all rows; text() writes this row's number into it.
    /// </summary>
    public static int LineBackNum;

    /// <summary>
    /// 是否已经有8张卡了
    /// </summary>
    public bool isFull;

    /// <summary>
    /// 不确定的卡片
    /// </summary>
    public bool isUndetermined;

    /// <summary>
    /// Set by Merge when either fused card is a Boom card; DoMerge then raises Twenty48Data.isBoom
    /// and leaves the final card out of the UI list.
    /// </summary>
    public bool isBoom;

    /// <summary>
    /// 是否为融合操作（生成新卡片）
    /// </summary>
    public bool isMerge;

    public List<int> ScoreList;
    /// <summary>
    /// Number of merges in the current drop's chain: AddCard resets it, each merge step adds one,
    /// and CalculateScore sums that many terms.
    /// </summary>
    public int time;

    /// <summary>
    /// 为融合获得的新卡片的点数值
    /// </summary>
    public int CardNum;

    /// <summary>
    /// 记录一行生成的新卡片的点数
    /// </summary>
    public List<CardType> cardType;

    /// <summary>
    /// Positions in listCard of the undo snapshot's special cards, parallel to cardType: entry i
    /// places cardType[i].
    /// </summary>
    public List<int> SpecialCardIndex;

    public Card SpecialCard;

    /// <summary>
    /// 存储卡牌信息(点数值)的列表，用于继续游戏
    /// </summary>
    public List<int> InfoValueContinue;

    public List<CardType> cardTypeContinue;

    /// <summary>
    /// Parallel to cardTypeContinue, giving each saved special card's position in the row.
    /// </summary>
    public List<int> SpecialCardIndexContinue;

    /// <summary>
    /// 1 after a drop that only stacked, 2 after a merge chain ends.
    /// </summary>
    public int num;

    /// <summary>
    /// Static and shared by all rows. AddCard clears both; DoMerge sets isMerge1024 when a chain
    /// ends on 1024 or 2048, and isMerge2048 only when it ends on 2048.
    /// </summary>
    public static bool isMerge1024;

    public static bool isMerge2048;
    private bool canSpecialMerge;

    GameObject clone;

    /// <summary>
    /// 获取道具
    /// </summary>
    public static bool isUseStar;
    public static bool isRepeal;
    public bool isRepealRepeal;
    public bool isRepealReplace;

    /// <summary>
    /// Static; set true once PlayContinue has rebuilt a row from the resume snapshot.
    /// </summary>
    public static bool isContinue;

    public void text()
    {
        LineBackNum = LinControllerNum;
    }

    public void SetIsActive(bool isActive)
    {
        WhiteBack.SetActive(isActive);
    }

    public void SetIsActiveGray(bool isActive)
    {
        GrayBack.SetActive(isActive);
    }

    /// <summary>
    /// 监测卡片是否可以移动，并进行移动操作
    /// </summary>
    public void AddCard(Card card)
    {
        // The undo snapshot must be taken before CanMerge, which can rewrite a wildcard 1, and
        // before the row changes, because Repeal rebuilds exactly this state.
        SetInfoList();
        SetTypeList();
        CardManager.isCount = true;
        Twenty48Data.isCanPause = false;
        time = 0;
        card.transform.DOScaleY(1f, 0.5f);


        // Per-drop results start cleared so that a previous drop's flags do not carry into this
        // one.
        isMerge1024 = false;
        isMerge2048 = false;
        isRepealRepeal = isRepealReplace = false;

        if (CanMerge(card))
        {
                isMerge = true;
                Twenty48Data.isCanPause = true;
                time++;
                // Read after CanMerge, so a dropped wildcard has already taken the top value:
                // dropping 1 onto 8 gives CardNum 8, the base that CalculateScore scales.
                CardNum = card.Info.Value;
                MergeAnimation(card);
            }

        else
        {
            isAnimationfinish = true;
            isMerge = false;
            // No merge: the card stacks on top and the resume snapshot is saved. No counter rose,
            // so an undo refunds none.
            isRepealRepeal = isRepealReplace = false;
            listCard.Add(card);
            SetInfoContinue();
            SetTypeContinue();
            CardManager._instance.SaveInfo();
            num = 1;

            CheckLose();
        }

    }

    /// <summary>
    /// 是否可以融合
    /// </summary>
    public bool CanMerge(Card card)
    {
        // These flags are set on every drop of a Replace or Repeal card; AddCard clears them again
        // when it does not merge. Repeal reads them to refund the matching counter.
        if (card.Info.Type != CardType.Normal)
        {
            if (card.Info.Type == CardType.Replace)
            {
                isRepealReplace = true;
            }
            else if (card.Info.Type == CardType.Repeal)
            {
                isRepealRepeal = true;
            }
        }

        // An empty row never merges; the card just stacks.
        if (listCard.Count > 0)
        {
            // Value 1 is a wildcard: a dropped 1 copies the top card's value, or a top 1 takes the
            // dropped value, and the pair always merges. For example, 1 dropped on 16 becomes 16
            // on 16 and fuses into 32.
            if (card.Info.Value == 1 || listCard[listCard.Count - 1].Info.Value == 1)
            {
                if (card.Info.Value == 1)
                {
                    Card card1 = listCard[listCard.Count- 1];
                    card.Info.Value = card1.Info.Value;
                }
                else
                {
                    listCard[listCard.Count - 1].Info.Value = card.Info.Value;
                }
                return true;
            }
            else
            {
           
                Card card1 = listCard[listCard.Count - 1];
                return card1.Info.Value == card.Info.Value;
            }
        }
        return false;

    }

    /// <summary>
    /// 执行融合操作
    /// </summary>
    private void Merge(Card card)
    {
        // Counters rise when either fused card is special. If one card is Replace and the other
        // Repeal, only ReplaceNum rises; Boom is checked on its own.
        if (card.Info.Type != CardType.Normal || listCard[listCard.Count - 1].Info.Type != CardType.Normal)
        {
            if (card.Info.Type == CardType.Replace || listCard[listCard.Count - 1].Info.Type == CardType.Replace)
            {
                CardManager.ReplaceNum++;
                isRepealReplace = true;
            }
            else if (card.Info.Type == CardType.Repeal ||
                     listCard[listCard.Count - 1].Info.Type == CardType.Repeal)
            {
                CardManager.RepealNum++;
                isRepealRepeal = true;
            }

            if (card.Info.Type == CardType.Boom || listCard[listCard.Count - 1].Info.Type == CardType.Boom)
            {
                isBoom = true;
            }
        }

        CardInfo newTypeInfo = MergeInfo(card.Info);
        // The doubled card comes from the pool by its new value and takes the top card's position,
        // which must be read before that card is removed.
        clone = GameObjectPool.Get(CardHelper.GetPrefabName(newTypeInfo.Value), UI.CardFinalParent.gameObject);
        clone.transform.localPosition = listCard[listCard.Count - 1].transform.localPosition;
        Card cardClone = clone.GetComponent<Card>();
        clone.transform.localScale = new Vector3(1, 1, 1);
        // ClearLastOperation destroys the top card through UI.RemoveChild. The card then leaves
        // listCard, so the next CanMerge compares against the card below.
        ClearLastOperation(listCard[listCard.Count - 1]);
        listCard.RemoveAt(listCard.Count - 1);
        SetInfoContinue();
        SetTypeContinue();
        card.Info.Type = CardType.Normal;
        cardClone.Info = newTypeInfo;
        cardClone.UnableDrag();

        SkeletonGraphic skeleton = cardClone.GetComponentInChildren<SkeletonGraphic>();
        // The chain goes on only when the merge effect completes, through Merge1 and DoMerge.
        skeleton.GetComponent<EffectPlay>().PlayMergeAnimation(cardClone, () =>
        {
            Merge1(cardClone);
        });
    }

    private void Merge1(Card card)
    {
        DoMerge(card);
    }

    private void DoMerge(Card card)
    {
        // The fused card is tested against the new top, so an 8 dropped on [16, 8] (8 on top)
        // fuses twice, into 16 and then 32.
        if (CanMerge(card))
        {
            Twenty48Data.isCanPause = true;
            time++;
            MergeAnimation(card);
        }
        else
        {
            isAnimationfinish = true;
            Twenty48Data.isCanPause = false;
            isMerge = false;
            Twenty48Data.isCanPause = false;
            // Scored once per drop, when the chain ends, from CardNum and the merge count.
            CalculateScore();
            listCard.Add(card);

            // Saved before a 2048 leaves the row, so the resume snapshot still lists it;
            // PlayContinue discards 2048 values when it rebuilds.
            SetInfoContinue();
            SetTypeContinue();
            CardManager._instance.SaveInfo();
            if (card.Info.Value == 1024 || card.Info.Value == 2048)
            {
                StarEffect(card);
                isMerge1024 = true;
                // Only caps StarNum at 999; nothing here raises it.
                if (CardManager.StarNum >= 999)
                {
                    CardManager.StarNum = 999;
                }

                if (card.Info.Value == 2048)
                {
                    isMerge2048 = true;
                    // A 2048 leaves the row at once and is destroyed after its boom effect, and
                    // then a special card is drawn.
                    listCard.Remove(card);
                    SkeletonGraphic skeleton = card.GetComponentInChildren<SkeletonGraphic>();
                    skeleton.GetComponent<EffectPlay>().PlayBoomAnimation(card, () => { Destroy(card.gameObject); });
                    CardManager.isCount = false;
                    CardManager._instance.DrawSpextalCard();
                }

            }
            else
            {
                CardManager.isCount = true;
            }


            // A chain that fused a Boom card raises the global boom flag instead of showing the
            // final card. A 2048 is not re-added in either branch.
            if (isBoom)
            {
                Twenty48Data.isBoom = true;
            }
            else if(card.Info.Value!=2048)
            {
                AddLastOperation(card);
            }

            num = 2;
            CheckLose();

        }
    }

    private void MergeAnimation(Card card)
    {
        // Lifts the card by one YOffset, then squashes its Y scale to 0, each over IntervalTime,
        // and only then runs the merge.
        Sequence seq = DOTween.Sequence();
        seq.Append(card.transform.DOLocalMoveY(card.transform.localPosition.y + (Twenty48Data.YOffset * 1), Twenty48Data.IntervalTime)).Append(card.transform.DOScaleY(0, Twenty48Data.IntervalTime)).AppendCallback(()=>{ MergeAndClear(card);});
    }

    private void MergeAndClear(Card card)
    {
        // Merge reads the moving card's info before ClearLastOperation destroys the card.
        Merge(card);
        ClearLastOperation(card);
    }

    /// <summary>
    /// 确定融合后的信息
    /// </summary>
    public CardInfo MergeInfo(CardInfo info)
    {
        info.Value *= 2;
        return info;
    }

    /// <summary>
    /// 清除UI上的完成动画后的卡片对象【取消显示】
    /// </summary>
    public void ClearLastOperation(Card card)
    {
        // The two-argument RemoveChild also destroys the object.
        UI.RemoveChild(card.gameObject, null);
    }

    /// <summary>
    /// 在融合完成后在UI上生成新的经过融合的卡片对象【重新显示】
    /// </summary>
    public void AddLastOperation(Card card)
    {
            // Lists the card in the UI without a move animation; the work runs inside
            // Core.Instance.Such.
            UI.AddChild(card.gameObject,false,null);
    }

    /// <summary>
    /// 用InfoValue列表来存储对应行卡牌的点数值
    /// </summary>
    private void SetInfoList()
    {
        InfoValue.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            InfoValue.Add(listCard[i].Info.Value);
        }
    }

    private void SetInfoContinue()
    {
        // Resume snapshot of values, bottom card first, refreshed before each CardManager.SaveInfo
        // call.
        InfoValueContinue.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            InfoValueContinue.Add(listCard[i].Info.Value);
        }
    }

    private void SetTypeList()
    {
        // Only special cards are recorded: a row [4, 8 Boom, 16, 32 Replace] gives cardType [Boom,
        // Replace] and SpecialCardIndex [1, 3].
        cardType.Clear();
        SpecialCardIndex.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            if (listCard[i].Info.Type != CardType.Normal)
            {
                cardType.Add(listCard[i].Info.Type);
                SpecialCardIndex.Add(i);
            }
        }
    }

    private void SetTypeContinue()
    {
        cardTypeContinue.Clear();
        SpecialCardIndexContinue.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            if (listCard[i].Info.Type != CardType.Normal)
            {
                cardTypeContinue.Add(listCard[i].Info.Type);
                SpecialCardIndexContinue.Add(i);
            }
        }
    }

    private void CheckLose()
    {
    }

    public void StarEffect(Card card)
    {
        // Spawns a star under the card and floats it 100 units up over half a second.
        GameObject star = GameObjectPool.Get("Card/Star",card.gameObject);
        star.transform.localPosition = Vector3.zero;
        star.transform.SetParent(card.transform);
        star.transform.DOLocalMove(new Vector3(0, 100, 0), 0.5f).OnComplete(() =>
        {
        });
    }


    public void Repeal()
    {
        // Undo: the UI list is emptied, the current card objects are destroyed, and the row is
        // rebuilt from the snapshot AddCard took. Repeal never updates InfoValue, so a second call
        // with no new drop rebuilds the same state.
        isMerge = false;
        UI.RefreshChild();
        for (int i = 0; i < listCard.Count; i++)
        {
            Destroy(listCard[i].gameObject);
        }

        listCard.Clear();
        for (int i = 0; i < InfoValue.Count; i++)
        {
            GameObject cardObject = GameObjectPool.Get("Card/Card" + InfoValue[i].ToString(),
                UI.CardFinalParent.gameObject);
            // Slot i lies i YOffsets below tran_FirstPos: with YOffset 50, the third card (i = 2)
            // sits 100 below.
            cardObject.transform.localPosition = new Vector3(UI.tran_FirstPos.localPosition.x,
                UI.tran_FirstPos.localPosition.y - Twenty48Data.YOffset *i);
            Debug.Log(cardObject.transform.localPosition);
            Card card = cardObject.GetComponent<Card>();            
            card.Info.Value = InfoValue[i];
            card.UnableDrag();
            listCard.Add(card);
            // AddChild2 lists and reorders the card without re-parenting it.
            UI.AddChild2(card.gameObject);
        }

        for (int i = 0; i < cardType.Count; i++)
        {
            if (cardType[i] != CardType.Normal)
            {
                if (cardType[i] == CardType.Boom)
                {
                    CardHelper.BoomImage(listCard[SpecialCardIndex[i]]);
                }
                else if (cardType[i] == CardType.Repeal)
                {
                    CardHelper.RepealImage(listCard[SpecialCardIndex[i]]);
                }
                else if (cardType[i] == CardType.Replace)
                {
                    CardHelper.DisplacementImage(listCard[SpecialCardIndex[i]]);
                }

              
            }
        }

        // Refund only a counter that the undone drop's merges raised.
        if (isRepealRepeal)
        {
            CardManager.RepealNum--;
            isRepealRepeal = false;
        }
        if (isRepealReplace)
        {
            CardManager.ReplaceNum--;
            isRepealReplace = false;
        }
        // The rebuilt row is the one to resume.
        SetInfoContinue();
        SetTypeContinue();
        CardManager._instance.SaveInfo();

        Debug.Log(CardManager.CurDragValue.ToString());
        // The dropped card is rebuilt at the draw spot from CardManager.CurDragValue, made the
        // current card again and given back its special look.
        GameObject cardCurrentObject = GameObjectPool.Get("Card/Card" + CardManager.CurDragValue.ToString(),
            UI.CardFinalParent.gameObject);
        cardCurrentObject.transform.position = CardManager.theFirstCardPlace.position;
        cardCurrentObject.transform.SetParent(GameParentManager.CardParent.transform);
        Card cardCurrent = cardCurrentObject.GetComponent<Card>();
        CardManager._instance.CardTheFirst(cardCurrent);
        Debug.Log(CardManager.SpecialCard);
        if (CardManager.SpecialCard != CardType.Normal)
        {
            if (CardManager.SpecialCard == CardType.Boom)
            {
               CardHelper.BoomImage(cardCurrent);
            }
            else if (CardManager.SpecialCard == CardType.Repeal)
            {
               CardHelper.RepealImage(cardCurrent);
            }
            else if (CardManager.SpecialCard == CardType.Replace)
            {
               CardHelper.DisplacementImage(cardCurrent);
            }

        }
        if (cardCurrent.Info.Type == CardType.AllPower)
        {
            // An AllPower card gets value 1, the wildcard that CanMerge accepts against any top
            // card.
            cardCurrent.Info.Value = 1;
        }
        else
        {
            cardCurrent.Info.Value = CardManager.CurDragValue;
        }

        cardCurrent.SetOrderLast();
        cardCurrent.CanDrag();
    }

    public void PlayBoom()
    {
        InfoValueContinue.Clear();
        // Cards blow up from the top down, 0.3 s apart: with three cards, index 2 goes at 0 s,
        // index 1 at 0.3 s and index 0 at 0.6 s.
        for (int i = listCard.Count - 1; i >= 0; i--)
        {
            StartCoroutine(YanshiFangfa(0.3f * (listCard.Count - 1 - i), listCard[i], (_card =>
            {
                // Alpha 0 hides the card image while its boom effect plays.
                _card.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                SkeletonGraphic skeleton = _card.GetComponentInChildren<SkeletonGraphic>();
                skeleton.GetComponent<EffectPlay>().PlayBoomAnimation(_card, () => { Destroy(_card.gameObject); });
            })));
        }

        UI.RefreshChild();
        // The list can be emptied at once because each coroutine already holds its own card.
        listCard.Clear();
        // The emptied row is no longer full.
        isFull = listCard.Count >= 8;
    }

    public IEnumerator ScoreAnimation(float time, float Score)
    {
        float timer = 0f;
        float InterimScore = CardManager.FinalScore;

        while (timer < time)
        {
            timer += Time.deltaTime;
            // Mathf.Lerp clamps its fraction, so the frame that passes time writes exactly Score.
            // Going from 100 toward 180 over 0.3 s, the halfway point gives 140.
            CardManager.FinalScore = (int)Mathf.Lerp(InterimScore, Score, timer / time);
            GamePlayerPrefsManager.Instance.SaveData("PlayerScore",CardManager.FinalScore);
            yield return null;
        }
    }

    public void CalculateScore()
    {
        int Sum = 0;
        int start = CardManager.FinalScore;
        for (int i = 0; i < time; i++)
        {
            // Step i scores the value it creates times its step number: CardNum 8 over two merges
            // adds 16 (the first 16), then 64 (32 × 2), for a total of 80.
            Sum += (int)Math.Pow(2, i) * CardNum * 2 * (i + 1);
            float Score = start + Sum;
            // Starts one animation per step, all at once, each aiming at the running total from
            // the score before the chain; the last one, at the whole total, writes last.
            StartCoroutine(ScoreAnimation(0.3f, Score));
            // Saves the score as it stands now; the coroutines save each animated value as they
            // run.
            GamePlayerPrefsManager.Instance.SaveData("PlayerScore", CardManager.FinalScore);
        }
    }

    public void Revice()
    {
        InfoValueContinue.Clear();
        // Keeps the bottom four cards (indexes 0 to 3) and removes the rest top first, 0.3 s
        // apart: with seven cards, index 6 goes at 0 s and index 4 at 0.6 s.
        for (int i = listCard.Count - 1; i >= 4; i--)
        {
            StartCoroutine(YanshiFangfa(0.3f * (listCard.Count - 1 - i), listCard[i], (_card =>
            {
                _card.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                // The one-argument RemoveChild only unlists the card. The object is destroyed
                // after its effect, and then the resume snapshot is refilled and saved.
                UI.RemoveChild(_card.gameObject);
                listCard.Remove(_card);
                isFull = listCard.Count >= 8;
                Debug.Log(isFull);
                SkeletonGraphic skeleton = _card.GetComponentInChildren<SkeletonGraphic>();
                skeleton.GetComponent<EffectPlay>().PlayBoomAnimation(_card, () =>
                {
                    Destroy(_card.gameObject);
                    SetInfoContinue();
                    CardManager._instance.SaveInfo();
                });
            })));
        }
    }

    public void Reset()
    {
        // Clears the resume values and destroys every card; nothing is saved here.
        InfoValueContinue.Clear();
        UI.RefreshChild();
        for (int i = 0; i < listCard.Count; i++)
        {
            Destroy(listCard[i].gameObject);
        }

        listCard.Clear();
    }

    public void PlayContinue()
    {
        // Rebuilds the row from the resume snapshot, placing slot i the same way Repeal does.
        UI.RefreshChild();
        for (int i = 0; i < listCard.Count; i++)
        {
            Destroy(listCard[i].gameObject);
        }

        listCard.Clear();
        for (int i = 0; i < InfoValueContinue.Count; i++)
        {
            GameObject cardObject = GameObjectPool.Get("Card/Card" + InfoValueContinue[i].ToString(),UI.CardFinalParent.gameObject);
            cardObject.transform.localPosition = new Vector3(UI.tran_FirstPos.localPosition.x,
                UI.tran_FirstPos.localPosition.y - Twenty48Data.YOffset *i);
            Card card = cardObject.GetComponent<Card>();
            card.Info.Value = InfoValueContinue[i];
            card.UnableDrag();
            // A 2048 in the snapshot is discarded rather than shown, matching DoMerge, which
            // removes it from the row.
            if (card.Info.Value == 2048)
            {
                Destroy(card.gameObject);
            }
            else
            {
                listCard.Add(card);
                UI.AddChild(cardObject, false, null);
                isFull = listCard.Count >= 8;
            }

        }

        // The saved special cards get their types back before the snapshot is taken again.
        for (int i = 0; i < cardTypeContinue.Count; i++)
        {
            Card special = listCard[SpecialCardIndexContinue[i]];
            if (cardTypeContinue[i] == CardType.Boom)
            {
                CardHelper.BoomImage(special);
            }
            else if (cardTypeContinue[i] == CardType.Repeal)
            {
                CardHelper.RepealImage(special);
            }
            else if (cardTypeContinue[i] == CardType.Replace)
            {
                CardHelper.DisplacementImage(special);
            }
            else
            {
                special.Info.Type = cardTypeContinue[i];
            }
        }

        isContinue = true;
        SetInfoContinue();
        SetTypeContinue();
        CardManager._instance.SaveInfo();
    }

    private IEnumerator YanshiFangfa(float _time, Card _card, Action<Card> _callback)
    {
        // Waits _time seconds, then hands the card to the callback; a null callback is skipped.
        yield return new WaitForSeconds(_time);
        if (_callback != null)
        {
            _callback(_card);
        }
    }
}
