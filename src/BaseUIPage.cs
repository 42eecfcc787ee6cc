using UnityEngine;

/// <summary>
/// 界面基类。The page object is made from PrefabPathName() when UIManager first shows the page;
/// closing hides it, and the page and its object live on.
/// </summary>
public abstract class BaseUIPage
{
    public UIPageType type;
    public UIPageMode mode;
    public UIPageCollider collider;

    public GameObject gameobject { get; private set; }
    public Transform transform { get; private set; }
    public bool isShown { get; private set; }

    protected BaseUIPage(UIPageType _type, UIPageMode _mode, UIPageCollider _collider)
    {
        type = _type;
        mode = _mode;
        collider = _collider;
    }

    protected abstract string PrefabPathName();

    protected virtual void Awake() { }

    protected virtual void Start() { }

    public virtual void Update() { }

    /// <summary>
    /// 当页面关闭时的通知
    /// </summary>
    public virtual void Hide() { }

    protected virtual void OnDestroy() { }

    /// <summary>
    /// Makes the page object under _parent on the first showing and shows it again in front, with its
    /// Enable animation, on a later one; Start runs on every showing.
    /// </summary>
    internal void Show(Transform _parent)
    {
        if (!isShown)
        {
            isShown = true;
            if (gameobject == null)
            {
                gameobject = Object.Instantiate(Resources.Load<GameObject>(PrefabPathName()), _parent);
                transform = gameobject.transform;
                Awake();
            }
            if (type == UIPageType.BackGround)
            {
                transform.SetAsFirstSibling();
            }
            else
            {
                transform.SetAsLastSibling();
            }
            gameobject.SetActive(true);
            UIPageAnimator animator = gameobject.GetComponent<UIPageAnimator>();
            if (animator != null)
            {
                animator.RunAnimation(UIEDAnimatorData.AniType.Enable, null);
            }
        }
        Start();
    }

    /// <summary>
    /// Hides the page object and keeps it, after the page's Disable animation when it has one.
    /// </summary>
    internal void Close()
    {
        if (!isShown)
        {
            return;
        }
        isShown = false;
        Hide();
        GameObject go = gameobject;
        UIPageAnimator animator = go.GetComponent<UIPageAnimator>();
        if (animator != null)
        {
            animator.RunAnimation(UIEDAnimatorData.AniType.Disable, () => go.SetActive(isShown));
        }
        else
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// 运行物体上UIAnimator中的动画
    /// </summary>
    protected void RunAnimation(GameObject _go, string _animatorName)
    {
        _go.GetComponent<UIAnimator>().RunAnimation(_animatorName, null);
    }

    protected void Destroy(Object _obj)
    {
        Object.Destroy(_obj);
    }
}
