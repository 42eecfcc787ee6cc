/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T">单例类型</typeparam>
public class Singletion<T> where T : class,new()
{
    // 实例对象
    protected static T instance;

    /// <summary>
    /// 构造方法
    /// </summary>
    protected Singletion()
    {
        // Init runs before the derived constructor body, so it sees field initializers but not
        // that body's assignments.
        Init();
    }

    /// <summary>
    /// 实例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    /// <summary>
    /// 对象初始化
    /// </summary>
    protected virtual void Init()
    {
    }
}
