/*
 * Confirmation dialog for restarting the run. Ok clears GamePlayer and resets BlockManager over
 * its current block count. It then raises isReset, closes the page, unpauses, and restores and
 * saves the revive count. Close goes back to the pause page.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_RequestReset : BaseUIPage
{
    Button ok;
    Button close;


    public Panel_RequestReset() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_RequestReset";
    }

    protected override void Awake()
    {
        ok = transform.Find("Static_Image_Bg/Button_Ok").GetComponent<Button>();
        ok.onClick.AddListener(() =>
        {

            TestExtend.PlayAudio(ok);
            GamePlayer.Instance.Clear();
            BlockManager.Instance.Reset(BlockManager.Instance.ListBlockManager.Count);
            BallManager.Instance.BallCount = 0;
            TheSpeceBallData.isReset = true;
            UIManager.Instance.ClosePage(this);
            TheSpeceBallData.isPause = false;
            // reviveCount returns to Revive_Count and is also persisted under PlayerReiveCount.
            GameDataManager.reviveCount = TheSpeceBallData.Revive_Count;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerReiveCount, GameDataManager.reviveCount);
        });


        close = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        close.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(close);
            CardHelper.btnMove(close);
            // isPause is left untouched here, so the game stays paused behind the reopened
            // Panel_GamePause.
            UIManager.Instance.ClosePage<Panel_RequestReset>();
            UIManager.Instance.ShowPage<Panel_GamePause>();
        });

    }

}
