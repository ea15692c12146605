/*
 * Static audio front end. Awake creates child BGM and SFX objects, one AudioSource per SFX clip
 * and a single looping music source. The first instance becomes Instance, and every static method
 * goes through it. Clips are looked up by name, and each call returns early when its GameOption
 * toggle is off. Music pauses either at once or through FadeBGM, which fades the volume in real
 * time and then pauses; PlayBGM and UnpauseBGM cancel a running fade.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioClip[] BGM;
    public AudioClip[] SFX;

    private GameObject poolBGM;
    private GameObject poolSFX;
    private AudioSource sourceBGM;
    private AudioSource[] sourceSFX;

    private string _lastBGM;
    public static string LastBGM
    {
        get
        {
            return Instance._lastBGM;
        }
    }

    void Awake()
    {
        // Only the first instance is kept as Instance, but every instance still builds its own
        // sources.
        if (!Instance)
        {
            Instance = this;
        }
        poolBGM = new GameObject();
        poolBGM.name = "BGM";
        poolBGM.transform.parent = transform;
        poolSFX = new GameObject();
        poolSFX.name = "SFX";
        poolSFX.transform.parent = transform;
        // Each clip gets its own source, so different effects can overlap while replaying the same
        // effect restarts it.
        sourceSFX = new AudioSource[SFX.Length];
        for (int i = 0; i < SFX.Length; i++)
        {
            sourceSFX[i] = poolSFX.AddComponent<AudioSource>();
            sourceSFX[i].playOnAwake = false;
            sourceSFX[i].clip = SFX[i];
        }
        sourceBGM = poolBGM.AddComponent<AudioSource>();
        sourceBGM.playOnAwake = false;
        sourceBGM.loop = true;
    }

    public static void PlaySFX(string name)
    {
        if (!GameOption.OptionSFX)
        {
            return;
        }
        foreach (var item in Instance.sourceSFX)
        {
            // Lookup is linear and the first matching name wins; an unknown name plays nothing.
            if (item.clip.name == name)
            {
                item.Play();
                break;
            }
        }
    }

    public static void StopSFX()
    {
        if (!GameOption.OptionSFX)
        {
            return;
        }
        foreach (var item in Instance.sourceSFX)
        {
            item.Stop();
        }
    }

    public static void PlayBGM(string name)
    {
        // The name is recorded even when music is off, so LastBGM still reports the requested
        // track.
        Instance._lastBGM = name;
        if (!GameOption.OptionBGM)
        {
            return;
        }
        // Cancels a fade so it cannot pause the new track; the volume reset below undoes any
        // lowering it did.
        Instance.StopCoroutine("FadeBGM");
        foreach (var item in Instance.BGM)
        {
            if (item.name == name)
            {
                Instance.sourceBGM.volume = 1f;
                Instance.sourceBGM.clip = item;
                Instance.sourceBGM.time = 0;
                Instance.sourceBGM.Play();
                break;
            }
        }
    }

    public static void PauseBGM(float fadeTime)
    {
        if (!GameOption.OptionBGM)
        {
            return;
        }
        if (fadeTime > 0f)
        {
            // Started by string so that the string-based StopCoroutine calls can cancel it; only
            // positive times reach here, so the division in FadeBGM never uses 0.
            Instance.StartCoroutine("FadeBGM", fadeTime);
        }
        else {
            Instance.sourceBGM.Pause();
        }
    }

    public static void UnpauseBGM()
    {
        if (!GameOption.OptionBGM)
        {
            return;
        }
        // Stops a fade still running and restores volume after it. Play resumes a paused clip from
        // where it stopped.
        Instance.StopCoroutine("FadeBGM");
        Instance.sourceBGM.volume = 1f;
        Instance.sourceBGM.Play();
    }

    IEnumerator FadeBGM(float time)
    {
        if (!GameOption.OptionBGM)
        {
            yield break;
        }
        float vol = sourceBGM.volume;
        // Real time keeps the fade going even when the time scale is zero.
        float rtime = Time.realtimeSinceStartup;
        while (true)
        {
            // With time 2 and volume 1, after 0.5 s t is 0.25 and the volume is 0.75; at 2 s the
            // loop ends and the music pauses.
            float t = (Time.realtimeSinceStartup - rtime) / time;
            if (t < 1f)
            {
                sourceBGM.volume = (1f - t) * vol;
                yield return 0;
            }
            else {
                break;
            }
        }

        sourceBGM.Pause();
    }
}
