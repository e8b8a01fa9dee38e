/*
 * Moves the object to a point on the edge or centre of the main orthographic camera's view, chosen
 * by the two anchors, then shifts it by Offset; it runs at Start and from the Resize context menu,
 * also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignScriptVideoPoker : MonoBehaviour {	
    public VerticalAlign VerticalAnchor;
    public HorizontalAlign HorizontalAnchor;
    public Vector2 Offset;

    public enum VerticalAlign
    {
        Bottom = -1,
        Mid = 0,
        Top = 1
    }
    public enum HorizontalAlign
    {
        Left = -1,
        Mid = 0,
        Right = 1
    }

    [ContextMenu("Resize")]
    public void Resize()
    {
        var mainCamera = Camera.main;
        var mainCameraAspect = (float) mainCamera.pixelWidth / mainCamera.pixelHeight;
        var camHeight = Camera.main.orthographicSize;
        // These are half extents, since orthographicSize is half the height: size 5 at 16:9 gives
        // about (8.9, 5), which each anchor value of -1, 0 or 1 multiplies.
        var camSize = new Vector2(mainCameraAspect * camHeight, camHeight);

        transform.position = new Vector3(mainCamera.transform.position.x + camSize.x * (int) HorizontalAnchor,
            mainCamera.transform.position.y + camSize.y * (int) VerticalAnchor, transform.position.z);
        transform.Translate(Offset.x, Offset.y, 0);
    }

    void Start()
    {
        Resize();
    }
}
