/// <summary>
/// 角色类型
/// </summary>
public enum RoleType
{
    None
}
