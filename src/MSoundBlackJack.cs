/*
 * Registers every audio object in static collections so the game can set the volume, stop, pause
 * and resume all sounds at once. Each instance adds itself to sounds, and to SOUNDS under its
 * GameObject name, in Awake. It leaves sounds in OnDestroy. pauseAll records what it paused in
 * soundsResume, and resumeAll plays those again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MSoundBlackJack : MonoBehaviour
{
	/// <summary>
	/// Keyed by GameObject name. With duplicate names the first registered instance keeps the key,
	/// and entries stay after the object is destroyed.
	/// </summary>
	public static Dictionary<string, MSoundBlackJack> SOUNDS = new Dictionary<string, MSoundBlackJack>();
	
	
    public static List<MSoundBlackJack> sounds;
    public static List<MSoundBlackJack> soundsResume;
    private static float _volume;
    public static float volume
    {
        get { return _volume; }
        set
        {
            _volume = value;
            if (sounds == null) return;
            // soundsResume is created only here, so volume must be set before pauseAll is called.
            // Setting volume also discards any recorded paused sounds.
            soundsResume= new List<MSoundBlackJack>();
            foreach (var sound in sounds)
            {
                sound.GetComponent<AudioSource>().volume = _volume;
            }
        }
    }

    void Awake()
    {
        if (sounds == null)
        {
            sounds = new List<MSoundBlackJack>();
        }
        // New instances take the current shared volume.
        GetComponent<AudioSource>().volume = _volume;
        if (!sounds.Contains(this))
        {
            sounds.Add(this);
        }
		
		if (!SOUNDS.ContainsKey(this.gameObject.name))
		{
			SOUNDS.Add(gameObject.name, this);
		}
    }

    public void play()
    {
        GetComponent<AudioSource>().Play();
    }

    public void stop()
    {
        GetComponent<AudioSource>().Stop();
    }

    public static void stop(string name)
    {
        // Stops only the first registered sound with that name.
        foreach (var sound in sounds)
        {
            if (sound.gameObject.name == name)
            {
                sound.GetComponent<AudioSource>().Stop();
                break;
            }
        }
    }

    public static void stopAll()
    {
        foreach (var sound in sounds)
        {
            sound.GetComponent<AudioSource>().Stop();
        }
    }

    public static void pauseAll()
    {
        foreach (var sound in sounds)
        {

            if(sound.GetComponent<AudioSource>().isPlaying)
            { 
                sound.GetComponent<AudioSource>().Pause();
                soundsResume.Add(sound);
                
            }
            
        }
    }

    public static void resumeAll()
    {
        foreach (var sound in soundsResume)
        {
            
            sound.play();
        }
        soundsResume.Clear();
    }

    void OnDestroy() {
        if (sounds != null)
        {
            sounds.Remove(this);
        }
    }

}
