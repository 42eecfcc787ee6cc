/*
 * Builds the shop page. On Awake it clones a gold-offer template for every shop entry and a skin
 * template for every skin entry, wires their buttons, and later calls keep those clones in step
 * with player data. Free offers (price 0) are remembered in freeGold1..3 so UpdateTime can show
 * their cooldown every frame, while paid offers go to the platform purchase call. Skins other than
 * index 0 are kept in skinDic and index 0 in normalSkin; SetSkinInfo, ResetSkin and BuySkins read
 * each clone's SkinIsLock flag (0 locked, anything else unlocked) to choose which child objects
 * show. GameDataManager holds the shared gold, selected skin and unlocked list, which are
 * persisted through GamePlayerPrefsManager.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameSkin : BaseUIPage
{
    private Button playBtn;
    private Button closeBtn;
    private GameObject skinPre;
    private GameObject shopPre;
    private Transform skinContent;
    private Transform shopContent;
    /// <summary>
    /// Coins spawned by Gold are reparented here and tweened to its local origin.
    /// </summary>
    private Transform GoldParent;
    private GameObject normalSkin;

    /// <summary>
    /// Clones of the free (price 0) offers, read by UpdateTime every frame to drive their cooldown
    /// text and Buy button.
    /// </summary>
    private GameObject freeGold1;
    private GameObject freeGold2;
    private GameObject freeGold3;

    /// <summary>
    /// Buy buttons of the free offers, stored alongside freeGold1..3.
    /// </summary>
    private GameObject free1;
    private GameObject free2;
    private GameObject free3;
    /// <summary>
    /// Non-default skin clones keyed by skin index; index 0 is never added here and lives in
    /// normalSkin instead.
    /// </summary>
    private Dictionary<int, GameObject> skinDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Shop index to offer clone, filled once per shop entry in Awake.
    /// </summary>
    private Dictionary<int, GameObject> ShopDic = new Dictionary<int, GameObject>();

    public UIGameSkin() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_Shop";
    }

    protected override void Awake()
    {
        base.Awake();
        // Dictionary.Add below throws on a duplicate key, so both maps start empty before the
        // clones are created.
        skinDic.Clear();
        ShopDic.Clear();
        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage<UIGameSkin>();
        });

        // Skin and ShopGold are templates; each clone is switched on with SetActive(true) below.
        skinPre = transform.Find("Skin").gameObject;
        skinContent = transform.Find("SkinScrollView/Content");
        GoldParent = transform.Find("GoldParent");

        shopPre = transform.Find("ShopGold").gameObject;
        shopContent = transform.Find("ShopScrollView/Content");

        Debug.Log(skinContent);
        foreach (ShopData item in GameStaticDataManager.shopDataDic.Values)
        {
            GameObject shopObj = GameObject.Instantiate(shopPre, shopContent);
            shopObj.SetActive(true);

            // Price 0 marks a free offer refilled by cooldown or rewarded ad; any other price is a
            // paid purchase.
            float price = GameStaticDataManager.GetShopDataBaseIndex(item.Index).Price;

            Image ItemImage = shopObj.transform.Find("Image_Glod").GetComponent<Image>();
            ItemImage.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("SkinGold", item.Resources);
            //购买按钮
            Button Buy = shopObj.transform.Find("Button_Buy").GetComponent<Button>();
            Text Money = shopObj.transform.Find("Button_Buy/Text_Money").GetComponent<Text>();
            Image Gold = shopObj.transform.Find("Static_ImageGold").GetComponent<Image>();
            Text GoldNumTxt = shopObj.transform.Find("Text_GoldNum").GetComponent<Text>();
            Text Time = shopObj.transform.Find("Text_Time").GetComponent<Text>();
            if (price == 0)
            {
                Debug.Log(price);
                TestExtend.SetActive(Time.transform, true);
                TestExtend.SetActive(Buy.transform, false);
                TestExtend.SetActive(Gold.transform, false);
                TestExtend.SetActive(GoldNumTxt.transform, false);
                // Free offers are filed by index: 1 and 2 get their own slots and any other free
                // index lands in slot 3, so a further free entry would replace the one stored
                // there.
                if (item.Index == 1)
                {
                    freeGold1 = shopObj;
                    free1 = Buy.gameObject;
                }
                else if (item.Index == 2)
                {
                    freeGold2 = shopObj;
                    free2 = Buy.gameObject;
                }
                else
                {
                    freeGold3 = shopObj;
                    free3 = Buy.gameObject;
                }
                Buy.onClick.AddListener(() =>
                {
                    if (item.Index == 1)
                    {
                        TheSpeceBallData.Gode1 = Buy.gameObject;
                    }
                    else if (item.Index == 2)
                    {
                        TheSpeceBallData.Gode2 = Buy.gameObject;
                    }
                    else
                    {
                        TheSpeceBallData.Gode3 = Buy.gameObject;
                    }
                    // With GameLogic.isDebug the reward is granted directly: five coins fly, gold
                    // rises by 5 and the matching cooldown starts at 600, 900 or 1200 seconds (10,
                    // 15 or 20 minutes). Otherwise a rewarded ad is requested with a placement
                    // built from the index, e.g. index 2 gives "Gold2".
                    if (GameLogic.isDebug && item.Index == 1)
                    {
                        this.Gold(TheSpeceBallData.Gode(item.Index), 5);
                        GameDataManager.PlayerGoldNum += 5;
                        GameDataManager.Instance.nextFreeDate1 = DateTime.Now.AddSeconds(600);
                        return;
                    }
                    if (GameLogic.isDebug && item.Index == 2)
                    {
                        this.Gold(TheSpeceBallData.Gode(item.Index), 5);
                        GameDataManager.PlayerGoldNum += 5;
                        GameDataManager.Instance.nextFreeDate2 = DateTime.Now.AddSeconds(900);
                        return;
                    }
                    if (GameLogic.isDebug && item.Index == 3)
                    {
                        this.Gold(TheSpeceBallData.Gode(item.Index), 5);
                        GameDataManager.PlayerGoldNum += 5;
                        GameDataManager.Instance.nextFreeDate3 = DateTime.Now.AddSeconds(1200);
                        return;
                    }
                    PlatformUtil.Instance().OnShowAdRewarded("Gold" + item.Index, "VIDEO_AD_2");
                });
            }
            else
            {
                // Paid offers show the price label from shop data and the gem amount, e.g.
                // MoneyNum 100 shows "100 GEMS"; the Time text is hidden because paid offers have
                // no cooldown.
                Money.text = GameStaticDataManager.GetShopDataBaseIndex(item.Index).ButtonText + "";
                TestExtend.SetActive(Time.transform, false);
                TestExtend.SetActive(Buy.transform, true);
                GoldNumTxt.text = GameStaticDataManager.GetShopDataBaseIndex(item.Index).MoneyNum + " GEMS";
                Buy.onClick.AddListener(() =>
                {
                    // Only index 2 gets its own slot here; every other paid index, including 1, is
                    // stored in Gode3.
                    if (item.Index == 2)
                    {
                        TheSpeceBallData.Gode2 = Buy.gameObject;
                    }
                    else
                    {
                        TheSpeceBallData.Gode3 = Buy.gameObject;
                    }
                    // The product id is "ShopItem0" plus the index, e.g. index 3 gives
                    // "ShopItem03". In debug the SDK callback is invoked directly with BuyGoods
                    // and that id; otherwise the platform purchase is started with the offer's
                    // price.
                    if (GameLogic.isDebug)
                    {
                        Debug.Log("ShopItem0" + item.Index);
                        Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", TheSpeceBallData.BuyGoods, "ShopItem0" + item.Index));
                    }
                    else
                    {
                        PlatformUtil.Instance().OnBuyGoogs("ShopItem0" + item.Index, price, 1);
                    }
                });

            }
            ShopDic.Add(item.Index, shopObj);
        }

        foreach (SkinData item in GameStaticDataManager.skinDataDic.Values)
        {
            GameObject skin = GameObject.Instantiate(skinPre, skinContent);
            SkinIsLock isLock = skin.GetComponent<SkinIsLock>();
            skin.SetActive(true);
            // An empty SkinIndexs list means nothing is saved, so each clone keeps its template's
            // isLock value. Otherwise skin index n reads element n - 1 because index 0 is not
            // stored, so the list needs an entry for every non-default skin.
            if (GameDataManager.SkinIndexs.Count != 0)
            {
                if (item.Index != 0)
                {
                    isLock.isLock = GameDataManager.SkinIndexs[item.Index - 1];
                }

            }
            int Num = GameStaticDataManager.GetSkinDataBaseIndex(item.Index).MoneyNum;
            Button buyBtn = skin.transform.Find("Button_Use").GetComponent<Button>();
            // Use selects this skin, saves it under PlayerSkin and then refreshes every clone's
            // Used badge and Use button through ResetSkins.
            buyBtn.onClick.AddListener(() =>
            {
                TestExtend.PlayAudio(skin.transform);
                GameDataManager.SkinIndex = item.Index;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerSkin", GameDataManager.SkinIndex);
                ResetSkins();
            });
            Button buttonBuy = skin.transform.Find("Money/ButtonBuy").GetComponent<Button>();
            buttonBuy.onClick.AddListener(() =>
            {
                TestExtend.PlayAudio(skin.transform);
                BuySkins(item.Index);
            });

            Image itemImage = skin.transform.Find("Image_Skin").GetComponent<Image>();
            itemImage.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("Skin", item.Resources);
            // Skin 0 is the default: always unlocked, shown with the Used badge and no price, and
            // kept out of skinDic.
            if (item.Index == 0)
            {
                TestExtend.SetActive(skin.transform.Find("Image_Used"), true);
                TestExtend.SetActive(skin.transform.Find("Image_Lock"), false);
                TestExtend.SetActive(skin.transform.Find("Button_Use"), true);
                TestExtend.SetActive(skin.transform.Find("Money"), false);
                isLock.isLock = 1;
                normalSkin = skin;
            }
            else
            {
                Text ItemPrice = skin.transform.Find("Money/Text_Money").GetComponent<Text>();
                ItemPrice.text = Num + "";
                skinDic.Add(item.Index, skin);
            }
        }
    }

    /// <summary>
    /// SetSkinInfo runs here, after Awake has created every clone and set its isLock flag, so the
    /// lock, used, use and price children match the saved data.
    /// </summary>
    protected override void Start()
    {
        #region 测试代码区
        // OpenNum is a platform call and is skipped in debug builds, like the other platform calls
        // on this page.
        if (!GameLogic.isDebug)
        {
            PlatformUtil.Instance().OpenNum();
        }
        #endregion
        base.Start();
        SetSkinInfo(0, normalSkin.transform);
        foreach (int key in skinDic.Keys)
        {
            SetSkinInfo(key, skinDic[key].transform);
        }
    }

    public override void Update()
    {
        base.Update();
        UpdateTime();
    }

    /// <summary>
    /// Plays the gold sound and starts a timer on this page's object. Its first callback takes a
    /// coin from the Prefabs/Gold pool under obj, resets its scale and local position, moves it
    /// under GoldParent and tweens it to GoldParent's origin in 0.2 s before destroying it; its
    /// last callback saves PlayerGoldNum. Callers add the gold after calling Gold, and the saved
    /// value is read when that last callback runs.
    /// </summary>
    public void Gold(GameObject obj, int GoldNum)
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_GetGold);
        TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        timeReckon.StartTimerForPreMoment(5, 0.05f, () =>
        {
            GameObject gold = GameObjectPool.Get("Prefabs/Gold", obj);
            gold.transform.localScale = Vector3.one;
            gold.transform.localPosition = Vector3.zero;
            // SetParent keeps the world position by default, so the coin starts where obj placed
            // it and the local move carries it to GoldParent.
            gold.transform.SetParent(GoldParent.transform);
            gold.transform.DOLocalMove(Vector3.zero, 0.2f).onComplete = () =>
            {
                GameObject.Destroy(gold.gameObject);
            };
        }, () =>
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
        });
    }

    /// <summary>
    /// Refreshes the three free offers the same way, which needs freeGold1, freeGold2 and freeGold3
    /// all set by Awake. When GameLogic.Open is 1, an elapsed cooldown clears the text and shows
    /// Buy, and a running one shows minutes:seconds and hides Buy; with any other Open value only
    /// the Time text is hidden and Buy is left as it is.
    /// </summary>
    void UpdateTime()
    {
        TimeSpan span = GameDataManager.Instance.nextFreeDate1 - DateTime.Now;
        Text Time = freeGold1.transform.Find("Text_Time").GetComponent<Text>();
        Button Buy = freeGold1.transform.Find("Button_Buy").GetComponent<Button>();
        if (span.TotalSeconds <= 0 && GameLogic.Open == 1)
        {
            Time.text = string.Empty;
            TestExtend.SetActive(Buy.transform, true);
        }
        else if (GameLogic.Open == 1)
        {
            // Example: 125.7 s left truncates to 125, giving 125 / 60 = 2 and 125 % 60 = 5, shown
            // as "2:05"; minutes are not padded, so 20 minutes shows "20:00".
            Time.text = string.Format("{0}:{1}", (int)span.TotalSeconds / 60, ((int)span.TotalSeconds % 60).ToString("00"));
            TestExtend.SetActive(Buy.transform, false);
        }
        else
        {
            TestExtend.SetActive(Time.transform, false);
        }
        TimeSpan span2 = GameDataManager.Instance.nextFreeDate2 - DateTime.Now;
        Text Time2 = freeGold2.transform.Find("Text_Time").GetComponent<Text>();
        Button Buy2 = freeGold2.transform.Find("Button_Buy").GetComponent<Button>();

        if (span2.TotalSeconds <= 0 && GameLogic.Open == 1)
        {
            Time2.text = string.Empty;
            TestExtend.SetActive(Buy2.transform, true);
        }
        else if (GameLogic.Open == 1)
        {
            Time2.text = string.Format("{0}:{1}", (int)span2.TotalSeconds / 60, ((int)span2.TotalSeconds % 60).ToString("00"));
            TestExtend.SetActive(Buy2.transform, false);
        }
        else
        {
            TestExtend.SetActive(Time2.transform, false);
        }
        TimeSpan span3 = GameDataManager.Instance.nextFreeDate3 - DateTime.Now;
        Text Time3 = freeGold3.transform.Find("Text_Time").GetComponent<Text>();
        Button Buy3 = freeGold3.transform.Find("Button_Buy").GetComponent<Button>();

        if (span3.TotalSeconds <= 0 && GameLogic.Open == 1)
        {
            Time3.text = string.Empty;
            TestExtend.SetActive(Buy3.transform, true);
        }
        else if (GameLogic.Open == 1)
        {
            Time3.text = string.Format("{0}:{1}", (int)span3.TotalSeconds / 60, ((int)span3.TotalSeconds % 60).ToString("00"));
            TestExtend.SetActive(Buy3.transform, false);
        }
        else
        {
            TestExtend.SetActive(Time3.transform, false);
        }
    }

    /// <summary>
    /// Sets a clone's initial display from its SkinIsLock flag. A value of 0 shows the lock and
    /// hides Used, leaving Use and Money as the template has them. Any other value hides the lock
    /// and price and shows Use; the currently selected skin then shows Used with Use hidden, while
    /// other skins hide Used.
    /// </summary>
    void SetSkinInfo(int _skinIndex, Transform _target, Boolean _islock = false, BaseTask _task = null)
    {
        Transform lockImage = _target.Find("Image_Lock");
        Transform usedImg = _target.Find("Image_Used");
        Transform btnUse = _target.Find("Button_Use");
        Transform money = _target.Find("Money");
        SkinIsLock isLock = _target.GetComponent<SkinIsLock>();
        if (isLock.isLock == 0)
        {
            TestExtend.SetActive(lockImage, true);
            TestExtend.SetActive(usedImg, false);
        }
        else
        {
            TestExtend.SetActive(lockImage, false);
            TestExtend.SetActive(usedImg, true);
            TestExtend.SetActive(btnUse, true);
            TestExtend.SetActive(money, false);
            GameObject go = usedImg.gameObject;
            if (GameDataManager.SkinIndex == _skinIndex)
            {
                TestExtend.SetActive(usedImg, true);
                go.SetActive(true);
                TestExtend.SetActive(btnUse, false);
            }
            else
            {
                go.SetActive(false);
                TestExtend.SetActive(usedImg, false);
            }
        }


    }
    /// <summary>
    /// Re-applies only the Used badge and Use button for the default skin and each skinDic entry
    /// after the selection changes; lock and price children are left alone.
    /// </summary>
    void ResetSkins()
    {
        ResetSkin(0);
        foreach (int index in skinDic.Keys)
        {
            ResetSkin(index);
        }
    }
    /// <summary>
    /// Index 0 maps to normalSkin and any other index to skinDic, which throws KeyNotFoundException
    /// for an index with no clone. The selected skin shows Used and hides Use; other skins hide
    /// Used and show Use only when unlocked, so a locked skin's Use button is left untouched.
    /// </summary>
    void ResetSkin(int _index)
    {
        Transform target = null;
        if (_index == 0)
        {
            target = normalSkin.transform;
        }
        else
        {
            target = skinDic[_index].transform;
        }
        GameObject usedImg = target.Find("Image_Used").gameObject;
        GameObject btnUse = target.Find("Button_Use").gameObject;
        SkinIsLock isLock = target.GetComponent<SkinIsLock>();
        if (GameDataManager.SkinIndex == _index)
        {
            TestExtend.SetActive(target.Find("Image_Used"), true);
            usedImg.SetActive(true);
            btnUse.SetActive(false);
        }
        else
        {
            usedImg.SetActive(false);
            if (isLock.isLock == 1)
            {
                btnUse.SetActive(true);
            }
            TestExtend.SetActive(target.Find("Image_Used"), false);
        }
    }
    /// <summary>
    /// Unlocks a skin when PlayerGoldNum covers its MoneyNum price, e.g. 300 gold buying a 200 skin
    /// leaves 100; otherwise it only plays the Animation on the lock image. Buying does not select
    /// the skin: it swaps Money for the Use button, and the player still presses Use.
    /// </summary>
    void BuySkins(int _index)
    {
        int Num = GameStaticDataManager.GetSkinDataBaseIndex(_index).MoneyNum;
        Transform target = null;
        if (_index == 0)
        {
            target = normalSkin.transform;
        }
        else
        {
            target = skinDic[_index].transform;
        }
        if (GameDataManager.PlayerGoldNum >= Num)
        {
            SkinIsLock isLock = target.GetComponent<SkinIsLock>();
            isLock.isLock = 1;
            Image inUse = target.Find("Image_Lock").GetComponent<Image>();
            // SkinIndexs is rebuilt from the isLock flag of every skinDic clone and saved,
            // producing the list Awake reads back by index - 1; the default skin is not part of
            // it.
            GameDataManager.SkinIndexs.Clear();
            foreach (int index in skinDic.Keys)
            {
                SkinIsLock islock = skinDic[index].transform.GetComponent<SkinIsLock>();
                GameDataManager.SkinIndexs.Add(islock.isLock);
                Singleton<GamePlayerPrefsManager>.Instance.SaveSkinData(GameDataManager.SkinIndexs);

            }
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("Subscribe", 1);
            Debug.Log(target);
            GameObject Money = target.Find("Money").gameObject;
            GameObject Use = target.Find("Button_Use").gameObject;

            // The lock icon scales to 1.5 over Twenty48Data.IntervalTime, fades to transparent
            // over 1 s, and then LockOn hides it; the Use/Money swap below happens at once,
            // without waiting for the tween.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(inUse.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), Twenty48Data.IntervalTime)).
                Append(inUse.DOColor(new Color(0, 0, 0, 0), 1f)).
                AppendCallback(() =>
                {
                    LockOn(inUse, Money, Use);
                });
            Use.SetActive(true);
            Money.SetActive(false);

            // Gold is deducted and saved only on the success path, after the unlock state has been
            // saved.
            GameDataManager.PlayerGoldNum -= Num;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
        }
        else
        {
            Animation animation = target.Find("Image_Lock").GetComponent<Animation>();
            animation.Play();
        }
    }
    /// <summary>
    /// Hides the lock icon once the unlock tween finishes; Money and Use were already switched by
    /// BuySkins.
    /// </summary>
    void LockOn(Image Lock, GameObject Money, GameObject Use)
    {
        TestExtend.SetActive(Lock.transform, false);
    }
}
