/// <summary>
/// 对象基类，用于定义所有对象的公有字段
/// </summary>
public class BaseObject
{
    /// <summary>
    /// 对象类型
    /// </summary>
    public ObjectEnum ObjType;
}
