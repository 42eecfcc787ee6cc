/*
 * Forwards enter, stay and exit trigger events to the ITriggerCtrl set by SetCtrl. This happens
 * only when the other collider's GameObject has a BoxTriggerComponent and a controller is set;
 * otherwise the event is silently dropped.
 */
using UnityEngine;

public class BoxTriggerComponent : BaseCollisionComponent
{
    /// <summary>
    /// 控制对象
    /// </summary>
    [HideInInspector]
    public ITriggerCtrl goCtrl;

    /// <summary>
    /// 设置控制对象
    /// </summary>
    /// <param name="_ctrl"></param>
    public void SetCtrl(ITriggerCtrl _ctrl)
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
        // GetComponent looks only on the collider's own GameObject, not its parents. A trigger
        // collider on a child without this component is ignored.
        BoxTriggerComponent scriptCol3D = _go.GetComponent<BoxTriggerComponent>();
        if (scriptCol3D != null && goCtrl != null)
            return true;
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!DetectionValid(other.gameObject))
            return;
        goCtrl.OnTriggerEnter(other);
    }

    private void OnTriggerStay(Collider other)
    {
        if (!DetectionValid(other.gameObject))
            return;
        goCtrl.OnTriggerStay(other);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!DetectionValid(other.gameObject))
            return;
        goCtrl.OnTriggerExit(other);
    }
}
