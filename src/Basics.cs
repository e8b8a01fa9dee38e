/*
 * Shows two DOTween ways to animate: the DOMove shortcut on cubeA and a generic DOTween.To with
 * getter and setter on cubeB. Each moves by (-2,2,0) relative and yoyos forever.
 */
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
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

      //  Animation
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative() // Animation relative
            .SetLoops(-1, LoopType.Yoyo);
    } 
} 
