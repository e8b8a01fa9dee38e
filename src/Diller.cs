/*
 * Moves the assigned RectTransform to a given world position.
 */
using UnityEngine;

public class Diller : MonoBehaviour
{
    public RectTransform dillerRecTransform;

    public void SetDillerPosition(Vector3 position)
    {
        this.dillerRecTransform.position = position;
    }
}
