/*
 * Builds a 52-card deck of GameCard instances, shuffles it, and stacks the cards under this
 * object. Push places each card face down, offset a little further along x, so the pile looks
 * layered. Pop returns the card pushed last. Clear empties the stack but leaves the card objects
 * in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Games.BlackJackGame.Scripts
{
    public class DeckController : MonoBehaviour
    {
        private const float OffsetPerCard = 0.003f;
          
        public GameCard CardPrefabs;
        private readonly Stack _deck = new Stack();

        public void CreateDeck()
        {
            List<GameCard> cardDeck = new List<GameCard>();

            for (var i = 0; i < 4; i++)
            {
                for (var j = 0; j < 13; j++)
                {
                    var card = Instantiate(CardPrefabs);
                    card.name = j + " " + i;
                    // Create receives 1-based values: the outer counter as 1..4 and the inner
                    // counter as 1..13.
                    card.Create(i + 1, j + 1);
                    cardDeck.Add(card);
                }
            }

            ShuffleDeck(cardDeck);

            foreach (var card in cardDeck)
            {
                Push(card);
            }
        }

        /// <summary>
        /// Each slot takes a random card from those still left and removes it, which gives a
        /// uniform permutation. The emptied list is then refilled in the new order.
        /// </summary>
        static void ShuffleDeck(List<GameCard> cardDeck)
        {
            var n = cardDeck.Count;
            var shuffled = new GameCard[n];
            for (var i = 0; i < n; i++)
            {
                var id = Random.Range(0, cardDeck.Count);
                shuffled[i] = cardDeck[id];
                cardDeck.RemoveAt(id);
            }

            cardDeck.AddRange(shuffled);
        }

        public void Push(GameCard card)
        {
            _deck.Push(card);
            Vector3 pos = gameObject.transform.position;
            // The offset uses the count after the push, so card 1 sits 0.003 from the deck origin
            // and card 52 sits 0.156 from it.
            pos.x += _deck.Count * OffsetPerCard;

            card.transform.SetParent(transform);
            card.transform.localScale = Vector3.one;
            card.transform.position = pos;
            card.IsOpen = false;
        }

        public GameCard Pop()
        {
            // The non-generic Stack throws InvalidOperationException when empty, so check Count
            // before calling this.
            return (GameCard)_deck.Pop();
        }

        public int Count()
        {
            return _deck.Count;
        }

        public void Clear()
        {
            _deck.Clear();
        }
    }
}
