/*
 * Applies the inspector sorting layer and order to this Renderer on start and on each inspector
 * change, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrderAndLayerVideoPoker : MonoBehaviour {	
    public int Layer;
    public int Order;
    void Start()
    {
        OnValidate();
    }
    void OnValidate()
    {
        GetComponent<Renderer>().sortingLayerID = Layer;
        GetComponent<Renderer>().sortingOrder = Order;
    }

    [ContextMenu("SetAboveParent")]
    public void SetAboveParent()
    {
        Renderer parentRenderer = transform.parent.GetComponent<Renderer>();
        if (parentRenderer)
        {
            Layer = parentRenderer.sortingLayerID;
            Order = parentRenderer.sortingOrder + 1;
            OnValidate();
        }
    }
}
