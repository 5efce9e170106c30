/*
 * Plays looping background music and one-shot sound effects, loading clips by name from the
 * Resources "Audio/" folder and caching each loaded clip per category. Init creates a persistent
 * "Audio" object holding the two AudioSources and reads the saved on/off flags. The toggle methods
 * write the flags back through SaveLocalDataManager. Turning music off stops the music source, and
 * turning it on replays the last requested track. The play methods return false while the matching
 * source is still null.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
public class MusicMgr : FrameWork.Singleton<MusicMgr>
{
    private readonly string musicVolmeKey = "musicVolmeKey";
    private readonly string effectVolmeKey = "effectVolmeKey";
    private readonly string AudioGOName = "Audio";

    /// <summary>
    /// Music clips are cached by name so each track is loaded from Resources once; effects use
    /// their own cache.
    /// </summary>
    private Dictionary<string, AudioClip> musicClip = new Dictionary<string, AudioClip>(2);

    private Dictionary<string, AudioClip> effectClip = new Dictionary<string, AudioClip>(6);

    List<string> effectList = new List<string>(6);

    float musicVolume = 1.0f;
    float effectVolume = 1.0f;
    AudioSource musciAudioSource;
    AudioSource effectAudioSource;


    public bool isMusicOn = true;//music state
    public bool isEffectOn = true;

    /// <summary>
    /// Last requested track. It starts as the plaza track, so switching music on before any play
    /// request plays that one.
    /// </summary>
    string curBMGname = "streetJazz";
    public void Init()
    {
        // AudioSources are added only when this object has to be created.
        GameObject audioGO = GameObject.Find(AudioGOName);
        if (audioGO == null)
        {
            audioGO = new GameObject(AudioGOName);
            // Keeps the audio object and its sources alive across scene loads.
            GameObject.DontDestroyOnLoad(audioGO);
            musciAudioSource = audioGO.AddComponent<AudioSource>();
            effectAudioSource = audioGO.AddComponent<AudioSource>();

            musciAudioSource.loop = true;//这里吧背景music恒为在循环播放  

        }
        // The saved values replace the true defaults.
        isMusicOn = SaveLocalDataManager.GetBool("music");
        isEffectOn = SaveLocalDataManager.GetBool("effect");


    }

    public void ChangeMusicStatus(bool value)//music change
    {
        isMusicOn = value;
        SaveLocalDataManager.SetBool("music", isMusicOn);
        Debug.Log(isMusicOn.ToString() + "====isMusicOn======");

        if (!isMusicOn)
        {
            if (musciAudioSource.isPlaying)
            {
                musciAudioSource.Stop();
            }
        }
        else
        {
            // Resumes the track recorded by the last PlayMusci call, even one made while music was
            // off.
            PlayMusci(curBMGname);
        }

    }

    public void ChangeEffectStatus(bool value)//effect change
    {
        isEffectOn = value;
        SaveLocalDataManager.SetBool("effect", isEffectOn);

    }

    public void PlayNormalModeMusic()
    {
        PlayMusci("magicNumber");

    }

    public void PlayChallengeMusic()
    {
        PlayMusci("herecomestheking");

    }

    public void PlayPlazaMusic()
    {
        PlayMusci("streetJazz");
    }
    //Play Music
    public bool PlayMusci(string name)
    {
        // Recorded before the on/off check, so a request made while music is off is remembered for
        // ChangeMusicStatus(true).
        curBMGname = name;
        if (!isMusicOn)
        {
            return false;
        }
        bool isPlay = false;
        if (musciAudioSource == null)
        {
            return isPlay;
        }
        AudioClip audioClip;
        // A failed load is not cached, so a missing name calls Resources.Load again on every
        // request and returns false.
        if (!musicClip.TryGetValue(name, out audioClip))
        {
            audioClip = Resources.Load<AudioClip>("Audio/" + name);
            if (audioClip != null)
            {
                musicClip.Add(name, audioClip);
            }
        }
        if (audioClip != null)
        {
            if (musciAudioSource.isPlaying)
            {
                musciAudioSource.Stop();

            }
            // The new clip replaces the old one and loops, because Init set loop on this source.
            musciAudioSource.clip = audioClip;
            musciAudioSource.Play();
            isPlay = true;
        }
        return isPlay;

    }
    public bool PlayEffect(string name)//effect
    {
        if (!isEffectOn)
        {
            return false;
        }
        bool isPlay = false;
        if (effectAudioSource == null)
        {
            return isPlay;
        }

        AudioClip audioClip;
        if (!effectClip.TryGetValue(name, out audioClip))
        {
            audioClip = Resources.Load<AudioClip>("Audio/" + name);
            if (audioClip != null)
            {
                effectClip.Add(name, audioClip);
            }
        }

        if (audioClip != null)
        {
            // PlayOneShot lets effects overlap on this source without setting its clip, and the
            // music plays on its own source.
            effectAudioSource.PlayOneShot(audioClip);
            isPlay = true;
        }
        return isPlay;
    }
}
