/*
 * Plays named sounds, each Sound getting its own AudioSource at Awake, and only while the
 * PlayerPrefs "sfx" value is 1. PlayInterval adds a per-id cooldown so a sound cannot retrigger
 * until its timer clears the flag.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	public static AudioManager instance = null;
    public Sound[] sounds;
    /// <summary>
    /// One cooldown flag per id, so ids run 0 to 4.
    /// </summary>
    bool[] intervalBools = new bool[5];
    [NonSerialized]
    public bool sfxOn = true;

	// Use this for initialization
	void Awake () {
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}

		else if (instance != this) {
			Destroy(gameObject);
		}
		
		
		foreach (Sound s in sounds) {
			s.source = gameObject.AddComponent<AudioSource>();
			s.source.clip = s.clip;
			s.source.volume = s.volume;
			s.source.pitch = s.pitch;
		}
	}
	
	void Start () {
			
	}

    public void Play(string name)
    {
        // An unset "sfx" key reads as 0, which keeps sounds silent.
        if(PlayerPrefs.GetInt("sfx")==1) {
            Sound s = Array.Find(sounds, sound => sound.name == name);
            s.source.Play();
        }
    }

    public void PlayDelay(string name, float del){
        if(PlayerPrefs.GetInt("sfx") == 1) {
            // The setting is checked when the delay is scheduled, not when it ends.
            StartCoroutine(Delay(name, del));
        }
	}

    IEnumerator Delay(string nameIs, float del)
    {
        yield return new WaitForSeconds(del);
        Sound s = Array.Find(sounds, sound => sound.name == nameIs);
        s.source.Play();
    }

    //specific to scoring sound
	public void PlayInterval(string nameIs, float del, int id){
		// While this id's flag is set, further calls are ignored, so a sound plays at most once
		// per del seconds for that id.
		if (PlayerPrefs.GetInt("sfx") == 1 && !intervalBools[id]) {
            intervalBools[id] = true;
            Sound s = Array.Find(sounds, sound => sound.name == nameIs);
            s.source.Play();
            StartCoroutine(StartBoolTimer(del, id));
        }
    }

    IEnumerator StartBoolTimer(float del, int id) {
        yield return new WaitForSeconds(del);
        intervalBools[id] = false;
    }
}
