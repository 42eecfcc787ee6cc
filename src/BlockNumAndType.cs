/*
 * Holds the state of one block or pickup in a line and reacts to balls that touch it. The setter
 * methods scale a starting hit count by BlockManager.LineNum and mark the block type in InfoBlock,
 * while InfoLine separates hittable blocks from supply and gold pickups. Each ball collision
 * lowers TextNow and starts ScoreAnimation, which eases TextReduce toward the new value; Update
 * then turns TextReduce / TextSum into the health bar fill. When TextNow reaches zero, the block
 * runs its type's result (blast, split or supply drop), leaves its LineManager's ListBlock and is
 * destroyed. Trigger contacts handle pickups, prisms and the "Death" line that ends or pauses the
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 放在Block_Nunmber_Text上面，控制Text UI生成的方块数字。
/// </summary>
public class BlockNumAndType : MonoBehaviour {
    /// <summary>
    /// Shows TextNow as a number. TxtContent falls back to a Text component on this object when
    /// this is unassigned.
    /// </summary>
    public Text txtContent;

    public Image BlockBlood;
    public Image BlockAnim;

    /// <summary>
    /// Cached in Awake, so ChangeSelf only works after Awake has run.
    /// </summary>
    Image imageSelf;

    /// <summary>
    /// These flags are set by the type setters below. The hit handlers in this class choose
    /// behaviour from InfoBlock.TypeBlock instead.
    /// </summary>
    public bool isSetAdvance;
    public bool isSetDouble;
    public bool isPrism;
    public bool isBlackHole;
    public bool isBoom;
    /// <summary>
    /// Remaining hits. Each ball hit takes 1 and each nearby bomb takes BlockManager.LineNum; at 0
    /// or below the block is destroyed.
    /// </summary>
    public int TextNow;

    /// <summary>
    /// Trails TextNow during ScoreAnimation, so the bar slides down instead of jumping.
    /// </summary>
    public float TextReduce;//新添加，减面板
    /// <summary>
    /// When this is 0 the bar is shown empty rather than dividing by zero.
    /// </summary>
    public float TextSum;//最大值
    /// <summary>
    /// TypeBlock decides what happens when the block dies.
    /// </summary>
    public BlockInfo InfoBlock = new BlockInfo();
    /// <summary>
    /// TypeLine decides whether a ball contact is a hit (Block) or a pickup (Suppy, Gold).
    /// </summary>
    public LineInfo InfoLine = new LineInfo();
    private void Awake()
    {
        imageSelf = transform.GetComponent<Image>();
    }
    /// <summary>
    /// 刷新血条信息
    /// </summary>
    public void Update()
    {
        if (BlockBlood != null)
        {
            // Example: TextReduce 7 and TextSum 10 give a fill of 0.7. A black hole made with
            // fewer than 3 balls has a TextSum of 0.
            if (TextSum == 0)
            {
                BlockBlood.fillAmount = 0;
            }
            else
            {
                BlockBlood.fillAmount = TextReduce / TextSum;
            }
        }
    }

    #region SetText
    public static BlockNumAndType DoubleBlock;
    /// <summary>
    /// Reset to 0 in OnCollisionEnter2D when a black hole is destroyed.
    /// </summary>
    public int BlackHoleBallNum;//记录黑洞方块击打的小球个数
    /// <summary>
    /// 设置塔楼方块
    /// </summary>
    /// <param name="Num"></param>
    public void SetAdvancedText(int Num)
    {
        // The hit count grows with the line number. With LineNum 3 and Num 2 the tower needs 6
        // hits.
        TextNow = BlockManager.LineNum * Num;
        TextSum = TextReduce = TextNow;
        txtContent.text = TextNow.ToString();
        isSetAdvance = true;
        InfoBlock.TypeBlock = BlockType.Advance;

    }
    /// <summary>
    /// 塔楼特殊效果。
    /// </summary>
    /// <param name="tran"></param>
    public void AdvanceResult(Transform tran)
    {
        // Range(int, int) excludes 100, so this yields 0..99, and the test below passes for 76 of
        // the 100 values.
        int RandomNum = UnityEngine.Random.Range(0, 100);
        if (RandomNum <= 75)
        {
            // The supply pickup is pooled under the same LineManager, placed at the tower's world
            // position and added to ListBlock so the line keeps tracking it. Its Suppy type makes
            // OnTriggerEnter2D treat it as a ball pickup.
            LineManager manager = tran.GetComponentInParent<LineManager>();
            GameObject suppy = GameObjectPool.Get("Prefabs/Suppy", manager.gameObject);
            suppy.transform.position = tran.transform.position;
            BlockNumAndType block = suppy.transform.GetComponent<BlockNumAndType>();
            block.InfoLine.TypeLine = LineType.Suppy;
            manager.ListBlock.Add(block);
        }
    }
    /// <summary>
    /// 设置基础方块
    /// </summary>
    /// <param name="Num"></param>
    public void SetBaseText(int Num)
    {
        // Same scaling as the other setters. TextSum keeps the starting value that the health bar
        // divides by, and the bar starts full.
        TextNow = BlockManager.LineNum * Num;
        TextSum = TextReduce = TextNow;
        txtContent.text = TextNow.ToString();
    }
    /// <summary>
    /// 基础方块消除
    /// </summary>
    public void BaseDide()
    {
        // Pooled under the shared effect parent, so the effect outlives this block's Destroy.
        GameObject baseDide = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_BoxDied", BlockManager.Instance.EffectParent.gameObject);
        baseDide.transform.position = transform.position;
    }
    /// <summary>
    /// 设置通用方块
    /// </summary>
    /// <param name="Num"></param>
    public void SetDoubleText(int Num)
    {
        TextNow = BlockManager.LineNum * Num;
        TextSum = TextReduce = TextNow;
        txtContent.text = TextNow.ToString();
        isSetAdvance = true;
        InfoBlock.TypeBlock = BlockType.Double;
    }
    /// <summary>
    /// 通用结果生成
    /// </summary>
    /// <param name="block"></param>
    public void DoubleResult(BlockNumAndType block)
    {
        // The loop runs exactly twice, for i = NumBoss and NumBoss + 1. Each child sits
        // XBlockOffset further right of ThePosObj. With NumBoss 2, offset 1.5 and ThePosObj at x
        // 0, the children land at x 3 and x 4.5.
        LineManager manager = block.transform.GetComponentInParent<LineManager>();
        for (int i = manager.NumBoss; i <= manager.NumBoss + 1; i++)
        {
            // The prefab name comes from the line's boss colour through SpecialBlockBgName.
            GameObject CreateDouble = GameObjectPool.Get(BlockHelper.GetPrefabName(SpecialBlockBgName(block)), manager.gameObject);
            CreateDouble.transform.localPosition = new Vector3(manager.ThePosObj.localPosition.x + TheSpeceBallData.XBlockOffset * i, manager.ThePosObj.localPosition.y, 0);
            BlockNumAndType block1 = CreateDouble.transform.GetComponent<BlockNumAndType>();

            // The children are ordinary line blocks, so they take hits and are listed in ListBlock
            // like any other block.
            block1.InfoLine.TypeLine = LineType.Block;
            manager.ListBlock.Add(block1);
            // Each child gets a quarter of the split block's starting hit count, truncated: a sum
            // of 10 gives two blocks of 2. A sum below 4 gives children with 0 hits.
            block1.TextNow = (int)(block.TextSum / 4);
            block1.TextSum = block1.TextReduce = block1.TextNow;
            block1.txtContent.text = block1.TextNow.ToString();
        }

    }
    /// <summary>
    /// 通用特效
    /// </summary>
    public void DoubleDide()
    {
        GameObject DoubleDide = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_BigBoxDied", BlockManager.Instance.EffectParent.gameObject);
        DoubleDide.transform.position = transform.position;
    }

    /// <summary>
    /// Maps the line's StrColorBoss letter to a background name. Any other letter returns null,
    /// which is passed on to BlockHelper.GetPrefabName.
    /// </summary>
    public string SpecialBlockBgName(BlockNumAndType block)
    {
        LineManager manager = block.transform.GetComponentInParent<LineManager>();
        switch (manager.StrColorBoss)
        {
            case "G":
                return "BlockGreen";
            case "B":
                return "BlockBlue";
            case "P":
                return "BlockPink";
            case "Y":
                return "BlockYellow";
            case "R":
                return "BlockRed";
        }
        return null;
    }
    /// <summary>
    /// 特殊方块棱镜
    /// </summary>
    public void SetTypePrism()
    {
        LineManager manager = GetComponentInParent<LineManager>();
        // The prism takes this block's slot in ListBlock. Insert pushes this block to index + 1,
        // and the Remove below then drops it, so the order of the other entries is kept.
        int index = manager.ListBlock.IndexOf(this);
        GameObject prism = GameObjectPool.Get(BlockHelper.GetPrefabName("prism"), manager.gameObject);
        BlockNumAndType block = prism.GetComponent<BlockNumAndType>();
        // A prism has no hit count, so its bar and number are hidden.
        block.BlockBlood.transform.SetActive(false);
        block.txtContent.transform.SetActive(false);
        manager.ListBlock.Insert(index, block);
        block.transform.position = transform.position;
        manager.ListBlock.Remove(this);
        block.InfoBlock.TypeBlock = BlockType.prism;
        // As a trigger, the prism lets balls pass through and fires OnTriggerEnter2D instead of
        // bouncing them.
        block.GetComponent<BoxCollider2D>().isTrigger = true;

        // Destroy takes effect at the end of the frame, so the lines after it still run on this
        // object.
        Destroy(gameObject);
        isPrism = true;
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_EnemyAppear);
    }
    public void PrismEffect()
    {
        GameObject Prism = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_ShotCrystal", BlockManager.Instance.EffectParent.gameObject);
        Prism.transform.position = transform.position;
    }
    public void PrismResult(Transform tran)
    {
        // The new ball is parented under GameManager.BallParent and copies the local position of
        // the transform that hit the prism.
        GameObject prismball = GameObjectPool.Get("Prefabs/PrismBall", GameManager.BallParent);

        Ball prism = prismball.transform.GetComponent<Ball>();
        prism.isAddFore = false;
        // Marking the ball as Prism keeps it from spawning more prism balls, because
        // OnTriggerEnter2D only reacts to Normal balls.
        prism.InfoBall.TypeBall = BallType.Prism;
        prism.transform.localPosition = tran.transform.localPosition;

        prism.IsPrismFlying = true;

    }
    /// <summary>
    /// 黑洞方块
    /// </summary>
    public void SetTypeBlackHole()
    {
        ChangeSelf("BlackHoleBg");
        ChangeIcon("BlockHole");
        InfoBlock.TypeBlock = BlockType.BlackHole;
        // The "Black" tag lets BoomResult still damage black holes.
        tag = "Black";
        // Integer division: with 10 balls the black hole needs 3 hits, and the bar starts full.
        TextNow = GameManager.BallCount / 3;
        TextSum = TextReduce = TextNow;
        // The count text is moved to the vertical center.
        this.txtContent.transform.localPosition = new Vector3(this.txtContent.transform.localPosition.x, 0, 0);
        this.txtContent.text = TextNow.ToString();
        isBlackHole = true;
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_EnemyAppear);


    }
    /// <summary>
    /// 黑洞方块特效
    /// </summary>
    public void BlockHoleEffect()
    {
        GameObject blackHoleHit = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_BlackHoleHit", BlockManager.Instance.EffectParent.gameObject);
        blackHoleHit.transform.position = transform.position;
    }
    /// <summary>
    /// 炸弹方块
    /// </summary>
    /// <param name="Num"></param>
    public void SetTypeBoom(int Num)
    {
        // LineNum 4 and Num 3 give a bomb that needs 12 hits.
        TextNow = BlockManager.LineNum * Num;
        ChangeSelf("BlockBoomBg");
        ChangeIcon("BlockBoom");
        InfoBlock.TypeBlock = BlockType.Boom;

        TextNow = BlockManager.LineNum * Num;
        TextSum = TextReduce = TextNow;
        // The count text is centered, as it is for the black hole.
        this.txtContent.transform.localPosition = new Vector3(this.txtContent.transform.localPosition.x, 0, 0);
        txtContent.text = TextNow.ToString();
        isBoom = true;
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_EnemyAppear);


    }
    /// <summary>
    /// 炸弹方块效果
    /// </summary>
    public void BoomDide()
    {
        GameObject BoomDide = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_Boom", BlockManager.Instance.EffectParent.gameObject);
        BoomDide.transform.position = transform.position;
    }
    public void BoomResult()
    {
        // Every other collider within one world unit of this block's center is checked, whatever
        // its parent line; the bomb itself is removed by its caller.
        Collider2D[] _colliders = Physics2D.OverlapCircleAll(transform.position, 1);
        foreach (Collider2D _collider in _colliders)
        {
            // Only blocks tagged "Block" or "Black" are damaged, and the bomb skips its own
            // collider.
            if ((_collider.tag == "Block" || _collider.tag == "Black") && _collider.gameObject != gameObject)
            {
                BlockNumAndType block = _collider.GetComponent<BlockNumAndType>();
                // Each neighbour loses LineNum hits; with LineNum 3, a block at 5 drops to 2.
                // TextReduce is not changed here.
                block.TextNow -= BlockManager.LineNum;
                if (block.TextNow <= 0)
                {
                    LineManager manager = block.GetComponentInParent<LineManager>();
                    manager.ListBlock.Remove(block);
                    // A split block killed by the blast still spawns its two children.
                    // DoubleResult reads that block's line and TextSum, but DoubleDide places its
                    // effect at the bomb's position.
                    if (block.InfoBlock.TypeBlock == BlockType.Double)
                    {
                        DoubleResult(block);
                        DoubleDide();
                    }
                    Destroy(block.gameObject);
                    // Every block the blast destroys counts toward LeveUp, just like a direct
                    // kill.
                    UIManager.Instance.GetPage<UIGameRun>().LeveUp();
                }
                else
                {
                    block.txtContent.text = block.TextNow.ToString();
                }
            }
        }
    }
    public void SetTypeNormal()
    {

    }


    #endregion

    /// <summary>
    /// 地板碰触
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Ball")
        {
            LineManager manager = GetComponentInParent<LineManager>();
            if (InfoLine.TypeLine == LineType.Suppy) //如果是补充小球
            {
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_GetBalls);
                // The ball is spawned from this object before it is removed from the list and
                // destroyed.
                GamePlayer.Instance.BornBall(this.gameObject);
                manager.ListBlock.Remove(this);//删除掉列表信息
                Destroy(gameObject);

            }
            if (InfoLine.TypeLine == LineType.Gold)//如果是金币
            {
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_GetGold);
                // The gold total is saved right away under "PlayerGoldNum".
                GameDataManager.PlayerGoldNum++;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
                manager.ListBlock.Remove(this);//删除掉列表信息
                Destroy(gameObject);
            }
            if (InfoLine.TypeLine == LineType.Block && InfoBlock.TypeBlock == BlockType.prism)
            {
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_ShotCrystal);
                Ball ball = collision.transform.GetComponent<Ball>();
                // Only Normal balls split at a prism, so prism balls passing through do not
                // multiply.
                if (ball.InfoBall.TypeBall == BallType.Normal)
                {
                    PrismResult(collision.transform);
                    PrismEffect();
                    // Tells the owning line that its prism has fired.
                    manager.isPrismTrigger = true;
                }
            }
        }
        // A hittable block reaching the "Death" trigger ends or pauses the run. Prisms and pickups
        // are only removed.
        if (collision.transform.tag == "Death")
        {
            if (InfoLine.TypeLine == LineType.Block)
            {
                if (InfoBlock.TypeBlock == BlockType.prism)
                {
                    LineManager manager = GetComponentInParent<LineManager>();
                    Destroy(gameObject);
                    BlockNumAndType block = GetComponent<BlockNumAndType>();
                    manager.ListBlock.Remove(block);

                }
                else
                {
                    // Disabling the collider stops further collision and trigger events from this
                    // block.
                    if (GetComponent<BoxCollider2D>() != null)
                    {
                        GetComponent<BoxCollider2D>().enabled = false;
                    }
                    // While revives remain, the resurrection panel is shown; otherwise the game
                    // moves straight to the Over state.
                    if (GameDataManager.reviveCount>0)
                    { 
                        UIManager.Instance.ShowPage<Panel_Resurrection>();
                        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Failure);
                        Singleton<SoundManager>.Instance.PlayShcok();
                    }
                    else
                    {
                        GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
                    }
                }

            }
            else if (InfoLine.TypeLine == LineType.Gold || InfoLine.TypeLine == LineType.Suppy)
            {
                LineManager manager = GetComponentInParent<LineManager>();
                Destroy(gameObject);
                BlockNumAndType block = GetComponent<BlockNumAndType>();
                manager.ListBlock.Remove(block);
            }
        }
        // Whichever collider is found first is disabled, box before circle.
        if (collision.transform.tag == "collider")
        {
            if (GetComponent<BoxCollider2D>() != null)
            {
                GetComponent<BoxCollider2D>().enabled = false;
            }
            else if (GetComponent<CircleCollider2D>() != null)
            {
                GetComponent<CircleCollider2D>().enabled = false;
            }
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Looked up before any checks, so a block must sit under a LineManager when a ball hits
        // it.
        LineManager manager = GetComponentInParent<LineManager>();
        if (collision.transform.tag == "Ball")
        {
            if (InfoLine.TypeLine == LineType.Block)
            {
                if (InfoBlock.TypeBlock == BlockType.BlackHole)
                {
                    Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_ShotBlackHole);

                }
                else
                {
                    Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Hit);
                }
            }

            Ball ball = collision.transform.GetComponent<Ball>();
            if (InfoLine.TypeLine == LineType.Block)
            {
                // Every ball hit costs exactly one hit, whatever the block type.
                PlayAnim();
                TextNow -= 1;
                // Animates the bar from the value before this hit down to the new TextNow.
                StartCoroutine(ScoreAnimation(0.3f));
                if (InfoBlock.TypeBlock == BlockType.BlackHole)
                {
                    BlockHoleEffect();
                    GameManager.Instance.isBlackHole = true;
                    // A black hole only takes the ball while BallCount is at least 4, so it never
                    // brings the count below 3. The ball is removed from the velocity list and the
                    // player, and the new count is saved.
                    if (GameManager.BallCount >= 4)
                    {
                        GameManager.BallCount--;//多少个方块就应该损失多少个小球
                        GamePlayer.Instance.ListVelocity.Remove(ball);
                        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerBallNum", GameManager.BallCount);
                        GamePlayer.Instance.RemoveBall(ball);
                    }
                }
                if (InfoLine.TypeLine == LineType.Block)
                {
                    txtContent.text = TextNow.ToString();
                    // The type result runs while the block is still in ListBlock and under its
                    // LineManager, because DoubleResult and AdvanceResult find the line through
                    // the parent.
                    if (TextNow <= 0)
                    {
                        if (InfoBlock.TypeBlock == BlockType.Boom)
                        {
                            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Boom);
                            BoomResult();
                            BoomDide();
                        }
                        else if (InfoBlock.TypeBlock == BlockType.Double)
                        {
                            DoubleResult(this);
                            DoubleDide();
                        }
                        else if (InfoBlock.TypeBlock == BlockType.Advance)
                        {
                            AdvanceResult(transform);
                        }
                        manager.ListBlock.Remove(this);
                        // Split and bomb blocks play their own death effects; every other type
                        // gets the basic one.
                        if (InfoBlock.TypeBlock != BlockType.Double && InfoBlock.TypeBlock != BlockType.Boom)
                        {
                            BaseDide();
                        }
                        Destroy(gameObject);
                        UIManager.Instance.GetPage<UIGameRun>().LeveUp();
                        if (InfoBlock.TypeBlock == BlockType.BlackHole)
                        {
                            BlackHoleBallNum = 0;
                        }

                    }

                }
            }
        }
    }
    /// <summary>
    /// 播放选中块碰撞事件
    /// </summary>
    public void PlayAnim()
    {
        // Needs a child named "anim" with an Animation component; the lookup returns null without
        // one.
        Transform show = transform.Find("anim");
        show.transform.SetActive(true);
        show.GetComponent<Animation>().Play();
    }
    /// <summary>
    /// 改变方块头像
    /// </summary>
    public void ChangeIcon(string SpecialName)
    {
        string str = "Prefabs/Block/SpecialBlock/" + SpecialName;
        // The cast gives null if the path does not hold a Sprite, which would clear both images.
        Sprite prefab = Resources.Load(str, typeof(Sprite)) as Sprite;
        // The same sprite is used for the bar and the hit animation image.
        BlockBlood.sprite = prefab;
        BlockAnim.sprite = prefab;
    }
    /// <summary>
    /// 改变方块本身
    /// </summary>
    public void ChangeSelf(string SpecialName)
    {
        string str = "Prefabs/Block/SpecialBlock/" + SpecialName;
        Sprite prefab = Resources.Load(str, typeof(Sprite)) as Sprite;
        imageSelf.sprite = prefab;
    }
    public Text TxtContent
    {
        get
        {
            // Fills the field lazily on first access.
            if (txtContent == null)
            {
                txtContent = GetComponent<Text>();
            }
            return txtContent;
        }
    }
    /// <summary>
    /// 增加和减少方块数值文字
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public IEnumerator ScoreAnimation(float time)
    {
        float timer = 0;
        // Starts from the value before the hit, since the caller has already decremented TextNow.
        // With time 0.3 and a drop from 5 to 4, TextReduce is 4.5 at 0.15 seconds.
        float Num = TextNow + 1;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // TextNow is read every frame, so a later hit changes where a running animation ends.
            TextReduce = Mathf.Lerp(Num, TextNow, timer / time);
            yield return null;
        }
    }




}
