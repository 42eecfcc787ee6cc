/*
 * Test helper whose Text method triggers a level-up on the UIGameRun page.
 */
using UnityEngine;

public class TextLevel :  MonoBehaviour
{
    public void Text()
    {
        UIManager.Instance.GetPage<UIGameRun>().LeveUp();
    }

    void SetLevelInfo()
    {
       
    }

}
