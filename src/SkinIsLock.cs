using UnityEngine;

/// <summary>
/// Lock state for a skin; 0 by default.
/// </summary>
public class SkinIsLock : MonoBehaviour
{
    /// <summary>
    /// 是否解锁
    /// </summary>
    public int isLock = 0;
}
