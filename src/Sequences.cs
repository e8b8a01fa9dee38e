/*
 * Builds one sequence on target: a rise joined with a rotation, then a Y squash, and a relative X
 * move spanning the whole timeline. The sequence plays four times in yoyo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Sequences : MonoBehaviour
{
    public Transform target;

    private void Start()
    {
        Sequence sequence = DOTween.Sequence();

        // Example 1
        sequence.Append(target.DOMoveY(2.0f, 1));
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        sequence.Append(target.DOScaleY(0.2f, 1));
        // Duration() is read after the two appended one-second steps, so it returns 2.
        sequence.Insert(0.0f, target.DOMoveX(4.0f, sequence.Duration()).SetRelative());

        sequence.SetLoops(4, LoopType.Yoyo);
    }
}
