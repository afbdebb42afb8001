/*
 * Plays background music and one-shot effects from Resources/Audio. It is a lazily created
 * singleton that adds AudioSource components to its own GameObject. Music uses a single looping
 * source that is replaced on each call. Each effect gets a new source, which is tracked in a list
 * and destroyed once it has finished playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource bgAudio;
    public AudioClip BG;
    public List<AudioSource> audios = new List<AudioSource>();
    public AudioSource shortAudio;

    static SoundManager _instance;
    /// <summary>
    /// If no instance exists yet, a new GameObject named "SoundManager" is created and the
    /// component is attached to it.
    /// </summary>
    public static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "SoundManager";
                _instance = obj.AddComponent<SoundManager>();
                return _instance;
            }
            return _instance;
        }
    }

    public void PlaySoundBG()
    {
        if (bgAudio != null)
        {
            Debug.Log("bgAudio has already defined");
            Destroy(bgAudio);
        }
        // The music volume is copied from GameManager when playback starts, and after that only
        // Mute and CancelMute change it.
        bgAudio = this.gameObject.AddComponent<AudioSource>();
        bgAudio.clip = Resources.Load<AudioClip>("Audio/BG");
        bgAudio.loop = true;
        bgAudio.volume = GameManager.instance.Volume;
        bgAudio.Play();
    }

    public void PlaySound(string name)
    {
        // Because every call creates its own source, overlapping effects play at the same time
        // instead of cutting each other off.
        shortAudio = this.gameObject.AddComponent<AudioSource>();
        shortAudio.clip = Resources.Load<AudioClip>("Audio/" + name);
        shortAudio.loop = false;
        audios.Add(shortAudio);
        shortAudio.volume = GameManager.instance.Volume;
        shortAudio.Play();
    }

    private void Update()
    {
        for(int i=0;i<audios.Count;i++)
        {
            if(!audios[i].isPlaying)
            {
                Destroy(audios[i]);
                audios.Remove(audios[i]);
            }
        }
    }

    public void PauseBG()
    {
        if (bgAudio != null)
        {
            bgAudio.Pause();
        }
    }
    public void ContinueBG()
    {
        if (bgAudio != null)
        {
            bgAudio.Play();
        }
    }

    public void StopAllEffect()
    {
        // Walking the list backwards keeps RemoveAt from shifting entries that have not been
        // visited yet.
        for(int i=audios.Count-1;i>=0;i--)
        {
            audios[i].Stop();
            Destroy(audios[i]);
            audios.RemoveAt(i);
        }
    }
    public void StopBG()
    {
        Destroy(bgAudio);
    }

    public void Mute()
    {
        // Setting Volume to 0 silences later effects, because each effect reads the volume when it
        // starts. Effects that are already playing keep their volume.
        GameManager.instance.Volume = 0;
        bgAudio.volume = 0;
    }


    public void CancelMute()
    {
        GameManager.instance.Volume = 1;
        bgAudio.volume = 1;
    }
}
