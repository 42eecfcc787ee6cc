/// <summary>
/// 碰撞体类型（普通、角色）
/// </summary>
public enum BoxType
{
    None,
    Normal,
    Role
}
