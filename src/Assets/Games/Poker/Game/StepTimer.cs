using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// The turn timer. It empties the active seat's TimerImage over the given seconds of game time
    /// and raises OnTimerEnd when it runs out, unless isNeedStopTimer was set meanwhile. Each
    /// StartTimer call replaces the running count.
    /// </summary>
    public class StepTimer : MonoBehaviour
    {
        public event Action OnTimerEnd;
        public bool isNeedStopTimer;

        public void StartTimer(int seconds)
        {
            StopAllCoroutines();
            StartCoroutine(TimerCoroutine(seconds));
        }

        private IEnumerator TimerCoroutine(float seconds)
        {
            PlayersPokerController players = GamePokerController.Instance.PlayersController;
            Image timerImage = players.CurPlayers[players.CurActivePlayerId].TimerImage;
            for (float left = seconds; left > 0; left -= Time.deltaTime)
            {
                if (isNeedStopTimer)
                {
                    yield break;
                }
                timerImage.fillAmount = left / seconds;
                yield return null;
            }
            if (!isNeedStopTimer && OnTimerEnd != null)
            {
                OnTimerEnd();
            }
        }
    }
}
