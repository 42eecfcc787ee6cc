/*
 * Screen capture singleton. Each Shoot overload starts a coroutine that waits for the end of the
 * frame, reads screen pixels into a new RGB24 texture and passes that texture to the callback. One
 * overload takes an explicit pixel rectangle. The other centres the region on a UI element's
 * screen position. Each capture replaces the texture held in t.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TakePhoto : Singleton<TakePhoto> {
    Texture2D t;

    public void Shoot(float _capx,float _capy,int _capWidth,int _capHeight, System.Action<Texture2D> _callback)
    {
        StartCoroutine(GetScreenTexture(_capx, _capy, _capWidth, _capHeight, _callback));
    }

    public void Shoot(RectTransform _target,Camera _targetCamera, System.Action<Texture2D> _callback)
    {
        StartCoroutine(GetScreenTexture(_target, _targetCamera, _callback));
    }

    IEnumerator GetScreenTexture(RectTransform _target, Camera _targetCamera, System.Action<Texture2D> _callback)
    {
        int capwidth = Screen.width;
        int capheight = Screen.width;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(_targetCamera, _target.position);
        float capx = screenPos.x;
        float capy = screenPos.y;
        // Subtracting half the size makes the element's screen point the centre of the region;
        // e.g. with a screen width of 1080 and the element at (540, 960), the rect starts at (0,
        // 420).
        capx = capx - (capwidth / 2);
        capy = capy - (capheight / 2);
        yield return new WaitForEndOfFrame();
        t = new Texture2D(capwidth, capwidth, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(capx, capy, capwidth,  capheight), 0, 0, false);
        t.Compress(false);
        t.Apply();

        if (_callback != null)
            _callback(t);
    }

    IEnumerator GetScreenTexture(float _capx, float _capy, int _capWidth, int _capHeight, System.Action<Texture2D> _callback)
    {
        // ReadPixels copies what has been rendered, and only after WaitForEndOfFrame does that
        // hold the finished frame.
        yield return new WaitForEndOfFrame();
        t = new Texture2D(_capWidth, _capHeight, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(_capx, _capy, _capWidth, _capHeight), 0, 0, false);
        t.Compress(false);
        t.Apply();

        if (_callback != null)
            _callback(t);
    }
}
