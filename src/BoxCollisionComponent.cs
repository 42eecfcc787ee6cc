/*
 * Forwards Unity physics collision callbacks from this GameObject to the controller given through
 * SetCtrl. Enter, stay and exit are passed on only when the other GameObject also carries a
 * BoxCollisionComponent and a controller has been set; otherwise they are dropped.
 */
using UnityEngine;

public class BoxCollisionComponent : BaseCollisionComponent
{
    /// <summary>
    /// 控制对象
    /// </summary>
    [HideInInspector]
    public ICollisionCtrl goCtrl;

    /// <summary>
    /// 设置控制对象
    /// </summary>
    /// <param name="_ctrl"></param>
    public void SetCtrl(ICollisionCtrl _ctrl)
    {
        goCtrl = _ctrl;
    }

    /// <summary>
    /// 是否检测到组件有效可用
    /// </summary>
    /// <param name="_go"></param>
    /// <returns></returns>
    private bool DetectionValid(GameObject _go)
    {
        // Only the other object's component is checked, not its goCtrl. A null goCtrl on this side
        // rejects every event.
        BoxCollisionComponent scriptCol3D = _go.GetComponent<BoxCollisionComponent>();
        if (scriptCol3D != null && goCtrl != null)
            return true;
        return false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("ｐｐｐｐｐｐｐｐｐｐｐｐｐｐｐｐｐｐ");
        // The log runs before the filter, so it also fires for contacts that are then rejected.
        if (!DetectionValid(collision.gameObject))
            return;
        goCtrl.OnCollisionEnter(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        Debug.Log("ｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏｏ");
        if (!DetectionValid(collision.gameObject))
            return;
        goCtrl.OnCollisionStay(collision);
    }

    private void OnCollisionExit(Collision collision)
    {
        Debug.Log("ｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌｌ");
        if (!DetectionValid(collision.gameObject))
            return;
        goCtrl.OnCollisionExit(collision);
    }
}
