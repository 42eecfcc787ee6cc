/*
 * Plays game audio through two AudioSources added to a persistent object: BgAS loops one clip,
 * while EffAS plays overlapping one-shots. Init creates both sources, reads mute and vibration
 * settings from saved prefs, then loads every clip listed in GameStaticDataManager.audioDataDic,
 * keyed by its Index. Callers pass those indexes, such as Game_Hit, to PlayMusic for one-shots or
 * to PlaySound for the looping source.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using UnityEngine;


public class SoundManager : Singleton<SoundManager>
{
    private static string MusicOpen = "MusicOpen";
    private const string MusicVolume = "MusicVolume";
    private const string AudioOpen = "AudioOpen";
    private const string AudioVolume = "AudioVolume";
    /// <summary>
    /// Sound indexes looked up in clipDic; they must match the Index values of the audio table.
    /// </summary>
    public static int Game_ButtonClick = 1001;
    public static int Game_Boom = 1002;
    public static int Game_BoxDied = 1003;
    public static int Game_Hit = 1004;
    public static int Game_Shot = 1005;
    public static int Game_Failure = 1006;
    public static int Game_GetGold = 1007;
    public static int Game_GetBalls = 1008;
    public static int Game_Bgm = 1009;
    public static int Game_LevelUp = 1010;
    public static int Game_ShotBlackHole = 1011;
    public static int Game_ShotCrystal = 1012;

    public static int Game_UFO = 1013;

    public static int Game_GetGreenBalls = 1014;

    public static int Game_Result = 1015;

    public static int Game_CharacterAppear = 1016;
    public static int Game_EnemyAppear = 1017;

    [HideInInspector] public AudioSource BgAS;
    [HideInInspector] public AudioSource EffAS;

    private Dictionary<int, AudioClip> clipDic = new Dictionary<int, AudioClip>();

    //当前播放的背景音乐
    private int bgMusicIndex = 0;
    private int bgFightMusicIndex = 0;

    private bool isOpenShock;

    public void Init()
    {
        DontDestroyOnLoad(gameObject);
        BgAS = gameObject.AddComponent<AudioSource>();
        BgAS.loop = true;
        BgAS.spatialBlend = 0f;

        EffAS = gameObject.AddComponent<AudioSource>();
        EffAS.spatialBlend = 0f;

        InitSet();
        LoadClip();
    }

    /// <summary>
    /// 初始化音效的状态
    /// </summary>
    private void InitSet()
    {
        // 是否静音事件
        bool soundOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("SoundOpen") == 1;
        bool musicOpen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen") == 1;

        // BgAS mute follows the SoundOpen pref and EffAS mute follows MusicOpen; each source plays
        // only when its pref equals 1.
        BgAS.mute = !soundOpen;
        EffAS.mute = !musicOpen;
        //  震动事件
        isOpenShock = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen") == 1;
    }

    public void LoadClip()
    {
        string path = string.Empty;
        string resource = string.Empty;
        AudioClip ac;

        // Needs GameStaticDataManager.LoadData first. A clip that Resources.Load cannot find is
        // stored as null, and a duplicate Index makes Dictionary.Add throw.
        foreach (int key in GameStaticDataManager.audioDataDic.Keys)
        {
            path = GameStaticDataManager.audioDataDic[key].Path;
            resource = GameStaticDataManager.audioDataDic[key].Resource;
            ac = Resources.Load<AudioClip>(string.Format("{0}/{1}", path, resource));
            clipDic.Add(GameStaticDataManager.audioDataDic[key].Index, ac);
        }
    }

    public AudioClip GetAudioClipBaseIndex(int _index)
    {
        if (clipDic.Count <= 0 || !clipDic.ContainsKey(_index)) return null;

        return clipDic[_index];
    }

    public void PlaySound(int _index)
    {
        PlaySound(GetAudioClipBaseIndex(_index));
    }

    public void PlaySound(AudioClip _clip)
    {
        if (BgAS == null) return;
        if (_clip == null) return;

        // The clip is assigned even while muted, so a later SetSoundOpen(true) starts it.
        BgAS.clip = _clip;
        if (BgAS.mute) return;
        BgAS.Play();

    }


    public void PlayMusic(int _index)
    {
        PlayMusic(GetAudioClipBaseIndex(_index));
    }

    public void PlayMusic(AudioClip _clip)
    {
        if (EffAS == null) return;
        if (_clip == null) return;

        // Muted one-shots are dropped, not queued.
        if (EffAS.mute) return;

        EffAS.PlayOneShot(_clip);
    }


    public void SetSoundVolume(float _vol)
    {
        if (BgAS == null) return;

        BgAS.volume = _vol;
    }

    public void SetMusicVolume(float _vol)
    {
        if (EffAS == null) return;
        EffAS.volume = _vol;
    }



    public void SetSoundOpen(bool _open)
    {
        if (BgAS == null) return;

        BgAS.mute = !_open;

        if (BgAS.mute) return;
        BgAS.Play();

    }

    public void SetMusicOpen(bool _open)
    {
        if (EffAS == null) return;

        // Closing stops playback before muting.
        if (!_open)
        {
            EffAS.Stop();
        }
        EffAS.mute = !_open;
    }

    public void PlayShcok()
    {
        // Vibrates only when the ShockOpen setting loaded in InitSet, or the value given to
        // SetShcokOpen, is on.
        if (!isOpenShock) return;
        Handheld.Vibrate();
    }

    public void SetShcokOpen(bool _open)
    {
        isOpenShock = _open;
    }

}
