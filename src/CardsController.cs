/*
 * Builds a shuffled 52-card deck from sprites and deals cards out of it by removing them. Init
 * must run before any dealing. GetCard takes a random remaining card, and GetCardForTutorial
 * removes a chosen suit and value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class Card
{
    public Suit suit;
    public CardValue value;
    public Sprite sprite;

    public Card(Suit suit, CardValue value, Sprite sprite)
    {
        this.suit = suit;
        this.value = value;
        this.sprite = sprite;
    }
}

public class CardsController : MonoBehaviour 
{
    public Sprite[] cardsSprites;

    public List<Card> cards = new List<Card>();
    int suitCount = 4;
    int cardValueCount = 13;

    public void Init()
    {
        SetCards();
    }

    void SetCards()
    {
        cards.Clear();
        for (int i = 0; i < suitCount; i++)
        {
            for (int j = 0; j < cardValueCount; j++)
            {
                // Sprites are read at suit times 13 plus value, so cardsSprites needs all 52
                // ordered by suit, then value. For example, suit 1 value 3 uses sprite 16.
                cards.Add(new Card((Suit)i, (CardValue)j, cardsSprites[i * cardValueCount + j]));
            }
        }
        for (int i = 0; i < cards.Count; i++)
        {
            // Each position swaps with a random one, possibly itself.
            int newPos = Random.Range(0, cards.Count);
            Card tmp = cards[newPos];
            cards[newPos] = cards[i];
            cards[i] = tmp;
        }
    }

    public Card GetCard()
    {
        // Fails once the deck is empty, because index 0 is then out of range.
        var card = cards[Random.Range(0, cards.Count)];
        cards.Remove(card);
        return card;
    }

    public Card GetCardForTutorial(Card card)
    {
        // Returns null when that card was already dealt.
        var currentCard = (from target in cards where target.suit == card.suit && target.value == card.value select target).FirstOrDefault();
        cards.Remove(currentCard);
        return currentCard;
    }
}
