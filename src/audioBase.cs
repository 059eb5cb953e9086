/*
 * Plays music, speech and sound effects by clip name on four audio sources, two of which serve as
 * music decks for fading. Start creates any source left empty in the inspector. Each music change
 * swaps the decks, so the old track keeps playing on musicSlaveDeck while the new one starts on
 * music. Update then ramps their volumes over musicFadeTime according to the fadeIn, fadeOut and
 * crossFade flags.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A class that manages music playback on the AudioSource 'music'
/// </summary>
public class audioBase : MonoBehaviour 
{
    //Internal Slave AudioSource (used for crossfading)
    public AudioSource music;
    public AudioSource musicSlaveDeck;
    public AudioSource speech;
    public AudioSource effect;

    public List<AudioClip> musicCollection;

    public bool fadeIn   = false;
    public bool fadeOut  = false;
    public bool crossFade = false;

    private float musicFadeStart = 0.0f;

    public List<AudioClip> speechCollection;
    public List<AudioClip> effectsCollection;

    public float musicVolume       = 1.0f;
    public float speechVolume      = 1.0f;
    public float effectVolume      = 1.0f;
    public float musicFadeTime     = 1.0f;

    void init()
    {
        addSource(ref music, true);
        addSource(ref musicSlaveDeck, true);
        addSource(ref speech, false);
        addSource(ref effect, false);
    }

    /// <summary>
    /// A source not assigned in the inspector is added to this GameObject.
    /// </summary>
    void addSource(ref AudioSource s, bool loop)
    {
        if (s == null) s = gameObject.AddComponent<AudioSource>();
        s.loop = loop;
    }

    void assignClip(ref AudioSource s, AudioClip c)
    {
        // A null clip stops the source, so empty or unknown names silence it.
        if (c == null)
        {
            s.Stop();
        } else
        {
            s.clip = c;
            s.Play();
        }
    }

    AudioClip getClip(string name, List<AudioClip> list)
    {
        // A lone '\r' counts as empty, because a cell from text split only on '\n' can carry one.
        if (name == string.Empty || (name.Length == 1 && name[0] == '\r')) 
        {
            return null;
        }

        foreach (var ac in list)
        {
            if (ac.name == name) return ac;
        }

        Debug.LogWarning("AudioClip '" + name + "' not found");
        return null;
    }

    public void setMusic(string name)
    {
        // Restarts only for a different clip, no clip or a stopped deck, so asking again for the
        // playing track neither restarts nor fades it.
        if (music.clip == null || (music.clip.name != name) || !music.isPlaying) 
        {
            musicFadeInit();
            assignClip(ref music, getClip(name, musicCollection));
        }
    }

    public void setEffect(string name)
    {
        assignClip(ref effect, getClip(name, effectsCollection));
    }

    public void setSpeech(string name)
    {
        assignClip(ref speech, getClip(name, speechCollection));
    }

	// Use this for initialization
	void Start () 
    {
        init();
	}
	
    float musicInterPolation()
    {
        // Fraction of the fade elapsed, scaled by musicVolume: with musicFadeTime 2 and
        // musicVolume 0.8, one second in gives 0.5 * 0.8 = 0.4.
        return ((Time.time - musicFadeStart) / musicFadeTime ) * musicVolume;
    }

    void musicFadeUpdate()
    {
        if (((Time.time - musicFadeStart) < musicFadeTime)) 
        {
            // The outgoing deck ramps down from musicVolume only when crossfading onto a new clip
            // or fading out to silence; otherwise it is muted at once.
            if ((crossFade && music.clip != null) 
                || (fadeOut && music.clip == null)) 
            {
                musicSlaveDeck.volume = musicVolume - musicInterPolation();
            } else 
            {
                musicSlaveDeck.volume = 0.0f;
            }

            if ((crossFade && musicSlaveDeck.clip != null) ||
                (fadeIn && musicSlaveDeck.clip == null))
            {
                music.volume = musicInterPolation();
            }
            else
            {
                music.volume = musicVolume;
            }

        } else
        {
            music.volume = musicVolume;
            musicSlaveDeck.volume = 0.0f;
        }
    }

    void musicFadeInit()
    {
        // The decks are swapped before the new clip is assigned, so the track playing now ends up
        // on musicSlaveDeck for the fade-out.
        AudioSource mus = musicSlaveDeck;
        musicSlaveDeck = music;
        music          = mus;
        musicFadeStart = Time.time; 
    }

    public void enforceVolumes()
    {
        music.volume = musicVolume;
        musicSlaveDeck.volume = musicVolume;

        speech.volume = speechVolume;
        effect.volume = effectVolume;
    }

    void Update () 
    {
        musicFadeUpdate();
	}
}
