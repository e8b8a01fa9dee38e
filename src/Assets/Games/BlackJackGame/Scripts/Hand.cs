/*
 * Keeps one blackjack hand. Add places each dealt card to the right of the previous one under
 * CardSpown, adds its points to Sum and shows Sum in Scores. Reset destroys the cards and returns
 * the hand to its empty state. Aces first count 11 when that keeps Sum at 21 or less; otherwise
 * they count 1 and are marked IsLess.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.BlackJackGame.Scripts
{
    public class Hand : MonoBehaviour
    {
        /// <summary>
        /// Moves right as the hand grows. Its start position is captured in Start so that Reset can
        /// put it back.
        /// </summary>
        public Transform ScoreSprite;

        /// <summary>
        /// Set once the ace correction in Add has run, so that correction runs at most once per
        /// hand until Reset clears it.
        /// </summary>
        private bool _isSubstract;
        /// <summary>
        /// Running x offset from CardSpown, grown by OffsetPerCard for each card added.
        /// </summary>
        public float PrevPosition;

        public bool IsStand;
        public bool IsDouble;

        public Text Scores;
        public List<GameCard> Cards = new List<GameCard>();

        public Transform CardSpown;

        public float OffsetPerCard = 0.9f;

        private Vector3 firstScorePosition;

        public Hand()
        {
            Bet = 0;
            Sum = 0;
        }

        void Start()
        {
            if (ScoreSprite)
                firstScorePosition = ScoreSprite.position;
        }

        public int Bet { get; set; }

        public void Add(GameCard card, bool isOpen)
        {
            // Cards.Count is read before the new card is added, so the score sprite shifts from
            // the fourth card on.
            if (ScoreSprite && Cards.Count > 2)
                ScoreSprite.position += new Vector3(25, 0, 0);
            PrevPosition = PrevPosition + OffsetPerCard;
            var cardPosition = CardSpown.transform.position;
            cardPosition.x += PrevPosition;
            card.transform.parent = CardSpown.transform;
            card.transform.position = cardPosition;
            card.IsOpen = isOpen;
            Cards.Add(card);
            if (card.Value == 1)
            {
                if (Sum + 11 <= 21)
                {
                    Sum = Sum + 11;
                    card.IsLess = false;
                }
                else
                {
                    Sum = Sum + 1;
                    card.IsLess = true;
                }
            }
            else if (card.Value > 10 && card.Value < 14)
            {
                // Card values 11 to 13 count as 10.
                Sum = Sum + 10;
            }
            else
            {
                Sum = Sum + card.Value;
            }

            // Every ace not marked IsLess takes 10 off here. Example: an ace counted 11 plus a 9
            // gives 20; a 5 then makes 25, and subtracting 10 for the ace gives 15.
            if (Sum > 21 && !_isSubstract)
            {

                foreach (var gameCard in Cards)
                {
                    if (gameCard.Value != 1) 
                        continue;
                    if (gameCard.IsLess) continue;
                    Sum = Sum - 10;
                    _isSubstract = true;
                }
            }
            Scores.text = Sum.ToString();
        }
        public int Sum { get; set; }

        public void Reset()
        {
            PrevPosition = 0;

            Cards.ForEach((card) => { Destroy(card.gameObject); });
            Cards.Clear();
            Sum = 0;
            Bet = 0;
            Scores.text = string.Empty;
            _isSubstract = false;
            if (ScoreSprite)
            {
                ScoreSprite.position = firstScorePosition;
            }
        }

        public void AddBet(int bet)
        {
            Bet += bet;
        }
    }
}
