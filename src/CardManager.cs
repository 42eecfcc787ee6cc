/*
 * Runs the dealing side of a merge-number card game. Each frame, Update deals cards while
 * isCreatCard is set, deals the next pair after a merge when LineController.isContinue is raised,
 * and greys out full columns. Two Card references form a queue: theFirstCard waits at the top slot
 * and can be dragged, and theSecondCard waits below it and cannot. Each deal moves the bottom card
 * up and takes a new bottom card from GameObjectPool. Skill methods change or swap these two cards
 * and lower static stock counters, and save and load go through GamePlayerPrefsManager keys
 * numbered by column. Much of the state is static, so it outlives this component; isReset decides
 * whether init refills stock or loads the saved game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using LitJson;
using Spine.Unity;

/// <summary>
/// 下落卡片的管理类：
/// 1.牌堆中卡组的生成
/// 2.卡组之间数字合并
/// 3.各种技能的使用
/// 4.信息的保存和读取
/// </summary>
public class CardManager : MonoBehaviour
{
    #region 字段
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this instance, so
    /// destroying an older manager never clears a newer one.
    /// </summary>
    public static CardManager _instance = null;
    public static bool isOpenRecive;
    private SkeletonGraphic skeletonAnimation;
    #endregion

    #region 属性
    #region 公共属性
    /// <summary>
    /// 存储的信息列表（活）
    /// </summary>
    public List<LineController> ListBack = new List<LineController>();
    /// <summary>
    ///  放置跳着的牌子的父级
    /// </summary>
    public static Transform theFirstCardPlace;
    /// <summary>
    /// 放置从底部过来的的牌子
    /// </summary>
    public static Transform theSecondCardPlace;
    /// <summary>
    /// 存储的牌子的父级
    /// </summary>
    public static Transform CardParent;
    /// <summary>
    /// 特殊技能的动画
    /// </summary>
    public AnimationReferenceAsset DrawCardAnimation;
    /// <summary>
    /// 牌值
    /// </summary>
    public static int CurDragValue;
    /// <summary>
    /// 特殊牌的类型
    /// </summary>
    public static CardType SpecialCard;
    #endregion

    #region 私有属性
    /// <summary>
    /// 在天上跳的牌
    /// </summary>
    Card theFirstCard;
    /// <summary>
    /// 底部向上弹的牌
    /// </summary>
    Card theSecondCard;
    /// <summary>
    /// 随机数字
    /// </summary>
    public int smallNumTime;
    /// <summary>
    /// 数值随机变值
    /// </summary>
    public static int NumValue;
    /// <summary>
    /// 判断牌子是否是初始化生成的
    /// </summary>
    public bool isInit;
    /// <summary>
    /// 判断是否需要生成卡片的开关
    /// </summary>
    public static bool isCreatCard;
    /// <summary>
    /// 生成带跳动的卡片
    /// </summary>
    public static bool isCreatNewCard;
    #endregion

    #region 状态
    /// <summary>
    /// Stock of the undo, swap and delete skills. init refills them from Twenty48Data after a
    /// reset, and Repeal, Displacement and Delete each lower their own counter by one per use.
    /// </summary>
    public static int RepealNum;
    public static int ReplaceNum;
    public static int DeleteNum;
    /// <summary>
    /// Lowered by one each time DrawSpextalCard1 runs while isCount is set.
    /// </summary>
    public static int StarNum;
    public static float Score;
    /// <summary>
    /// 最后一场游戏获得的分数
    /// </summary>
    public static int FinalScore;
    /// <summary>
    /// 将第一张牌的信息进行存储
    /// </summary>
    public static int theFirstCardValue;
    /// <summary>
    /// Set by Reset just before it calls init, which then refills skill stock and zeroes the score
    /// instead of loading the save, and clears this flag again.
    /// </summary>
    public static bool isReset;
    public static bool isRevice;
    public float CardChangeBigTime;
    /// <summary>
    /// 判断卡片是否需要变大
    /// </summary>
    public static bool isCardChangeBig;
    public static bool isCardMerge;
    public int NumValue1;
    public static bool isCount;
    #endregion
    #endregion

    #region Unity特有方法
    /// <summary>
    /// The three card parents are found by fixed child paths, so renaming those objects in the
    /// hierarchy breaks dealing. Both card references start as whatever Card component sits on this
    /// object, and Update skips the post-merge deal while either is null. init runs first so a
    /// loaded save is in place; then every column is marked as finished animating.
    /// </summary>
    void Awake()
    {
        _instance = this;
        CardParent = transform.Find("Panel_CardBackGround/CardParent");
        theFirstCardPlace = transform.Find("UI_Down/NextCardsBackGround/theFirstCard");
        theSecondCardPlace = transform.Find("UI_Down/NextCardsBackGround/theSecondCard");
        theFirstCard = gameObject.GetComponent<Card>();
        theSecondCard = gameObject.GetComponent<Card>();
        init();
        for (int i = 0; i < ListBack.Count; i++)
        {
            ListBack[i].isAnimationfinish = true;
        }

    }
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
    #endregion

    #region 功能性方法
    /// <summary>
    /// 初始化生成
    /// </summary>
    public void init()
    {
        // isInit makes the next CreatNewCard deal a full starting pair, and isCreatCard makes
        // Update call it on the next frame.
        isInit = true;
        isCreatCard = true;
        if (isReset)
        {
            // A reset refills skill stock from Twenty48Data and starts at score zero. Otherwise
            // the score comes from GameDataManager and the columns are loaded from the save.
            RepealNum = Twenty48Data.RepealNum;
            ReplaceNum = Twenty48Data.ReplaceNum;
            DeleteNum = Twenty48Data.DeleteNum;
            FinalScore = 0;
            isReset = false;
        }
        else
        {
            FinalScore = GameDataManager.ThisScore;
            GetInfo();
        }
        isCount = true;
        Twenty48Data.isCanDraw = true;
        Twenty48Data.SpecCanDrag = true;
    }
    /// <summary>
    /// 判断是否需要变灰
    /// </summary>
    public void isGray()
    {
        // Recomputed every frame from Update, so a column is grey exactly while its isFull flag is
        // set.
        for (int i = 0; i < ListBack.Count; i++)
        {
            if (ListBack[i].isFull)
            {
                ListBack[i].SetIsActiveGray(true);
            }
            else
            {
                ListBack[i].SetIsActiveGray(false);
            }
        }
    }
    /// <summary>
    /// 复兴
    /// </summary>
    public void Revice()
    {
        // GamePlayerPrefsManager.Delete runs before the columns are revived and unmarked as full,
        // and SaveInfo then writes that revived state back under the column keys.
        Singleton<GamePlayerPrefsManager>.Instance.Delete();
        for (int i = 0; i < ListBack.Count; i++)
        {
            ListBack[i].Revice();
            ListBack[i].isFull = false;
        }
        SaveInfo();
        isRevice = true;
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Every column is reset and unmarked as full, every card under CardParent is destroyed,
        // and then init deals a fresh pair with refilled stock. Destroy only takes effect at the
        // end of the frame, so childCount stays fixed and GetChild(i) reaches each child in this
        // loop.
        for (int i = 0; i < ListBack.Count; i++)
        {
            ListBack[i].Reset();
            ListBack[i].isFull = false;
        }
        isReset = true;
        FinalScore = 0;
        for (int i = 0; i < CardParent.childCount; i++)
        {
            Destroy(CardParent.GetChild(i).gameObject);
        }
        init();
    }
    #region 保存读档
    public void SaveInfo()
    {
        // Each column's resume snapshot under its number: the card values, and the special cards'
        // types and places. GetInfo reads them back.
        for (int i = 0; i < ListBack.Count; i++)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[i].InfoValueContinue, "PlayerInfoLine" + (i + 1));
            // Card types are stored as ints, and GetInfo casts them back to CardType.
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[i].cardTypeContinue.ConvertAll(type => (int)type), "PlayerInfoType" + (i + 1));
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[i].SpecialCardIndexContinue, "PlayerInfoSpecial" + (i + 1));
        }
    }
    /// <summary>
    /// 读档
    /// </summary>
    public void GetInfo()
    {
        // A NullInfo value of 1 skips loading exactly once and is then set back to 0, so the next
        // load reads the columns that SaveInfo keeps.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NullInfo") == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("NullInfo", 0);
        }
        else
        {
            // A column that was never saved reads as null and starts empty.
            JsonData jd1 = Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoLine1");
            JsonData jd2 = Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoLine2");
            JsonData jd3 = Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoLine3");
            JsonData jd4 = Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoLine4");
            // Four columns are read by fixed index, so ListBack must hold at least four entries or
            // this throws.
            if (jd1 != null)
            {
                GetJson(jd1, ListBack[0]);
            }
            else
            { 
                ListBack[0].InfoValueContinue = new List<int>();
            }
            if (jd2 != null)
            {
                GetJson(jd2, ListBack[1]);
            }
            else
            {
                ListBack[1].InfoValueContinue = new List<int>();
            }
            if (jd3 != null)
            {
                GetJson(jd3, ListBack[2]);
            }
            else
            {
                ListBack[2].InfoValueContinue = new List<int>();
            }
            if (jd4 != null)
            {
                GetJson(jd4, ListBack[3]);
            }
            else
            {
                ListBack[3].InfoValueContinue = new List<int>();
            }
            
            // The special cards' types and places come back with their columns, all of them before
            // PlayContinue saves the columns again.
            for (int i = 0; i < ListBack.Count; i++)
            {
                JsonData types = Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoType" + (i + 1));
                JsonData places = Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoSpecial" + (i + 1));
                // The bound checks only types; places is read at each index of types, so it must
                // hold at least as many entries. Values are appended to whatever the lists already
                // hold.
                for (int k = 0; types != null && k < types.Count; k++)
                {
                    ListBack[i].cardTypeContinue.Add((CardType)int.Parse(types[k].ToString()));
                    ListBack[i].SpecialCardIndexContinue.Add(int.Parse(places[k].ToString()));
                }
            }

            for (int i = 0; i < ListBack.Count; i++)
            {
                ListBack[i].PlayContinue();
            }
        }
    }
    /// <summary>
    /// Parses each JSON element's text as an int and appends it to the column's InfoValueContinue.
    /// The list is not cleared first, so values already there stay in front, and a non-integer
    /// element makes int.Parse throw.
    /// </summary>
    public void GetJson(JsonData jd,LineController list)
    {
        for (int i = 0; i < jd.Count; i++)
        {
            list.InfoValueContinue.Add(int.Parse(jd[i].ToString()));
        }
    }
    #endregion
    #endregion
    #region 关于卡片的生成的相关的方法
    /// <summary>
    /// Per frame, any pending deal runs first, then the post-merge deal, then greying. isContinue
    /// is cleared only after CreatLast runs, so while either card is null the request stays pending
    /// and isGray is skipped for that frame.
    /// </summary>
    private void Update()
    {
        if (isCreatCard)
        {
            CreatNewCard();
        }
        if (LineController.isContinue)
        {
            if (theFirstCard == null || theSecondCard == null)
            {
                return;
            }
            CreatLast();
            LineController.isContinue = false;
        }
        isGray();
    }
    /// <summary>
    /// 判断是否满格子
    /// </summary>
    public bool ifIsFull()
    {
        // Returns false at the first column with room; with an empty ListBack it returns true.
        for (int i = 0; i < ListBack.Count; i++)
        {
            if (!ListBack[i].isFull)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 判断所有的动画播放完毕
    /// </summary>
    public bool ifAnimationFinish()
    {
        // True only when every column has finished animating, like ifIsFull.
        for (int i = 0; i < ListBack.Count; i++)
        {
            if (!ListBack[i].isAnimationfinish)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 生成新卡组
    /// </summary>
    public void CreatNewCard()
    {
        // Picks the value of the next dealt card into NumValue. When smallNumTime equals
        // Twenty48Data.TrapNum, a 32 or a 64 is forced with even odds and the counter restarts at
        // zero.
        string cardPrefabName = string.Empty;
        if (smallNumTime == Twenty48Data.TrapNum)
        {
            int ie = Random.Range(0, 2);
            if (ie == 0)
            {
                NumValue = 32;
            }
            else { NumValue = 64; }
            
            cardPrefabName = CardHelper.GetPrefabName(NumValue);
            smallNumTime = 0;
        }
        else
        {
            // Random.Range(0, 100) gives 0 to 99. The values 2, 4, 8 and 16 each take 20 of them
            // and raise smallNumTime; 32 and 64 each take 10 and lower it. For example, i = 85
            // gives 32 and the counter goes from 3 to 2, so a run of small cards pushes it toward
            // TrapNum.
            int i = Random.Range(0, 100);
            if (i >= 0 && i < 20)
            {
                NumValue = 2;
                
                smallNumTime++;
            }
            else if (i >= 20 && i < 40)
            {
                NumValue = 4;
              
                smallNumTime++;
            }
            else if (i >= 40 && i < 60)
            {
                NumValue = 8;
                
                smallNumTime++;
            }
            else if (i >= 60 && i < 80)
            {
                NumValue = 16;
               
                smallNumTime++;
            }
            else if (i >= 80 && i < 90)
            {
                NumValue = 32;
                smallNumTime--;
            }
            else
            {
                NumValue = 64;
                smallNumTime--;
            }
            cardPrefabName = CardHelper.GetPrefabName(NumValue);
        }


        // The first deal after init. The top card gets NumValue and the bottom card gets its own
        // 2, 4 or 8 with even odds. The top card is taken from the pool at the bottom slot and
        // tweened up to the top slot over half a second.
        if (isInit)
        {
            string bottomCardPrefabName = string.Empty;
            int j = Random.Range(0, 3);
            if (j == 0)
            {
                NumValue1 = 2;
            }
            else if (j == 1)
            {
                NumValue1 = 4;
            }
            else
            {
                NumValue1 = 8;
            }
            bottomCardPrefabName = CardHelper.GetPrefabName(NumValue1);

            // The trap counter restarts, so each game counts small cards from zero.
            smallNumTime = 0;
            GameObject firstCardObject = GameObjectPool.Get(cardPrefabName, CardParent.gameObject);
            firstCardObject.transform.position = theSecondCardPlace.position;
            theSecondCard = firstCardObject.GetComponent<Card>();
            theSecondCard.BigAnimation();
            theSecondCard.Info.Value = NumValue;
            theSecondCard.Info.Type = CardType.Normal;
            theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
            // theSecondCard briefly holds the top card and is reassigned below. theFirstCardValue
            // keeps the value that NormalCard restores after a skill has changed the card.
            theFirstCard = theSecondCard;
            theFirstCardValue = theFirstCard.Info.Value;
            // The top and bottom values are saved under their own keys on every deal, here and in
            // the other deal paths.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("playerInfoTheFirst", theFirstCard.Info.Value);
  
            theFirstCard.CanDrag();
            theFirstCard.SetOrderLast();
            GameObject secondCardObject = GameObjectPool.Get(bottomCardPrefabName, CardParent.gameObject);
            secondCardObject.transform.position = theSecondCardPlace.position;
            theSecondCard = secondCardObject.GetComponent<Card>();
            theSecondCard.Info.Value = NumValue1;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerInfoBottom", theSecondCard.Info.Value);
            theSecondCard.Info.Type = CardType.Normal;
            theSecondCard.SetOrderFirst();
            theSecondCard.UnableDrag();
            isInit = false;
            isCreatCard = false;
        }
        // Later deals: the waiting bottom card becomes the top card at full scale, and a new
        // pooled bottom card gets the NumValue chosen above.
        if (isCreatNewCard)
        {

            theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
            theSecondCard.transform.localScale = new Vector3(1, 1, 1);
            theFirstCard = theSecondCard;
            theFirstCard.BigAnimation();
            theFirstCardValue = theFirstCard.Info.Value;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("playerInfoTheFirst", theFirstCard.Info.Value);
       
            theFirstCard.CanDrag();
            theFirstCard.SetOrderLast();
            GameObject secondCardObject = GameObjectPool.Get(cardPrefabName, CardParent.gameObject);
            secondCardObject.transform.position = theSecondCardPlace.position;
            theSecondCard = secondCardObject.GetComponent<Card>();
            theSecondCard.Info.Value = NumValue;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerInfoBottom", theSecondCard.Info.Value);
            theSecondCard.Info.Type = CardType.Normal;
            theSecondCard.SetOrderFirst();
            theSecondCard.UnableDrag();
            isCreatNewCard = false;
            isCreatCard = false;
        }
    }
    #endregion

    #region 特殊牌的响应的一系列方法以及方法
    /// <summary>
    /// 播放技能动画
    /// </summary>
    public void EffectPlay1(Card card)
    {
        // Same animation flow as DrawSpextalCard, but for a given card and without turning
        // dragging off. The card's SkeletonGraphic must carry an EffectPlay component, whose
        // callback picks the skill.
        skeletonAnimation = card.GetComponentInChildren<SkeletonGraphic>();
        skeletonAnimation.GetComponent<EffectPlay>().PlayDrawCard(card, () =>
          {
              DrawSpextalCard1();
          });
    }
    /// <summary>
    /// 播放技能动画
    /// </summary>
    public void DrawSpextalCard()
    {
        // Dragging and drawing are turned off while the animation plays. DrawSpextalCard1 turns
        // SpecCanDrag back on, but not isCanDraw.
        Twenty48Data.SpecCanDrag = false;
        Twenty48Data.isCanDraw = false;
        skeletonAnimation = theFirstCard.GetComponentInChildren<SkeletonGraphic>();
        skeletonAnimation.GetComponent<EffectPlay>().PlayDrawCard(theFirstCard, () =>
           {
               DrawSpextalCard1();
           });
    }
    /// <summary>
    /// 随机数产生技能
    /// </summary>
    public void DrawSpextalCard1()
    {
        // Random.Range(0, 4) returns 0 to 3, so each of the four skills has equal odds and the
        // default case is not reached.
        switch (Random.Range(0, 4))
        {
            case 0:
                DisplacementImage();
                break;
            case 1:
                RepealImage();
                break;
            case 2:
                AllPowerful();
                break;
            case 3:
                BoomImage();
                break;
            default:
                break;
        }
        if (isCount)
        {
            // init sets isCount, so each skill draw after init costs one star.
            StarNum--;
        }
        Twenty48Data.SpecCanDrag = true;
    }
    /// <summary>
    /// 删除当前卡组并重新生成一张
    /// </summary>
    public void Delete()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        // Raising both deal flags makes the next Update run the later-deal branch of CreatNewCard,
        // which moves the bottom card up. NormalTheFirstCard still reaches the card this frame,
        // because Destroy only takes effect at the end of the frame.
        Destroy(theFirstCard.gameObject);
        isCreatCard = true;
        isCreatNewCard = true;
        DeleteNum--;
        NormalTheFirstCard();
    }
    /// <summary>
    /// 移动卡片变化的类
    /// </summary>
    public void DisplacementImage()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        // NormalCard puts back the stored face and value of the top card before the swap image is
        // applied.
        NormalCard();
        Debug.Log(1);
        CardHelper.DisplacementImage(theFirstCard);
    }
    public void Displacement()
    {
        // An AllPower card keeps the value 1 as it moves down to the bottom slot.
        if (theFirstCard.Info.Type == CardType.AllPower)
        {
            theFirstCard.Info.Value = 1;
        }
        theFirstCard.transform.DOMove(theSecondCardPlace.position, 0.5f);
        theFirstCard.SmallAnimation();
        theFirstCard.UnableDrag();
        theFirstCard.SetOrderFirst();
        theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
        theSecondCard.BigAnimation();
        theSecondCard.CanDrag();
        // Swaps the two references so that the card now at the top slot is theFirstCard;
        // theFirstCardValue is not updated by the swap.
        Card a = theFirstCard;
        theFirstCard = theSecondCard;
        theSecondCard = a;
        ReplaceNum--;
    }
    /// <summary>
    /// 全能技能；使该卡组数值变1
    /// </summary>
    public void AllPowerful()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        // The face becomes the AllPower look and the value becomes 1. theFirstCardValue is left
        // alone so NormalCard can restore the dealt value later.
        theFirstCard.ChangeSelf("AllPower");
        CardHelper.ImageDisappear(theFirstCard.transform.Find("Image").GetComponent<Image>());

        theFirstCard.Info.Value = 1;
        theFirstCard.Info.Type = CardType.AllPower;
       
        Debug.Log(theFirstCard.Info.Value);
    }

    /// <summary>
    /// 使第一张牌为当前类型
    /// </summary>
    public void CardTheFirst(Card card)
    {
        // Hands a card to the top slot without moving it and without updating theFirstCardValue.
        theFirstCard = card;
        theFirstCard.BigAnimation();
        theFirstCard.CanDrag();
    }
    /// <summary>
    /// 修改外形
    /// </summary>
    public void RepealImage()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        // An AllPower card gets its stored face and value back before the undo image is applied.
        if (theFirstCard.Info.Type == CardType.AllPower)
        {
            NormalCard();
        }
        CardHelper.RepealImage(theFirstCard);
    }
    /// <summary>
    /// 撤销动作
    /// </summary>
    public void Repeal()
    {
        // The bottom card is destroyed and the top card slides down into its place. Afterwards
        // both references point at the same card until a deal assigns a new top card.
        Destroy(theSecondCard.gameObject);
        theFirstCard.transform.DOMove(theSecondCardPlace.position, 0.5f);
        theSecondCard = theFirstCard;
        theFirstCard.SmallAnimation();
        theSecondCard.SetOrderFirst();
        theSecondCard.UnableDrag();
        RepealNum--;
    }
    /// <summary>
    /// 爆炸技能（翻转牌的显示）
    /// </summary>
    public void BoomImage()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        // As in RepealImage, an AllPower card is turned back first.
        if (theFirstCard.Info.Type == CardType.AllPower)
        {
            NormalCard();
        }
        CardHelper.BoomImage(theFirstCard);
    }
    /// <summary>
    /// 使卡片变回原形
    /// </summary>
    private void NormalCard()
    {
        // Uses theFirstCardValue from the last deal, so the top card gets back the value and face
        // it had when it was dealt.
        theFirstCard.ChangeSelf(theFirstCardValue.ToString());
        theFirstCard.Info.Value = theFirstCardValue;
    }
    /// <summary>
    /// 使第一座卡片变为普通卡片
    /// </summary>
    public void NormalTheFirstCard()
    {
        // Normal cards stay as they are, AllPower cards get their face and value back, and any
        // other special type has its Image faded by CardHelper.ImageDisappear. Every case ends as
        // Normal.
        switch (theFirstCard.Info.Type)
        {
            case CardType.Normal:
                break;
            case CardType.AllPower:
                NormalCard();
                break;
            default:
                CardHelper.ImageDisappear(theFirstCard.transform.Find("Image").GetComponent<Image>());
                break;
        }
        theFirstCard.Info.Type = CardType.Normal;
    }
    /// <summary>
    /// 牌子合并之后生成下一个牌子的方法
    /// </summary>
    public void CreatLast()
    {

        // The top card goes; the bottom card moves up and a new bottom card is dealt.
        Destroy(theFirstCard.gameObject);
        theSecondCard.Info.Type = CardType.Normal;
        theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
        theFirstCard = theSecondCard;
        theFirstCardValue = theFirstCard.Info.Value;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("playerInfoTheFirst", theFirstCard.Info.Value);
        theFirstCard.BigAnimation();
        theFirstCard.CanDrag();
        theFirstCard.SetOrderLast();
        // The new bottom card reuses the NumValue last chosen by CreatNewCard; no new random value
        // is drawn here.
        theSecondCard = GameObjectPool.Get(CardHelper.GetPrefabName(NumValue), CardParent.gameObject).GetComponent<Card>();
        theSecondCard.transform.position = theSecondCardPlace.position;
        theSecondCard.Info.Value = NumValue;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerInfoBottom", theSecondCard.Info.Value);
        theSecondCard.Info.Type = CardType.Normal;
        theSecondCard.SmallAnimation();
        theSecondCard.SetOrderFirst();
        theSecondCard.UnableDrag();
        isCreatCard = false;
    }
    #endregion
}
