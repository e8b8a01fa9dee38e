/*
 * Applies one sprite and one RGB color to every listed SpriteRenderer once in Start. Each renderer
 * gets its own alpha from the matching alpha entry.
 */
using UnityEngine;

public class SetColor : MonoBehaviour {

    public Sprite sprite;
    [Range(0, 3)] public float localSizeSprite;
    public Color color;
    [Range(0, 1)]
    public float[] alpha;
    public SpriteRenderer[] sprits;
    private Vector3[] SizeSprits;


	void Start () {
	   SizeSprits = new Vector3[sprits.Length];
	    for (int i = 0; i < sprits.Length; i++)
	    {
	    }

        UpdateColor();
	}
	
	void Update () {
        
	}

    void OnValidate()
    {
    }

    void UpdateColor()
    {
        for (int i = 0; i < sprits.Length; i++)
        {
            sprits[i].sprite = sprite;
            // alpha needs at least as many entries as sprits, or indexing throws.
            sprits[i].color = new Color(color.r, color.g, color.b, alpha[i]);
        }
    }
}
