/*
 * Stretches the renderer, centred at the origin, to cover the main camera's view.
 */
using UnityEngine;

public class BackgroundScalerVideoPoker : MonoBehaviour {
    bool started;
    void Start () {
        Fill();	
    }
    [ContextMenu("Fill")]
    public void Fill()
    {
        Camera cam = Camera.main;
        transform.localScale = Vector3.one;
        transform.position = Vector3.zero;
        Vector2 objSize = GetComponent<Renderer>().bounds.size;
        float camAspect = (float)cam.pixelWidth / cam.pixelHeight;
        float camHeight = cam.orthographicSize * 2;
        Vector2 camSize = new Vector2(camAspect * camHeight, camHeight);
        Vector2 neededSize = new Vector2(camSize.y / objSize.y, camSize.y / objSize.y);
        if (objSize.x * neededSize.x < camSize.x)
            neededSize.x = camSize.x / objSize.x;
        transform.localScale = new Vector3(neededSize.x, neededSize.y, 1);
    }
}
