/*
 * Exercises library components outside any scene: a RoleCtrl subclass that records the collision
 * and trigger calls it gets, UI animators, a few small behaviours, both object pools, the sprite
 * and table loaders and the timer manager. Most tests start from Harness.Empty and advance time
 * with Engine.Frames or Engine.Wait. Each assertion is therefore tied to a counted number of
 * frames or seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The library parts: collision forwarding, UI animators, small components, pools, sprites, tables and timers.</summary>
public class PartsTests
{
    /// <summary>
    /// Records each forwarded event as a short string. A stay is added only once per object, so a
    /// contact lasting several frames gives a single stay entry and the expected list stays fixed.
    /// </summary>
    class Recorder : RoleCtrl
    {
        public readonly List<string> Seen = new List<string>();
        public Recorder(GameObject go) : base(go) { }
        protected override void CollisionEnter(Collision c) { Seen.Add("enter " + c.gameObject.name); }
        protected override void CollisionStay(Collision c) { if (!Seen.Contains("stay " + c.gameObject.name)) Seen.Add("stay " + c.gameObject.name); }
        protected override void CollisionExit(Collision c) { Seen.Add("exit " + c.gameObject.name); }
        protected override void TriggerEnter(Collider c) { Seen.Add("trigger " + c.gameObject.name); }
        protected override void TriggerExit(Collider c) { Seen.Add("left " + c.gameObject.name); }
    }

    static GameObject Box(string name, Vector3 at, bool trigger = false)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        // isTrigger chooses whether the box only overlaps others or collides with them.
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    [Fact]
    public void CollisionsAndTriggersReachTheControllerOnlyFromBoxComponents()
    {
        Harness.Empty();
        GameObject role = Box("Role", Vector3.zero);
        role.AddComponent<Animator>();
        Recorder ctrl = new Recorder(role);
        // The role gets both the collision and the trigger forwarding components, each tagged
        // BoxType.Role.
        ctrl.AddCollisionComponent<BoxCollisionComponent>(ctrl, BoxType.Role);
        ctrl.AddTriggerComponent<BoxTriggerComponent>(ctrl, BoxType.Role);
        // Wall carries a BoxCollisionComponent and Plain carries none. Both touch the role, yet
        // the expected list names only Wall, so contact is forwarded only when the other object
        // has a box component too.
        GameObject wall = Box("Wall", new Vector3(0.5f, 0, 0));
        wall.AddComponent<BoxCollisionComponent>();
        Box("Plain", new Vector3(-0.5f, 0, 0));
        Engine.Frames(3);
        // Moving the wall 5 units away ends the contact and yields the exit entry.
        wall.transform.position = new Vector3(5, 0, 0);
        Engine.Frames(2);
        Assert.Equal(new[] { "enter Wall", "stay Wall", "exit Wall" }, ctrl.Seen);

        ctrl.Seen.Clear();
        GameObject zone = Box("Zone", new Vector3(0, 0.5f, 0), true);
        zone.AddComponent<BoxTriggerComponent>();
        Engine.Frames(2);
        // Turning the zone off while it overlaps is expected to produce no leave entry, so the
        // list holds the single trigger.
        zone.SetActive(false);
        Engine.Frames(2);
        Assert.Equal(new[] { "trigger Zone" }, ctrl.Seen);

        // Pause and continue must switch the role's Animator off and back on.
        ctrl.OnPause();
        Assert.False(role.GetComponent<Animator>().enabled);
        ctrl.OnContinue();
        Assert.True(role.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void UIAnimatorTweensEachEntryAfterItsDelayAndRunsTheActionAfterTheTotalTime()
    {
        Harness.Empty();
        GameObject go = new GameObject("Panel");
        go.AddComponent<Image>();
        UIAnimator animator = go.AddComponent<UIAnimator>();
        // One animation with a total time of 1 s. The move starts after 0.5 s; the scale and
        // colour tweens start at once; each of the three lasts 0.2 s.
        animator.DataList.Add(new UIAnimatorData
        {
            AnimatorName = "In", AnimationTime = 1,
            InfoList =
            {
                new UIAnimatorInfo { aniType = UIAnimatorInfo.AniType.Move, delayTime = 0.5f, AniTime = 0.2f, StartPosition = new Vector3(0, -100, 0), EndPosition = new Vector3(0, 100, 0) },
                new UIAnimatorInfo { aniType = UIAnimatorInfo.AniType.Scale, AniTime = 0.2f, StartScale = Vector3.zero, EndScale = new Vector3(2, 2, 2) },
                new UIAnimatorInfo { aniType = UIAnimatorInfo.AniType.Color, AniTime = 0.2f, StartColor = Color.white, EndColor = new Color(1, 0, 0, 1) },
            }
        });
        bool done = false;
        animator.RunAnimation("In", () => done = true);
        // At 0.3 s the scale and colour tweens have ended, with green at 0 from the red end
        // colour. The move has not started, and the position is still zero because the start
        // position is not applied before the delay.
        Engine.Wait(0.3f);
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
        Assert.Equal(0, go.GetComponent<Image>().color.g, 3);
        Assert.Equal(Vector3.zero, go.transform.localPosition);
        // By 0.8 s the move (0.5 + 0.2) is done, but the action waits for the full AnimationTime
        // of 1 s; by 1.1 s it has run.
        Engine.Wait(0.5f);
        Assert.Equal(new Vector3(0, 100, 0), go.transform.localPosition);
        Assert.False(done);
        Engine.Wait(0.3f);
        Assert.True(done);

        bool missing = false;
        // An unknown animation name must call the action at once, inside RunAnimation.
        animator.RunAnimation("Out", () => missing = true);
        Assert.True(missing);
    }

    [Fact]
    public void PageAnimatorsPlayWhenTheirPagesShow()
    {
        Harness.BootToStartPage();
        Harness.Run("click Button_Start", "wait 0.6");
        // After Start the background cloud is expected to be fully transparent within 0.6 s.
        Assert.Equal(0, Harness.Find("Panel_Background(Clone)/Cloud").GetComponent<Image>().color.a, 3);

        UIManager.Instance.ShowPage<Panel_LevelUp>();
        Transform level = Harness.Find("Cn_Panel_LevelUp(Clone)").transform;
        // The level-up page scales in: below 1 two frames after it shows, and exactly 1 after 0.3
        // s more.
        Harness.Run("frames 2");
        Assert.True(level.localScale.x < 1);
        Harness.Run("wait 0.3");
        Assert.Equal(1, level.localScale.x, 3);

        UIManager.Instance.ShowPage<Panel_Teach>();
        CanvasGroup group = Harness.Find("Panel_Teach(Clone)").GetComponent<CanvasGroup>();
        // The teach page fades its CanvasGroup in: below full alpha after one frame, and at 1
        // after 0.2 s more.
        Harness.Run("frames 1");
        Assert.True(group.alpha < 1);
        Harness.Run("wait 0.2");
        Assert.Equal(1, group.alpha, 3);
    }

    [Fact]
    public void SmallComponentsDoWhatTheirCodeSays()
    {
        Harness.Empty();
        GameObject floor = new GameObject("Floor");
        floor.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        GameObject body = new GameObject("Body");
        body.transform.position = new Vector3(0, 4, 0);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<CircleCollider2D>().radius = 0.2f;
        ClickManager click = body.AddComponent<ClickManager>();
        click.floatHeight = 2;
        click.liftForce = 50;
        click.damping = 5;
        // The body falls onto a floor 10 wide, driven by the ClickManager's parameters. After 6 s
        // it must rest between 2.1 and 2.5, a little above floatHeight 2.
        Engine.Wait(6);
        Assert.InRange(body.transform.position.y, 2.1f, 2.5f);

        test spinner = new GameObject("Spinner").AddComponent<test>();
        // The test component is expected to turn one degree about z per frame: 10 frames, 10
        // degrees.
        Engine.Frames(10);
        Assert.Equal(10, spinner.transform.eulerAngles.z, 2);

        GameObject parent = new GameObject("Parent");
        parent.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        Widget widget = new GameObject("Widget").AddComponent<Widget>();
        widget.transform.SetParent(parent.transform, false);
        widget.gameObject.AddComponent<Rigidbody2D>();
        // With the parent scaled by 0.01, UpdatePosition sets the local position to (100, 50). The
        // Rigidbody2D must then sit at (1, 0.5), the local position times the parent's scale.
        widget.UpdatePosition(new Vector3(100, 50, 0));
        Assert.Equal(new Vector3(100, 50, 0), widget.transform.localPosition);
        Assert.Equal(new Vector2(1, 0.5f), widget.GetComponent<Rigidbody2D>().position);

        GameObject holder = new GameObject("GameObject");
        BottomController bottom = new GameObject("Bottom").AddComponent<BottomController>();
        // After its first frame, BottomController must have taken the scene object named
        // GameObject as its BottomParent.
        Engine.Frames(1);
        Assert.Same(holder, bottom.BottomParent);
    }

    [Fact]
    public void TextBlockClearsEveryBlockAndTextLevelGivesOneExpPoint()
    {
        Harness.Play();
        TextBlock clear = new GameObject("TextBlock").AddComponent<TextBlock>();
        List<BlockNumAndType> blocks = Harness.Blocks();
        // Text must take every block off the rows within one frame and destroy their objects,
        // which Unity's == then reports as null.
        clear.Text();
        Harness.Run("frames 1");
        Assert.Empty(Harness.Blocks());
        Assert.All(blocks, b => Assert.True(b == null));

        int exp = GameDataManager.Exp;
        // TextLevel.Text raises both the in-memory experience and the saved value by one, with no
        // frame in between.
        new GameObject("TextLevel").AddComponent<TextLevel>().Text();
        Assert.Equal(exp + 1, GameDataManager.Exp);
        Assert.Equal(exp + 1, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.Exp));
    }

    [Fact]
    public void BaseObjectPoolMakesHandsOutTakesBackAndClears()
    {
        Harness.Empty();
        GameObject prefab = Resources.Load<GameObject>("Prefabs/BallClone");
        // The test relies only on repeated CreateObject calls handing out distinct, active
        // objects; the arguments 2, 1 and 5 are used as given.
        BaseObjectPool pool = new BaseObjectPool(prefab, 2, 1, 5);
        GameObject a = pool.CreateObject(), b = pool.CreateObject(), c = pool.CreateObject();
        Assert.True(a.activeSelf && b.activeSelf && c.activeSelf);
        Assert.NotSame(a, c);
        GameObject parent = new GameObject("Parent");
        a.transform.SetParent(parent.transform);
        // A returned object is deactivated and unparented, and the next CreateObject hands that
        // same object back.
        pool.DestroyObject(a);
        Assert.False(a.activeSelf);
        Assert.Null(a.transform.parent);
        Assert.Same(a, pool.CreateObject());
        pool.DestroyObject(b);
        // ClearPool must destroy only what the pool holds: b, returned, is gone one frame later,
        // while c, still handed out, survives.
        pool.ClearPool();
        Engine.Frames(1);
        Assert.True(b == null);
        Assert.False(c == null);
    }

    [Fact]
    public void SpritesAndTablesLoadFromResources()
    {
        Harness.Empty();
        // LoadData runs first so the table singletons below have data. Sprites are found by type
        // and name, and an unknown name gives null.
        GameStaticDataManager.LoadData();
        DynamicUISpriteManager sprites = DynamicUISpriteManager.Instance;
        sprites.LoadSprite();
        Assert.Equal("Skin2", sprites.BaseNameAndTypeGetSprite(DynamicUISpriteManager.Skin, "Skin2").name);
        Assert.Equal("Gem4", sprites.BaseNameAndTypeGetSprite(DynamicUISpriteManager.SkinGold, "Gem4").name);
        Assert.Null(sprites.BaseNameAndTypeGetSprite(DynamicUISpriteManager.Skin, "Nothing"));
        sprites.ClearSpriteDic();
        // The Skin group is still expected to report 6 sprites after ClearSpriteDic.
        Assert.Equal(6, sprites.BaseTypeGetSpriteDic(DynamicUISpriteManager.Skin).Count);

        Dictionary<int, TaskData> tasks = TaskDataLoad.LoadAll();
        Assert.Equal(new List<int> { 30 }, tasks[2].Parameters);
        // Where a row carries its own key, the lookup is checked against it: Text 2 for level 2,
        // Round 300 for 300, Index 4 for 4. Level 9 has no commentary row.
        Assert.Equal(2, CharacterCommentaryDates.Instance.GetPlayerDefByLevel(2).Text);
        Assert.Null(CharacterCommentaryDates.Instance.GetPlayerDefByLevel(9));
        Assert.Equal(300, PlayerDefs.Instance.GetPlayerDefByLevel(300).Round);
        Assert.Equal(0, PlayerDefs.Instance.GetPlayerDefByLevel(30).PrismOrBlackHole);
        Assert.Equal(1, PlayerDefs.Instance.GetPlayerDefByLevel(30).IsBornBoss);
        Assert.Equal(4, PlayerTeachs.Instance.GetPlayerDefByLevel(4).Index);
    }

    [Fact]
    public void TimersCountFramesMomentsAndTheEndOfTheFrameUnderUniqueNames()
    {
        Harness.Empty();
        GameObject target = new GameObject("Enemy");
        TimeReckonManager timers = Singletion<TimeReckonManager>.Instance;
        TimeReckon first = timers.CreateTimeReckon(target), second = timers.CreateTimeReckon(target);
        // An unnamed timer is named after its target; a second timer for the same target gets a 0
        // appended.
        Assert.Equal("Timer For Enemy", first.ReckonName);
        Assert.Equal("Timer For Enemy0", second.ReckonName);

        int frames = 0, ticks = 0, done = 0, endOfFrame = 0;
        first.StartTimerForFrame(3, () => frames = Time.frameCount);
        second.StartTimerForPreMoment(3, 0.5f, () => ticks++, () => done++);
        int start = Time.frameCount;
        timers.CreateTimeReckon("End", target).StartForEndOfFrame(() => endOfFrame++);
        Engine.Frames(1);
        // The end-of-frame timer fires within the first frame, and the frame timer on the third
        // frame after it was started.
        Assert.Equal(1, endOfFrame);
        Engine.Frames(3);
        Assert.Equal(start + 3, frames);
        Engine.Wait(1.1f);
        // The moment timer ticks every 0.5 s. By about 1.1 s it has ticked twice; by 1.6 s three
        // times, and the done callback follows the third tick.
        Assert.Equal(2, ticks);
        Engine.Wait(0.5f);
        Assert.Equal(3, ticks);
        Assert.Equal(1, done);
        Assert.Null(timers.GetTimeReckonBaseName("Enemy"));

        TimeReckon old = timers.CreateTimeReckon("Named", target);
        int calls = 0;
        old.StartTimerForSecond(0.2f, () => calls++);
        // Creating a timer under a name in use replaces the registered timer; the replaced timer's
        // 0.2 s callback never fires.
        TimeReckon again = timers.CreateTimeReckon("Named", target);
        Assert.Same(again, timers.GetTimeReckonBaseName("Named"));
        Engine.Wait(0.5f);
        Assert.Equal(0, calls);
    }
}
