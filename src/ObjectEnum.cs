/// <summary>
/// 对象类型
/// </summary>
public enum ObjectEnum
{
    GoCtrl,
    Data
}
