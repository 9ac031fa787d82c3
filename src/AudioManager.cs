using System.Collections.Generic;
using UnityEngine;

public enum AudioType
{
    Bgm,
    Sfx,
    All,
}

public class AudioSetting
{
    public bool IsMute;
    public float Volume = 1;
}

/// <summary>
/// Plays the music and the sound effects, loading their clips by name, with a mute flag and a volume
/// for each of the two.
/// </summary>
[MonoSingletonPath("[GameManager]/AudioManager")]
public class AudioManager : MonoSingleton<AudioManager>
{
    private readonly Dictionary<AudioType, AudioSetting> _settings = new Dictionary<AudioType, AudioSetting>
    {
        { AudioType.Bgm, new AudioSetting() },
        { AudioType.Sfx, new AudioSetting() },
    };

    private readonly Dictionary<AudioType, AudioSource> _sources = new Dictionary<AudioType, AudioSource>();

    private void Awake()
    {
        foreach (var type in _settings.Keys)
        {
            _sources.Add(type, gameObject.AddComponent<AudioSource>());
        }

        _sources[AudioType.Bgm].loop = true;
    }

    private static AudioType[] Types(AudioType type)
    {
        return type == AudioType.All ? new[] { AudioType.Bgm, AudioType.Sfx } : new[] { type };
    }

    private AudioSource ApplySetting(AudioType type)
    {
        var source = _sources[type];
        source.volume = _settings[type].Volume;
        source.mute = _settings[type].IsMute;
        return source;
    }

    public void PlayBgm(string bgmName)
    {
        MonoSingleton<ResManager>.Instance.Load<AudioClip>(bgmName, clip =>
        {
            var source = ApplySetting(AudioType.Bgm);
            source.clip = clip;
            source.Play();
        });
    }

    /// <summary>
    /// mixer names the mixer group of the sound; the project ships no mixer asset, so every sound
    /// goes out through the sound-effect source.
    /// </summary>
    public void Play(string clipName, AudioType type = AudioType.Sfx, MixerType mixer = MixerType.None)
    {
        MonoSingleton<ResManager>.Instance.Load<AudioClip>(clipName,
            clip => ApplySetting(AudioType.Sfx).PlayOneShot(clip));
    }

    public void SetMuteStatus(bool isMute, AudioType type)
    {
        foreach (var t in Types(type))
        {
            _settings[t].IsMute = isMute;
            _sources[t].mute = isMute;
        }
    }

    /// <summary>
    /// Without refreshSource only the setting changes; sources take it when they next play.
    /// </summary>
    public void SetVolume(float volume, AudioType type, bool refreshSource = true)
    {
        foreach (var t in Types(type))
        {
            _settings[t].Volume = volume;
            if (refreshSource)
            {
                _sources[t].volume = volume;
            }
        }
    }

    public void SetPitch(float pitch, AudioType type)
    {
        foreach (var t in Types(type))
        {
            _sources[t].pitch = pitch;
        }
    }

    public Dictionary<AudioType, AudioSetting> GetAudioSetting()
    {
        return _settings;
    }
}
