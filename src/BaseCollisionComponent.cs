using UnityEngine;

/// <summary>
/// 碰撞基类
/// </summary>
public class BaseCollisionComponent : MonoBehaviour
{
    /// <summary>
    /// 碰撞体类型（普通、角色）
    /// </summary>
    [HideInInspector]
    public BoxType boxType;

    /// <summary>
    /// 角色类型
    /// </summary>
    [HideInInspector]
    public RoleType roleType;
}
