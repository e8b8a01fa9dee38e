/*
 * Each frame, slides the panel toward vDown when Chip is true, else vUp, closing a Speed*deltaTime
 * share of the gap so it eases to a stop.
 */
using UnityEngine;

namespace Assets.Games.VideoPokerGame.Scripts.Interface
{
    public class ChipsPanelVideoPoker : MonoBehaviour
    {
        public bool Chip = true;
        public float Speed = 5f;
        public Vector3 vUp = new Vector3(-3.16f, -2.76f, 0);
        public Vector3 vDown = new Vector3(-3.16f, -4.45f, 0);

        void Update()
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Chip ? vDown : vUp, Time.deltaTime * Speed);
        }
    }
}
