/*
 * Shows a page that asks the player about removing ads. Closing it hides the page, and if
 * Twenty48Data.isOver is set it then opens the result panel. In debug mode the confirm button
 * returns at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameNotAds : BaseUIPage
{
    private Button closeBtn;
    private Button restoreBtn;
    private Button buyBtn;

    public UIGameNotAds() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_RequestNoAds";
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate () {
            UIManager.Instance.ClosePage<UIGameNotAds>();
            // The result panel opens only after this page has closed, and only when the game-over
            // flag is set.
            if (Twenty48Data.isOver)
            {
                UIManager.Instance.ShowPage<Panel_Result>();
                Twenty48Data.isOver = true;
            }
        });

        buyBtn = transform.Find("Static_Image_Bg/Button_Ok").GetComponent<Button>();
        buyBtn.onClick.AddListener(delegate () {
            if (GameLogic.isDebug)
            {
                return;
            }
        });
    }


}
