/// <summary>
/// 数据基类，用于定义所有数据类的共用方法
/// </summary>
public class BaseData : BaseObject
{
	public BaseData()
	{
        // Derived data types such as BaseTask inherit this tag.
        ObjType = ObjectEnum.Data;
	}
}
