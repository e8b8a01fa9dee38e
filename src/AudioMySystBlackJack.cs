using UnityEngine;


public class AudioMySystBlackJack : MonoBehaviour {

    public AudioClip win;
    public AudioClip winPlayer;
    private static AudioMySystBlackJack instance;

    void Start() {
        instance = this;
    }

    /// <summary>
    /// Throws if no instance has run Start yet, because instance is assigned only there.
    /// </summary>
    public static void PlayOneS(string soundName)
    {
        instance.PlayOne(soundName);
           
    }

    void PlayOne(string soundName)
    {
        // Only "win" and "winPlayer" play a sound. Any other name is ignored.
        if (soundName == "win")
        {
            GetComponent<AudioSource>().PlayOneShot(win, 3f);
        }
        if(soundName == "winPlayer")
        {
            GetComponent<AudioSource>().PlayOneShot(winPlayer, 1.9f);
        }
    }
}
