/*
 * Turns left-button polling into touch callbacks: handlers join through RegistTouchFunc and the
 * owner calls InvokeUpdate each frame, which reports a press as TouchStarted, a held button whose
 * pointer moved as TouchMove and a release as TouchFinished, always with index 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Polls the pointer and reports each touch's start, moves and end with its screen position.
/// </summary>
[Serializable]
public class TouchBase
{
    public enum TouchBaseType
    {
        TouchStarted,
        TouchMove,
        TouchFinished
    }

    public delegate void TouchFunc(int index, TouchBaseType touchType, Vector3 touchPos);

    private TouchFunc touchFunc;
    private Vector3 lastPos;

    public void RegistTouchFunc(TouchFunc _func)
    {
        touchFunc += _func;
    }

    public void InvokeUpdate()
    {
        // With no handler registered nothing is read or reported.
        if (touchFunc == null)
        {
            return;
        }
        Vector3 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            // lastPos makes a held button report a move only when the pointer has shifted since
            // the last report.
            lastPos = pos;
            touchFunc(0, TouchBaseType.TouchStarted, pos);
        }
        else if (Input.GetMouseButton(0) && pos != lastPos)
        {
            lastPos = pos;
            touchFunc(0, TouchBaseType.TouchMove, pos);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touchFunc(0, TouchBaseType.TouchFinished, pos);
        }
    }
}
