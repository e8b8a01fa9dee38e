/*
 * Toggles which betting buttons are visible by swapping paired buttons: check with call, and raise
 * with all-in, so that one button of each pair shows.
 */
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    public class ControlPanel : MonoBehaviour
    {
        public GameObject ControllsContainerGo;
        public GameObject CheckButtonGo;
        public GameObject CallButtonGo;
        public GameObject AllInButtonGo;
        public GameObject RaiseButtonGo;
        public GameObject FoldButtonGo;

        public void SetActiveCallButton(bool value)
        {
            this.CheckButtonGo.SetActive(!value);
            this.CallButtonGo.SetActive(value);
        }

        /// <summary>
        /// Showing all-in also hides call, and hiding all-in does not bring call back. Call
        /// reappears only through SetActiveCallButton, so calling that after this method shows call
        /// again.
        /// </summary>
        public void SetActiveAllInButton(bool value)
        {
            this.RaiseButtonGo.SetActive(!value);
            this.AllInButtonGo.SetActive(value);
            if (value)
            {
                this.CallButtonGo.SetActive(false);
            }
        }

        /// <summary>
        /// Opening the controls also closes the quick-bet panel; closing them leaves that panel as
        /// it is.
        /// </summary>
        public void SetActiveContainer(bool value)
        {
            this.ControllsContainerGo.SetActive(value);
            if (value)
            {
                GamePokerController.Instance.PlayersController.RaisePanel.FastBetPanel.SetActive(false);
            }
        }
    }
}
