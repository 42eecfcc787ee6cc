/*
 * Bridges game code to the Android activity. A lazily created single instance fetches the current
 * UnityPlayer activity once, and several methods forward their arguments to a named Java method on
 * it. Instance() must run before any of those methods, because it is the only place the activity
 * reference is set.
 */
using UnityEngine;
using System.IO;

public class PlatformUtil {
    /// <summary>
    /// Activity handle shared by every instance call; it is set only on Android, during the first
    /// Instance() call.
    /// </summary>
    static AndroidJavaObject _jobj;
    static PlatformUtil _instance;

    /// <summary>
    /// Private, so Instance() is the only way to obtain an object.
    /// </summary>
    PlatformUtil() { }

    public static PlatformUtil Instance() {
        if (_instance == null) {
            _instance = new PlatformUtil();

            // The Java bridge exists only on Android; elsewhere the handle stays null.
            if (Application.platform == RuntimePlatform.Android) {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _jobj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        return _instance;
    }

    public void OnShowRanking() {
    }

    public void OnUploadScore(int _score) {
    }

    public void OnPurchase(string _id, double _price) {
        // The Java method must accept a string then a double, matching this argument order.
        _jobj.Call("onPurchase", _id, _price);
    }

    public void OnTDEvent(string _id) {
        _jobj.Call("setTdEvent", _id);
    }

    public void OnTDLevel(int _level) {
        _jobj.Call("setTdLevel", _level);
    }

    public void OnRestoreIAP(string _id) {
    }

    public void OnBuyGoogs(string _id, double _price, int _product) {
    }

    public void OnShowToast() {
        _jobj.Call("showToast", "this is unity");
    }

    public void OnShowElect(int x, int y, int w, int h) {
    }

    public void OnCloseElect() {
    }

    public void OnShowISRewarded(string _type) {
        _jobj.Call("showISRewardedVideo", _type);
    }

    public void OnShowAdBanner(string _adid) {
    }

    public void OnCloseAdBanner() {
    }

    public void OnShowAdRewarded(string _type, string _adid) {
        _jobj.Call("showRewardedVideo", _type, _adid);
    }

    public void OnShowAdInterstitial(string _adid) {
        _jobj.Call("showInterstitial", _adid);
    }

    public void OpenNum() {
        _jobj.Call("OpenNum");
    }

    public void OnNativeShare(string _content, Texture2D _texture2D) {
        // The Java side receives a file path, not bytes, so the texture is first written as a PNG
        // in app storage; each share overwrites the same file.
        byte[] bytes = _texture2D.EncodeToPNG();

        string path = Application.persistentDataPath + "/ZombieRush.png";
        File.WriteAllBytes(path, bytes);

        _jobj.Call("nativeShare", _content, path);
    }

    public void OnStarAppraise() {
    }

    public void OnGoAppStore() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.torvedor.SquareBlocks");
    }
}
