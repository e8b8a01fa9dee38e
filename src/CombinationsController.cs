/*
 * Ranks a poker hand from a player's cards plus the board cards. CheckCombinations resets every
 * result field and merges both lists. It then builds value counts, equal-value groups, straight
 * data, flush data and suited-straight data, because the rank checks read only those fields. The
 * nine Check methods run from pair up to royal flush, and each one changes curCombinationRange
 * only when it matches, so the last match, the highest hand, wins. Card values index 0 to 12 with
 * the ace at 12, and -1 marks any result that was not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Games.Poker.Game;
using UnityEngine;

public class CombinationsController : MonoBehaviour
{
    /// <summary>
    /// Hand rank from 0 (high card) to 9 (royal flush), or -1 before the checks run.
    /// </summary>
    public int curCombinationRange = -1;
    /// <summary>
    /// Written by several steps in order. FindEqualsCard leaves the highest value seen two or more
    /// times, FindStreet overwrites it with a straight's top, and CheckFiveCardOneSuit overwrites
    /// it with the flush suit's highest card, so the last step that found something decides the
    /// value.
    /// </summary>
    public int curCombinationCardValue = -1;
    /// <summary>
    /// Every card's value, highest first; filled by FindStreet.
    /// </summary>
    public int[] maxCardsValue;

    public List<Card> cards = new List<Card>();

    public bool isFiveCardOneSuit;
    public int fourEqualsCardValueId = -1;
    public int[] fiveCardsOneSuit;
    public int[] threeEqualsCardValueIds;
    public int[] twoEqualsCardValueIds;
    public int highCard = -1;

    private int[] suitCounts;
    private int[] equalsCardValueCount;
    private int threeCount;
    private int twoCount;
    /// <summary>
    /// Top value of the highest straight, 3 for an ace-low one, or -1 if there is none.
    /// </summary>
    public int streetStartCardValue = -1;
    private int[] streets;
    private int suitedStreetTop = -1;

    public void CheckCombinations(List<Card> playerCards, List<Card> deckCards)
    {
        cards.Clear();

        this.curCombinationRange = -1;
        this.curCombinationCardValue = -1;
        this.isFiveCardOneSuit = false;
        this.fourEqualsCardValueId = -1;
        this.highCard = -1;
        this.streetStartCardValue=-1;
        this.fiveCardsOneSuit = new int[5] {-1,-1,-1,-1,-1};
        this.threeEqualsCardValueIds = new int[2]{-1,-1};
        this.twoEqualsCardValueIds = new int[3]{-1,-1,-1};

        cards.AddRange(playerCards);
        cards.AddRange(deckCards);

        // These steps must run before the rank checks, because the pair, trip, quad and straight
        // checks read only the fields filled here.
        this.CalculateCountEqualsCardValue();
        this.FindEqualsCard();
        this.FindStreet();

        this.isFiveCardOneSuit = this.CheckFiveCardOneSuit();
        this.suitedStreetTop = this.FindSuitedStreet();

        // Starts at high card. Each later check overwrites the rank only when it matches, so the
        // checks must stay in ascending order.
        this.curCombinationRange = 0;
        this.CheckPair();
        this.CheckTwoPair();
        this.CheckThreeOfAKind();
        this.CheckStraight();
        this.CheckFlush();
        this.CheckFullHouse();
        this.CheckFourOfAKind();
        this.CheckStraightFlush();
        this.CheckRoyalFlush();
    }

    /// <summary>
    /// Counts cards per suit (cast to index 0-3) and stops at the first suit to reach five,
    /// recording that suit's highest value. fiveCardsOneSuit then gets that suit's five highest
    /// values, in descending order.
    /// </summary>
    private bool CheckFiveCardOneSuit()
    {
        int suitId = -1;
        bool checkIs = false;

        this.suitCounts = new int[4];
        for (int i = 0; i < this.cards.Count; i++)
        {
            this.suitCounts[(int) this.cards[i].suit]++;
            if (this.suitCounts[(int) this.cards[i].suit] < 5)
            {
                continue;
            }

            this.curCombinationCardValue =
              (int)
              this.cards.FindAll(c =>
                c.suit == this.cards[i].suit).OrderByDescending(a => a.value).First()
                .value;
            suitId = (int)this.cards[i].suit;
            checkIs = true;
            break;
        }

        if (!checkIs)
        {
            return false;
        }

        List<Card> fiveSuits = new List<Card>();

        for (int i = 0; i < this.cards.Count; i++)
        {
            if ((int) this.cards[i].suit == suitId)
            {
                fiveSuits.Add(this.cards[i]);
            }
        }

        List<Card> fiveOneSuitOrdered = fiveSuits.OrderByDescending(a => a.value).ToList();

        for (int i = 0; i < 5 && i < fiveSuits.Count; i++)
        {
            this.fiveCardsOneSuit[i] = (int) fiveOneSuitOrdered[i].value;
        }

        return true;
    }

    /// <summary>
    /// Counts cards per value index; e.g. values 5, 5, 9 give counts[5] = 2 and counts[9] = 1.
    /// </summary>
    private void CalculateCountEqualsCardValue()
    {
        this.equalsCardValueCount = new int[13];
        for (int i = 0; i < this.cards.Count; i++)
        {
            this.equalsCardValueCount[(int) this.cards[i].value]++;
        }
    }

    /// <summary>
    /// Scans values upward, so later matches overwrite curCombinationCardValue and highCard: both
    /// end at the highest qualifying value. Trips and pairs fill their arrays in ascending order,
    /// with room for two trips and three pairs. A value held four times is not listed as a trip or
    /// a pair.
    /// </summary>
    private void FindEqualsCard()
    {
        this.threeCount = 0;
        this.twoCount = 0;
        for (int i = 0; i < this.equalsCardValueCount.Length; i++)
        {
            if (this.equalsCardValueCount[i] == 4)
            {
                this.curCombinationCardValue = i;
                this.fourEqualsCardValueId = i;
            }
            else if (this.equalsCardValueCount[i] == 3)
            {
                this.curCombinationCardValue = i;
                this.threeEqualsCardValueIds[this.threeCount] = i;
                this.threeCount++;
            }
            else if (this.equalsCardValueCount[i] == 2)
            {
                this.curCombinationCardValue = i;
                this.twoEqualsCardValueIds[this.twoCount] = i;
                this.twoCount++;
            }
            else if (this.equalsCardValueCount[i] == 1)
            {
                this.highCard = i;
            }
        }
    }

    /// <summary>
    /// Also runnable from the inspector's context menu.
    /// </summary>
    [ContextMenu("FindStreet")]
    private void FindStreet()
    {
        List<Card> cardsInOrder = this.cards.OrderByDescending(a => a.value).ToList();
        bool isAceStreet = false;

        this.maxCardsValue = new int[cardsInOrder.Count];
        for (int i = 0; i < cardsInOrder.Count; i++)
        {
            this.maxCardsValue[i] = (int) cardsInOrder[i].value;
        }

        // The ace-low straight is checked by value names before duplicates are removed: the
        // highest card must be the ace, and four more named values must all be present.
        if (cardsInOrder.First().value.ToString() == "a")
        {
            if (cardsInOrder.Find(a => a.value.ToString() == "c2") != null)
            {
                if (cardsInOrder.Find(a => a.value.ToString() == "c3") != null)
                {
                    if (cardsInOrder.Find(a => a.value.ToString() == "c4") != null)
                    {
                        if (cardsInOrder.Find(a => a.value.ToString() == "c5") != null)
                        {
                            // For the wheel the top card is the five, stored as 3.
                            this.curCombinationCardValue = 3;
                            isAceStreet = true;
                        }
                    }
                }
            }
        }

        // Removes repeated values from the back until each value appears once, so five consecutive
        // entries always mean five distinct values.
        for (int i = (cardsInOrder.Count - 1); i >= 0; i--)
        {
            if (cardsInOrder.FindAll(a => a.value == cardsInOrder[i].value).Count > 1)
            {
                cardsInOrder.Remove(cardsInOrder[i]);
            }
        }

        // A window of five entries is a straight when each step is exactly one lower, and the
        // first window found is the highest. E.g. 11, 10, 9, 8, 7, 3 matches at i = 0 and sets
        // streetStartCardValue to 11.
        for (int i = 0; i < cardsInOrder.Count - 4; i++)
        {
            if ((int) cardsInOrder[i + 1].value - (int) cardsInOrder[i].value == -1
                && (int) cardsInOrder[i + 2].value - (int) cardsInOrder[i].value == -2
                && (int) cardsInOrder[i + 3].value - (int) cardsInOrder[i].value == -3
                && (int) cardsInOrder[i + 4].value - (int) cardsInOrder[i].value == -4)
            {
                this.streetStartCardValue = (int) cardsInOrder[i].value;
                break;
            }
        }

        if (this.streetStartCardValue != -1)
        {
            // The start value is the straight's top card.
            this.curCombinationCardValue = this.streetStartCardValue;
        }
        else
        {
            if (isAceStreet)
            {
                // The wheel's top card is the five (3), so it ranks below every other straight.
                this.streetStartCardValue = 3;
            }
        }
    }

    private void CheckRoyalFlush()
    {
        // Requires a straight up to the ace (12) within the flush suit.
        if (!(this.isFiveCardOneSuit && this.suitedStreetTop == 12))
        {
            return;
        }

        this.curCombinationRange = 9;
    }

    private void CheckStraightFlush()
    {
        // Any straight within the flush suit other than the ace-high one.
        if (!(this.isFiveCardOneSuit && this.suitedStreetTop != 12 && this.suitedStreetTop != -1))
        {
            return;
        }

        this.curCombinationRange = 8;
    }

    /// <summary>
    /// The top card of the highest straight among the cards of the suit that holds five or more,
    /// 3 for the wheel, or -1.
    /// </summary>
    private int FindSuitedStreet()
    {
        // Only the first suit with five or more cards is examined.
        var suited = this.cards.GroupBy(c => c.suit).FirstOrDefault(g => g.Count() >= 5);
        if (suited == null)
        {
            return -1;
        }

        var values = suited.Select(c => (int) c.value).ToList();
        // Tries each top from the ace down to the lowest five-card run. E.g. suited values 12, 3,
        // 2, 1, 0 match no top here and fall through to the ace-low check, which returns 3.
        for (int top = 12; top >= 4; top--)
        {
            if (Enumerable.Range(top - 4, 5).All(values.Contains))
            {
                return top;
            }
        }

        return values.Contains(12) && Enumerable.Range(0, 4).All(values.Contains) ? 3 : -1;
    }

    private void CheckFourOfAKind()
    {
        if (this.fourEqualsCardValueId == -1)
        {
            return;
        }

        this.curCombinationRange = 7;
    }

    private void CheckFullHouse()
    {
        // Needs a trip and a separate pair, or a second trip that gives the pair.
        if (this.threeEqualsCardValueIds[0] == -1 || (this.twoEqualsCardValueIds[0] == -1 && this.threeEqualsCardValueIds[1] == -1))
        {
            return;
        }

        this.curCombinationRange = 6;
    }

    private void CheckFlush()
    {
        if (!this.isFiveCardOneSuit)
        {
            return;
        }

        this.curCombinationRange = 5;
    }

    private void CheckStraight()
    {
        if (this.streetStartCardValue == -1)
        {
            return;
        }

        this.curCombinationRange = 4;
    }

    private void CheckThreeOfAKind()
    {
        if (this.threeEqualsCardValueIds[0] == -1)
        {
            return;
        }

        this.curCombinationRange = 3;
    }

    private void CheckTwoPair()
    {
        // Counts only values held exactly twice, so a trip does not count as a pair here.
        if (this.twoCount < 2)
        {
            return;
        }

        this.curCombinationRange = 2;
    }

    private void CheckPair()
    {
        if (this.twoCount < 1)
        {
            return;
        }

        this.curCombinationRange = 1;
    }
}

/// <summary>
/// Serializable record of one hand's result, with the same fields that CheckCombinations fills.
/// </summary>
[Serializable]
public class CombinationValue
{
    public int ownerId;
    public int range;
    public int cardValue;
    public int fourEqualsCardValueId = -1;
    public int[] fiveCardsOneSuit;
    public int[] threeEqualsCardValueIds;
    public int[] twoEqualsCardValueIds;

    public int streetStartCardValue = -1;

    /// <summary>
    /// Sets every index field and array slot to -1, matching the reset in CheckCombinations, so
    /// unfilled slots read as not found.
    /// </summary>
    public CombinationValue()
    {
        this.fourEqualsCardValueId = -1;
        this.streetStartCardValue = -1;
        this.threeEqualsCardValueIds = new int[2]{-1,-1};
        this.twoEqualsCardValueIds = new int[3]{-1,-1,-1};
        this.fiveCardsOneSuit = new int[5] {-1,-1,-1,-1,-1};
    }
};
