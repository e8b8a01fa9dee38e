using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Sequences : MonoBehaviour
{
    public Transform target;

    private void Start()
    {
        Sequence sequence = DG.Tweening.DOTween.Sequence();

        // Example 1
        sequence.Append(DG.Tweening.ShortcutExtensions.DOMoveY(target, 2.0f, 1));
        // Join runs the rotation alongside the preceding move instead of after it.
        sequence.Join(DG.Tweening.ShortcutExtensions.DORotate(target, new Vector3(0, 135, 0), 1));
        sequence.Append(DG.Tweening.ShortcutExtensions.DOScaleY(target, 0.2f, 1));
        // Inserted at time 0 and spanning the whole current duration, so the sideways move
        // overlaps every earlier step.
        sequence.Insert(0.0f, DG.Tweening.TweenSettingsExtensions.SetRelative(DG.Tweening.ShortcutExtensions.DOMoveX(target, 4.0f, sequence.Duration())));

        // The sequence plays 4 times with yoyo, so it ends back at its starting state.
        DG.Tweening.TweenSettingsExtensions.SetLoops(sequence, 4, DG.Tweening.LoopType.Yoyo);
    }
}
