/*
 * Lets a class take 3D trigger enter, stay and exit calls with the other Collider.
 */
using UnityEngine;

/// <summary>
/// 触发事件的接收者
/// </summary>
public interface ITriggerCtrl
{
    void OnTriggerEnter(Collider other);
    void OnTriggerStay(Collider other);
    void OnTriggerExit(Collider other);
}
