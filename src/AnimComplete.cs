/*
 * Callbacks for an animated object: PlayComplete sets the Animator's "New Int" to 2, enables the
 * start page and enters the Run state, while the other methods hide this object or return it to
 * the pool.
 */
using UnityEngine;

public class AnimComplete : MonoBehaviour
{
    public bool isAnimatonFinish = false;
    // Use this for initialization
    public void PlayComplete()
    {
        GetComponent<Animator>().SetInteger("New Int", 2);
        UIManager.Instance.GetPage<UIGameStart>().EnableTrue();
        GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
    }
    public void SetActive()
    {
        BlockNumAndType test = GetComponentInParent<BlockNumAndType>();
        // Hides only when the parent's line type is Block; without a BlockNumAndType in the
        // parents, test is null and this throws.
        if (test.InfoLine.TypeLine == LineType.Block)
        {
            TestExtend.SetActive(transform, false);
        }
    }
    public void SetActiveThis()
    {
        TestExtend.SetActive(transform, false);
    }
    public void DestroyBlock()
    {
        // While reviving, the object stays alive and only tells BlockManager the animation ended;
        // otherwise it goes back to the pool.
        if (TheSpeceBallData.isRevice)
        {
            Debug.Log(TheSpeceBallData.isRevice);
            BlockManager.isAnimationFinish = true;
        }
        else
        {
            GameObjectPool.ReturnE(gameObject);
        }
    }
}
