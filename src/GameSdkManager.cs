/*
 * Handles result strings from the ad and purchase SDK. Each message is split on spaces; the first
 * word picks the family (Rewarded, Interstitial, OpenNum, BuyGoods) and later words pick the
 * action. Actions change gold, revive state, UI pages or the game state, and save what must
 * persist.
 */
using UnityEngine;

public class GameSdkManager : Singleton<GameSdkManager>
{
    public void Init()
    {
    }


    /// <summary>
    /// 激励视频回调
    /// </summary>
    /// <param name="_value"></param>
    public void SDKCallBack(string _value)
    {
        // For example "Rewarded 1 Gold2" yields key Rewarded, flag 1 and reward type Gold2.
        string[] param = _value.Split(' ');
        if (param.Length <= 0)
            return;
        string key = param[0];


        //激励广告回调
        if (key == "Rewarded")
        {
            //表示请求失败，未成功获取到广告 
            //param[1] = 0
            //获取到广告
            if (param.Length == 1)
                return;

            // int.Parse throws if the flag word is not a number.
            int flag = int.Parse(param[1]);

            //0 没有获取广告
            //1 获取到了广告
            if (flag == 0)
                return;


            //如果成功的话那么返回格式是  param[0] = Rewarded param[1] = 1  param[2] = 值
            string rewardType = param[2];

            //1.根据奖励的类型  做出相应的反应
            if (rewardType == "Gold1")
            {
                // Each Gold reward adds 5 gold, saves it, plays the gold UI for its slot and
                // starts that slot's cooldown of 600, 900 or 1200 seconds, so Gold1 is free again
                // after 10 minutes.
                GameDataManager.PlayerGoldNum += 5;
                //保存金币
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);

                UIManager.Instance.GetPage<UIGameSkin>().Gold(TheSpeceBallData.Gode(1), 5);
                GameDataManager.Instance.nextFreeDate1 = System.DateTime.Now.AddSeconds(600);
            }
            if (rewardType == "Gold2")
            {
                GameDataManager.PlayerGoldNum += 5;
                //保存金币
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);

                UIManager.Instance.GetPage<UIGameSkin>().Gold(TheSpeceBallData.Gode(2), 5);
                GameDataManager.Instance.nextFreeDate2 = System.DateTime.Now.AddSeconds(900);
            }
            if (rewardType == "Gold3")
            {
                GameDataManager.PlayerGoldNum += 5;
                //保存金币
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
                UIManager.Instance.GetPage<UIGameSkin>().Gold(TheSpeceBallData.Gode(3), 5);
                GameDataManager.Instance.nextFreeDate3 = System.DateTime.Now.AddSeconds(1200);
            }
            //障碍物
            if (rewardType == "RepealNumAdd")
            {
                // Sets the count to 1 rather than adding, so repeated rewards do not stack.
                CardManager.RepealNum = 1;
            }
            //点击复活广告
            if (rewardType == "ReviveReward")
            {
                // Revives with the stored ReciveNum, marks the run as continuing and calls
                // PauseBtn(true) on the run page.
                BlockManager.Instance.Recive(TheSpeceBallData.ReciveNum);
                TheSpeceBallData.isContinue = true;
                UIManager.Instance.GetPage<UIGameRun>().PauseBtn(true);
            }
        }

        //插屏回调
        if (key == "Interstitial")
        {
            if (param.Length == 1)
                return;


            // The second word names where the ad was shown, and the game continues to the matching
            // screen: pause panel, result (Over), start page, closed settings, or resumed balls
            // after a level up.
            string InterstitialKey = param[1];
            //暂停
            if (InterstitialKey == "Pause")
            {
                UIManager.Instance.ShowPage<Panel_GamePause>();
                UIManager.Instance.GetPage<UIGameRun>().PauseBall();

            }
            //跳过主页
            if (InterstitialKey == "Skip")
            {
                GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
            }
            //暂停界面
            if (InterstitialKey == "PauseHome")
            {
                GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
            }
            if (InterstitialKey == "SettingHome")
            {
                UIManager.Instance.GetPage<UIGameSetting>().CloseThis();
            }
            if(InterstitialKey=="LevelUp")
            {
                UIManager.Instance.GetPage<UIGameRun>().ContinueBall();
            }
        }

        //统计广告次数
        if (key == "OpenNum")
        {

            // Stores the ad open count taken from the second word.
            int Number = int.Parse(param[1]);
            GameLogic.Open = Number;
        }
        //购买游戏道具
        if (key == "BuyGoods")
        {
            string name = param[1];
            Debug.Log(name);
            // Purchases match by product id and each branch returns once handled; removing ads
            // saves NotAds as 1 and hides the banner, and the two gold packs add 200 or 500.
            if (name == "bvm_removeads")
            {
                Debug.Log("Notads" + name);
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("NotAds", 1);
                UIManager.Instance.ClosePage<UIGameNotAds>();
                PlatformUtil.Instance().OnCloseAdBanner();
                return;
            }
            if (name == "ShopItem02")
            {
                Debug.Log("ShopItem02" + name);
                GameDataManager.PlayerGoldNum += 200;
                //保存金币
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
                UIManager.Instance.GetPage<UIGameSkin>().Gold(TheSpeceBallData.Gode2, 200);
                return;
            }
            if (name == "ShopItem03")
            {
                Debug.Log("ShopItem03" + name);
                GameDataManager.PlayerGoldNum += 500;
                //保存金币
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
                UIManager.Instance.GetPage<UIGameSkin>().Gold(TheSpeceBallData.Gode3, 500);
                return;
            }
        }
      
    }
}
