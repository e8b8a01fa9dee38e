/*
 * Keeps static registries of live sound objects and one shared volume, so sounds can be stopped,
 * paused and resumed together. Each object registers itself in Awake: in a list, and by GameObject
 * name in a dictionary where the first object with a name keeps the entry. OnDestroy takes it out
 * of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class MSoundVideoPoker : MonoBehaviour {
    public static Dictionary<string, MSoundVideoPoker> SOUNDS = new Dictionary<string, MSoundVideoPoker>();
    public static List<MSoundVideoPoker> sounds;
    public static List<MSoundVideoPoker> soundsResume;

    static float _volume;

    void Awake() {
        if (sounds == null)
            sounds = new List<MSoundVideoPoker>();
        // Each source takes the shared volume at creation, which is 0 until volume is first set.
        GetComponent<AudioSource>().volume = _volume;
        if (!sounds.Contains(this))
            sounds.Add(this);

        if (!SOUNDS.ContainsKey(gameObject.name)) 
            SOUNDS.Add(gameObject.name, this);
    }

    public static float volume
    {
        get { return _volume; }
        set { 
            _volume = value;
            if (sounds != null)
            {
                // Setting the volume also starts a fresh resume list for pauseAll to fill.
                soundsResume = new List<MSoundVideoPoker>();
                foreach (MSoundVideoPoker sound in sounds)
                    sound.GetComponent<AudioSource>().volume = _volume;
            }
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
        // Only the first registered object with that name is stopped.
        foreach(MSoundVideoPoker s in sounds)
            if (s.gameObject.name == name)
            {
                s.GetComponent<AudioSource>().Stop();
                return;
            }
    }

    public static void stopAll()
    {
        foreach(MSoundVideoPoker s in sounds)
            s.GetComponent<AudioSource>().Stop();
	}

    public static void pauseAll()
    {
        foreach (MSoundVideoPoker s in sounds)
            if (s.GetComponent<AudioSource>().isPlaying)
            {
                s.GetComponent<AudioSource>().Pause();
                // Recorded so resumeAll plays only what was paused; it then empties the list.
                soundsResume.Add(s);
            }
    }

    public static void resumeAll()
    {
        foreach (MSoundVideoPoker s in soundsResume)
            s.play();
        soundsResume.Clear();
    }

    void OnDestroy()
    {
        if(sounds!=null)
            sounds.Remove(this);
    }
}
