using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// The raise slider runs from the smallest raise to the whole stack and sets CurRaise; the
    /// quick bets offer the points at 25, 50 and 75 percent of that range.
    /// </summary>
    public class RaisePanel : MonoBehaviour
    {
        public Slider RaiseSlider;
        public Text RaiseText;
        public FastBetPanel FastBetPanel;
        public int CurRaise;

        public void SetActivePanel(bool value)
        {
            this.gameObject.SetActive(value);
        }

        public void SetRaisePanel(int min, int max)
        {
            this.RaiseSlider.onValueChanged.RemoveAllListeners();
            this.RaiseSlider.minValue = min;
            this.RaiseSlider.maxValue = max;
            this.RaiseSlider.value = min;
            this.CurRaise = min;
            this.SetRaiseText(min);
            this.FastBetPanel.SetValue(0, min + (max - min) * 25 / 100);
            this.FastBetPanel.SetValue(1, min + (max - min) * 50 / 100);
            this.FastBetPanel.SetValue(2, min + (max - min) * 75 / 100);
            this.RaiseSlider.onValueChanged.AddListener(value =>
            {
                this.CurRaise = (int)value;
                this.SetRaiseText(this.CurRaise);
            });
        }

        public void SetRaiseText(int value)
        {
            this.RaiseText.text = value.ToString();
        }
    }
}
