using UnityEngine;


public class AudioMySystBlackJack : MonoBehaviour {

    public AudioClip win;
    public AudioClip winPlayer;
    private static AudioMySystBlackJack aS;

    void Start() {
        aS = this;
    }

    /// <summary>
    /// Throws if no instance has run Start yet, because aS is assigned only there.
    /// </summary>
    public static void PlayOneS(string n)
    {
        aS.PlayOne(n);
           
    }

    void PlayOne(string n)
    {
        // Only "win" and "winPlayer" play a sound. Any other name is ignored.
        if (n == "win")
        {
            GetComponent<AudioSource>().PlayOneShot(win, 3f);
        }
        if(n == "winPlayer")
        {
            GetComponent<AudioSource>().PlayOneShot(winPlayer, 1.9f);
        }
    }
}
