/*
 * Persists the mute choice and pushes it to every audio source that registered in audioList.
 * Sources added after a change take no setting from here; they read Mute themselves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设置管理：声音开关
/// </summary>
public class SetManager : Single<SetManager>
{
    //受声音设置控制的音源
    public List<AudioSource> audioList = new List<AudioSource>();

    /// <summary>
    /// 是否静音，改变时保存并作用到所有音源
    /// </summary>
    public bool Mute
    {
        // Read from preferences on each access.
        get { return PreviewLabs.PlayerPrefs.GetBool("Mute"); }
        set
        {
            PreviewLabs.PlayerPrefs.SetBool("Mute", value);
            PreviewLabs.PlayerPrefs.Flush();
            // Only registered sources change.
            foreach (var source in audioList)
                source.mute = value;
        }
    }
}
