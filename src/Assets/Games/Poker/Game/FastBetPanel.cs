/*
 * Shows three preset bet amounts and copies the chosen one into the raise panel as the current
 * raise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.Poker.Game
{
    public class FastBetPanel : MonoBehaviour
    {
        public Text[] BetTexts;

        public void SetActive(bool value)
        {
            this.gameObject.SetActive(value);
        }

        /// <summary>
        /// Writes a preset as text. The SetBet handlers parse that text back, so int.Parse throws
        /// if a slot is read before SetValue has filled it with a number.
        /// </summary>
        public void SetValue(int id, int value)
        {
            this.BetTexts[id].text = value.ToString();
        }

        /// <summary>
        /// SetBet25, SetBet50 and SetBet75 read slots 0, 1 and 2. Each stores the parsed number as
        /// the current raise and refreshes the raise label from it.
        /// </summary>
        public void SetBet25()
        {
            GamePokerController.Instance.PlayersController.RaisePanel.CurRaise = int.Parse(this.BetTexts[0].text);
            GamePokerController.Instance.PlayersController.RaisePanel.SetRaiseText(
              GamePokerController.Instance.PlayersController.RaisePanel.CurRaise);
        }

        public void SetBet50()
        {
            GamePokerController.Instance.PlayersController.RaisePanel.CurRaise = int.Parse(this.BetTexts[1].text);
            GamePokerController.Instance.PlayersController.RaisePanel.SetRaiseText(
              GamePokerController.Instance.PlayersController.RaisePanel.CurRaise);
        }

        public void SetBet75()
        {
            GamePokerController.Instance.PlayersController.RaisePanel.CurRaise = int.Parse(this.BetTexts[2].text);
            GamePokerController.Instance.PlayersController.RaisePanel.SetRaiseText(
              GamePokerController.Instance.PlayersController.RaisePanel.CurRaise);
        }
    }
}
