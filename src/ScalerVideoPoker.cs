/*
 * Stretches the renderer along the chosen axes to span the main camera's view and centres it on
 * those axes; the other axes keep their scale and position.
 */
using UnityEngine;

public class ScalerVideoPoker : MonoBehaviour {
    public bool FillWidth, FillHeight;
    Camera cam;
    bool started;

    void Start () {
        // started is set before Fill, so Fill's own call to Start returns at once and still finds
        // the camera if Fill runs first.
        if (started) return;
        cam = Camera.main;
        started = true;
        Fill();
    }
    [ContextMenu("Fill")]
    public void Fill()
    {
        Start();

        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(FillWidth ? 1 : scale.x, FillHeight ? 1 : scale.y, scale.z);
        Vector3 pos = transform.position;
        transform.position = new Vector3(FillWidth ? 0 : pos.x, FillHeight ? 0 : pos.y, pos.z);

        // Bounds are read after the filled axes were reset to scale 1: size 5 at 1920x1080 gives a
        // 17.78 by 10 view, so a 2-unit-wide object gets x scale 8.89.
        Vector2 objSize = GetComponent<Renderer>().bounds.size;
        float camAspect = (float)cam.pixelWidth / cam.pixelHeight;
        float camHeight = cam.orthographicSize * 2;
        Vector2 camSize = new Vector2(camAspect * camHeight, camHeight);

        // Axes not filled keep their earlier scale.
        transform.localScale = new Vector3(FillWidth ? camSize.x / objSize.x : scale.x, FillHeight ? camSize.y / objSize.y : scale.y, scale.z);	
	}

    public void Fill(bool fillWidth, bool fillHeight)
    {
        FillHeight = fillHeight;
        FillWidth = fillWidth;
        Fill();
    }
}
