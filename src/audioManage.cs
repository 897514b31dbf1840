/*
 * Persistent singleton that loads every AudioClip under Resources/Audio into a dictionary keyed by
 * clip name and plays the clips on two sources, one for background music and one for effects.
 * Start sets each source to full volume or silence from the GameMusic and GameEffect PlayerPrefs
 * values, which default to on when unset. Requests for unknown names do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背景音乐管理
/// </summary>
public class audioManage : MonoBehaviour
{
    public static audioManage instance;

    /// <summary>
    /// 声音字典
    /// </summary>
    private Dictionary<string, AudioClip> _soundDictionary;
    public AudioSource bgAudioSource;
    public AudioSource audioSourceEffect;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
        _soundDictionary = new Dictionary<string, AudioClip>();

        AudioClip[] audioClips = Resources.LoadAll<AudioClip>("Audio");
        foreach (AudioClip item in audioClips)
        {
            // Dictionary.Add throws on a duplicate key, so two clips with the same name stop the
            // loading at the second one.
            _soundDictionary.Add(item.name, item);
        }
    }

    void Start()
    {
        // Any stored value of 1 or more counts as on; 0 or a negative value mutes the source.
        if (PlayerPrefs.GetInt("GameMusic", 1) >= 1)
        {
            bgAudioSource.volume = 1f;
        }
        else
        {
            bgAudioSource.volume = 0.0f;
        }

        if (PlayerPrefs.GetInt("GameEffect", 1) >= 1)
        {
            audioSourceEffect.volume = 1f;
        }
        else
        {
            audioSourceEffect.volume = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 播放BGM
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayBGaudio(string audioName)
    {
        if (_soundDictionary.ContainsKey(audioName))
        {
            bgAudioSource.clip = _soundDictionary[audioName];
            bgAudioSource.Play();
        }
    }

    /// <summary>
    /// The named clip is assigned before pausing, so afterwards the source's clip is always the
    /// named one.
    /// </summary>
    public void PauseBGaudio(string audioName)
    {
        if (_soundDictionary.ContainsKey(audioName))
        {
            bgAudioSource.clip = _soundDictionary[audioName];
            bgAudioSource.Pause();
        }
    }

    public void StopBGaudio(string audioName)
    {
        if (_soundDictionary.ContainsKey(audioName))
        {
            bgAudioSource.clip = _soundDictionary[audioName];
            bgAudioSource.Stop();
        }
    }

    /// <summary>
    /// All effects share one source, so playing a new effect replaces any effect still sounding.
    /// </summary>
    public void PlayAudioEffect(string audioEffectName)
    {
        if (_soundDictionary.ContainsKey(audioEffectName))
        {
            audioSourceEffect.clip = _soundDictionary[audioEffectName];
            audioSourceEffect.Play();
        }
    }
}
