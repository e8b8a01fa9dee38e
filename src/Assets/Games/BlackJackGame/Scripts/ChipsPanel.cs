/*
 * Each frame, eases the object's local position toward VDown when Chip is true, or toward VUp when
 * it is false.
 */
using UnityEngine;

namespace Assets.Games.BlackJackGame.Scripts
{
    public class ChipsPanel : MonoBehaviour
    {
        public bool Chip = true;

        public float Speed = 5;

        public Vector3 VUp = new Vector3(-3.16f, -2.76f, 0);
        public Vector3 VDown = new Vector3(-3.16f, -4.45f,  0);
        void Update()
        {
            // Each frame the Lerp covers a deltaTime*Speed share of the gap that is left, so the
            // motion slows as it nears the target.
            transform.localPosition = Vector3.Lerp(transform.localPosition, Chip ? VDown : VUp, Time.deltaTime * Speed);
        }
    }
}
