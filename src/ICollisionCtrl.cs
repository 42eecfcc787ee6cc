/*
 * Lets a class take 3D collision enter, stay and exit calls with Unity's Collision data.
 */
using UnityEngine;

/// <summary>
/// 碰撞事件的接收者
/// </summary>
public interface ICollisionCtrl
{
    void OnCollisionEnter(Collision collision);
    void OnCollisionStay(Collision collision);
    void OnCollisionExit(Collision collision);
}
