using UnityEngine;

/// <summary>
/// 控制类基类
/// </summary>
public class BaseCtrl : BaseObject
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public BaseCtrl()
    {
        ObjType = ObjectEnum.GoCtrl;
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public BaseCtrl(GameObject _go)
    {
        // This constructor runs Awake and Start at once, before any derived constructor body, so
        // overrides must not rely on fields set there.
        gameobject = _go;
        transform = _go.transform;
        ObjType = ObjectEnum.GoCtrl;

        Awake();
        Start();
    }

    /// <summary>
    /// go
    /// </summary>
    public GameObject gameobject { get; private set; }

    /// <summary>
    /// 变换组件
    /// </summary>
    public Transform transform { get; private set; }

    /// <summary>
    /// 控制器激活时执行
    /// </summary>
    protected virtual void Awake() { }

    /// <summary>
    /// 控制器第一次更新时执行
    /// </summary>
    protected virtual void Start() { }

    /// <summary>
    /// 控制器更新时执行
    /// </summary>
    public virtual void Update() { }

    /// <summary>
    /// 物理引擎更新时执行
    /// </summary>
    public virtual void FixedUpdate() { }

    /// <summary>
    /// 控制器结束
    /// </summary>
    public virtual void LateUpdate() { }

    public virtual void OnPause() { }

    public virtual void OnContinue() { }

    /// <summary>
    /// 被销毁时执行（子类之间调用顺序不一致，最好只用于子类内操作）
    /// </summary>
    protected virtual void OnDestroy() { }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Destroy()
    {
        // OnDestroy runs before the references are cleared, so overrides can still reach
        // gameobject and transform; the GameObject itself is not destroyed here.
        OnDestroy();

        gameobject = null;
        transform = null;
    }
}
