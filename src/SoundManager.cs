/*
 * Plays looping background music and one-shot effects loaded from ResDir. The music source
 * registers with SetManager so mute changes reach it.
 */
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐和音效
/// </summary>
public class SoundManager : SingleMono<SoundManager>
{
    //音效资源目录
    public string ResDir = "Sounds";

    private AudioSource bgm;

    protected override void Awake()
    {
        base.Awake();
        bgm = gameObject.AddComponent<AudioSource>();
        // With the default ResDir, this loads "Sounds/bgm".
        bgm.clip = ResManager.Instance.LoadPrefab(ResDir + "/bgm") as AudioClip;
        bgm.loop = true;
        bgm.mute = SetManager.Instance.Mute;
        bgm.Play();
        // Registering lets later Mute changes reach the music.
        SetManager.Instance.audioList.Add(bgm);
    }

    public void StopBGM()
    {
        bgm.Stop();
    }

    /// <summary>
    /// 在指定位置播放音效，静音时不播放
    /// </summary>
    public void PlayAudio(string name, Vector3 pos)
    {
        // One-shot effects are not registered, so the mute check happens here, when the effect is
        // played.
        if (!SetManager.Instance.Mute)
            AudioSource.PlayClipAtPoint(ResManager.Instance.LoadPrefab(ResDir + "/" + name) as AudioClip, pos);
    }
}
