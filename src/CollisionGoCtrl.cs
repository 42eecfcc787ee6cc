/*
 * Wraps one GameObject and keeps its Collider. It can attach trigger or collision box components
 * that report to an ITriggerCtrl or ICollisionCtrl. The public trigger and collision callbacks
 * each forward to a protected virtual hook that is empty here, so subclasses override the hooks
 * rather than the public entry points.
 */
using UnityEngine;

public class CollisionGoCtrl : BaseCtrl, ITriggerCtrl, ICollisionCtrl
{
    /// <summary>
    /// Overwritten by every AddTriggerComponent or AddCollisionComponent call, so it holds only the
    /// most recently added box; earlier boxes stay on the object.
    /// </summary>
    public BaseCollisionComponent CollisionBox;

    protected Collider collider;
    public CollisionGoCtrl(GameObject _go) : base(_go)
    {
        // Stays null if the object has no Collider.
        collider = gameobject.GetComponent<Collider>();
    }
    /// <summary>
    /// 添加trigger碰撞体
    /// </summary>
    public T AddTriggerComponent<T>(ITriggerCtrl _ctrl, BoxType _boxType, RoleType _roleType = RoleType.None) where T : BoxTriggerComponent
    {
        // Unity runs the new component's Awake inside AddComponent, before SetCtrl and the type
        // fields below are assigned; roleType is RoleType.None unless given.
        T component = gameobject.AddComponent<T>();
        component.SetCtrl(_ctrl);
        component.boxType = _boxType;
        component.roleType = _roleType;
        CollisionBox = component;
        return component;
    }

    /// <summary>
    /// 添加碰撞体组件
    /// </summary>

    public T AddCollisionComponent<T>(ICollisionCtrl _ctrl, BoxType _boxType, RoleType _roleType = RoleType.None) where T : BoxCollisionComponent
    {
        T component = gameobject.AddComponent<T>();
        component.SetCtrl(_ctrl);
        component.boxType = _boxType;
        component.roleType = _roleType;
        CollisionBox = component;
        return component;
    }

    /// <summary>
    /// 移除组件
    /// </summary>

    public void RemoveComponent<T>() where T : MonoBehaviour
    {
        // Only the first component of type T is found and destroyed; any others of that type stay,
        // and Destroy takes effect at the end of the frame.
        T component = gameobject.GetComponent<T>();
        if (component != null)
        {
            Object.Destroy(component);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        TriggerEnter(other);
    }

    public void OnTriggerExit(Collider other)
    {
        TriggerExit(other);
    }

    public void OnTriggerStay(Collider other)
    {
        TriggerStay(other);
    }
    protected virtual void TriggerEnter(Collider other)
    {

    }

    protected virtual void TriggerStay(Collider other)
    {

    }


    protected virtual void TriggerExit(Collider other)
    {

    }

    /* 碰撞事件*/
    public void OnCollisionEnter(Collision collision)
    {
        CollisionEnter(collision);
    }


    public void OnCollisionStay(Collision collision)
    {
        CollisionStay(collision);
    }

    public void OnCollisionExit(Collision collision)
    {
        CollisionExit(collision);
    }

    ///<summary>
    /// 碰撞处理的虚方法
    ///</summary>

    protected virtual void CollisionEnter(Collision collision)
    {

    }
    protected virtual void CollisionStay(Collision collision)
    {

    }
    protected virtual void CollisionExit(Collision collision)
    {

    }
}
