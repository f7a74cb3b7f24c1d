using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's clips by name: one music channel, and sound effects over it.
/// </summary>
public class MyAudioManager : SingletonMonoBehaviour<MyAudioManager>
{
    private const string CLIP_FOLDER = "Sound/";
    private const float FADE_TIME = 0.5f;
    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
    private Dictionary<string, MyAudioType> types = new Dictionary<string, MyAudioType>();

    /// <summary>
    /// Registers the clip of that name; with isLoad it is loaded now, else on its first Play.
    /// </summary>
    public void SetData(string name, MyAudioType type, bool isLoop, bool isLoad, float volume)
    {
        AudioSource source;
        if (!sources.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            sources[name] = source;
        }
        types[name] = type;
        source.loop = isLoop;
        source.volume = volume;
        if (isLoad)
        {
            source.clip = Resources.Load<AudioClip>(CLIP_FOLDER + name);
        }
    }

    /// <summary>
    /// Plays the clip: music replaces the music playing, a sound effect plays over it.
    /// </summary>
    public void Play(string name)
    {
        var source = sources[name];
        if (source.clip == null)
        {
            source.clip = Resources.Load<AudioClip>(CLIP_FOLDER + name);
        }
        if (types[name] == MyAudioType.Bgm)
        {
            Stop(MyAudioType.Bgm);
        }
        source.Play();
    }

    /// <summary>
    /// Stops the clips of that type; with isFade their volume first falls to 0.
    /// </summary>
    public void Stop(MyAudioType type, bool isFade = false)
    {
        foreach (var pair in sources)
        {
            if (types[pair.Key] != type || !pair.Value.isPlaying)
            {
                continue;
            }
            if (isFade)
            {
                StartCoroutine(fadeOut(pair.Value));
            }
            else
            {
                pair.Value.Stop();
            }
        }
    }

    /// <summary>
    /// The clip's length in seconds.
    /// </summary>
    public float GetPlayLength(string name)
    {
        return sources[name].clip.length;
    }

    private IEnumerator fadeOut(AudioSource source)
    {
        float volume = source.volume;
        for (float time = 0f; time < FADE_TIME; time += Time.deltaTime)
        {
            source.volume = volume * (1f - time / FADE_TIME);
            yield return null;
        }
        source.Stop();
        source.volume = volume;
    }
}
