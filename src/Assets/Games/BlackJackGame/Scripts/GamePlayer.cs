using System.Collections.Generic;
using Assets.Games.BlackJackGame.Scripts.Data;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.BlackJackGame.Scripts {
    /// <summary> 
    /// Класс для управление картами, раздача,
    /// Хранит данные по ставкам и картам
    /// Проверка на сумму более или равно 21
    /// Сплит, проверка на равенство карт в руке
    /// также обработка минимальной ставки 2
    /// контроллит переход хода.    
    /// </summary>
    public class GamePlayer : MonoBehaviour {
        public Text BetText;
        public Image ChipsImage;
        /// <summary>
        /// Hands[0] is the main hand and Hands[1] holds the split hand; settlement assumes at least
        /// two hands exist.
        /// </summary>
        public List<Hand> Hands = new List<Hand>();
        public int CurrentHand;

        public bool IsSplit { get; set; }

        public GamePlayer() {
            IsSplit = false;
        }

        public void AddCardToHand(GameCard card, bool isOpen) {
            Hands[CurrentHand].Add(card, isOpen);
        }

        public void ResetGame() {
            Hands.ForEach(delegate(Hand hand) {
                hand.Reset();
            });
            IsSplit = false;
            CurrentHand = 0;
        }

        public void Split() {
            IsSplit = true;
            // Moves the second card to Hands[1] with the same bet, then recomputes the first
            // hand's sum from its single remaining card: an ace counts 11, values 11–13 count 10,
            // others their face value.
            Hands[1].Add(Hands[0].Cards[1], true);
            transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            Hands[1].Bet = Hands[0].Bet;
            Hands[0].Cards.RemoveAt(1);
            if (Hands[0].Cards[0].Value == 1) {
                Hands[0].Sum = 11;
            }
            else if (Hands[0].Cards[0].Value > 10 && Hands[0].Cards[0].Value < 14) {
                Hands[0].Sum = 10;
            }
            else {
                Hands[0].Sum = Hands[0].Cards[0].Value;
            }
            Hands[0].Scores.text = Hands[0].Sum.ToString();
            // Points the next card on the first hand at the second slot.
            Hands[0].PrevPosition = 0.8f;
        }

        public void Double() {
            Hands[CurrentHand].IsDouble = true;
            AddBet(Hands[CurrentHand].Bet);
        }

        public void AddBet(int bet) {
            GameObject.Find("HitSnd").GetComponent<AudioSource>().Play();
            // The chips sprite is keyed by the amount just added, not by the running total; an
            // amount with no chip of its own keeps the sprite shown.
            Sprite sprite;
            if (DataBlackJack.Instance.Sprites.TryGetValue(bet + string.Empty, out sprite)) ChipsImage.sprite = sprite;
            Hands[CurrentHand].AddBet(bet);
            BetText.text = Hands[CurrentHand].Bet.ToString();
        }

        public void SetBet() {
            GameObject.Find("DownSnd").GetComponent<AudioSource>().Play();
            ChipsImage.sprite = DataBlackJack.Instance.Sprites[DataBlackJack.Instance.MinBet + string.Empty];
            Hands[CurrentHand].Bet = DataBlackJack.Instance.MinBet;
            BetText.text = Hands[CurrentHand].Bet.ToString();
        }
    }
}
