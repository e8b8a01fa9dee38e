using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    private void Start()
    {
        // Init DOTween
        DG.Tweening.DOTween.Init(false, true, DG.Tweening.LogBehaviour.ErrorsOnly);

      //  Animation
        DG.Tweening.ShortcutExtensions.DOMove(cubeA,new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, DG.Tweening.LoopType.Yoyo);

        // Same relative yoyo motion as cube A, built with the generic getter/setter form.
        DG.Tweening.DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative() // Animation relative
            .SetLoops(-1, DG.Tweening.LoopType.Yoyo);
    } 
} 
