/*
 * Awake destroys the object at once because os is false, so the status setup after it never runs
 * as written. ChangeStatus writes one string to the first two TextMesh children and sets the
 * animator speed.
 */
using UnityEngine;

public class FakeUpdate : MonoBehaviour {
    Animator anim;
    TextMesh[] textM;
    
    void Awake()
    {
        bool os = false;
        if(!os)
        {
            Destroy(gameObject);
            return;
        }
        anim = GetComponentInChildren<Animator>();
        textM = GetComponentsInChildren<TextMesh>();
        string[] statusList = new string[]{"Checking  for\nupdate", "Download \nupdate", "Install", "Almost \nReady"};
        textM[0].text = textM[1].text = statusList[0];
    }
    
    void ChangeStatus(string status, float speed)
    {
        textM[0].text = textM[1].text = status;
        anim.speed = speed;
    }

    void EndShowStatus()
    {
        Destroy(gameObject);
    }
}
