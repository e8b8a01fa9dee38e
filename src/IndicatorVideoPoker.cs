/*
 * Shows a string through a child TextMesh; the children _left, _mid, _right and _textM are found
 * by name.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class IndicatorVideoPoker : MonoBehaviour
{
    public string Text;
    public float BaseScaleX;
    public float WidthMultipler;
    public Vector2 TextOffset;
    public Anchor anchor;
    public int SortingLayer;
    public int SortingOrder;

    Transform left, mid, right;
    TextMesh textM;

    void Awake()
    {
        left = transform.Find("_left");
        mid = transform.Find("_mid");
        right = transform.Find("_right");
        textM = transform.Find("_textM").GetComponent<TextMesh>();
    }

    /// <summary>
    /// Inspector changes can call this before Awake has run, so the lookups are repeated before
    /// Text is written; SetText goes through the same path.
    /// </summary>
    void OnValidate()
    {
        Awake();

        textM.text = Text;
    }

    public void SetText(string txt)
    {
        Text = txt;
        OnValidate();
    }

    void SetOrderAndLayer(Renderer obj, int layer, int order)
    {
        obj.sortingOrder = order;
        obj.sortingLayerID = layer;
    }

    public enum Anchor
    {
        left = 0,
        mid = 1,
        right = 2
    }
}
