/*
 * Plays the car's engine sound. Awake loops the clip on source from a random start point. Update
 * then sets the pitch from LineCarControl.Revs each frame.
 */
using System;
using System.Collections;
using UnityEngine;
using PreviewLabs;

/// <summary>
/// 车辆发动机的行为控制
/// </summary>
public class LineCarAudio : MonoBehaviour {

    //车辆行驶时的音效
    public AudioClip m_AudioClip;

    private LineCarControl lineCarControl;
    //发动机音源
    public AudioSource source;
    private float pitch;
    //音高偏移
    public float p;
    public float pitchMultiplier = 1f;
    public float pitchMin = 1f;
    public float pitchMax = 2f;
    public float highPitchMultiplier = 0.25f;
    public float maxRolloffDistance = 500f;
    public float dopplerLevel = 1f;
    public bool useDoppler = true;

	void Awake ()
	{
	    // LineCarControl must be on the same object, because Update reads Revs from it.
	    lineCarControl = GetComponent<LineCarControl>();
        // 在awake时就开始执行发动机音效初始化
 	    SetUpEngineAudioSource(m_AudioClip);
	}

	void Update ()
	{
        //使用插值来获取音高的大小
        pitch = LineCarControl.ULerp(pitchMin, pitchMax, lineCarControl.Revs);
        //获取音高大小，最大不超过 pitchMax
        pitch = Mathf.Min(pitchMax, pitch);
        //设置发动机音源的音高
        source.pitch = pitch*pitchMultiplier*highPitchMultiplier + p;
	}

    private void SetUpEngineAudioSource(AudioClip clip)
        {
            // 将获取到的音频剪辑给到发动机音源作用音频源
            source.clip = clip;
            // 混合参数   
            source.volume = 1f;
            // 循环播放
            source.loop = true;
            // 在音频总时长区间内取一个随机数作为播放时间
            source.time = UnityEngine.Random.Range(0, clip.length);
            //开始播放音频
            source.Play();
            //该效果3D效果，有最大和最小距离
            source.minDistance = 5;
            // The 3D sound fades between 5 units and maxRolloffDistance.
            source.maxDistance = maxRolloffDistance;
            source.dopplerLevel = 0f;
            //是否静音
            source.mute = PreviewLabs.PlayerPrefs.GetBool("Mute");
        }

    /// <summary>
    /// 短暂降低车辆发动机音效的音量
    /// </summary>
    /// <returns></returns>
    public IEnumerator Chanage()
    {
        // Must be run through StartCoroutine: it drops the volume to 0.7 for 0.3 seconds, then
        // restores it to 1.
        source.volume = 0.7f;
        yield return new WaitForSeconds(0.3f);
        source.volume = 1;
    }
}
