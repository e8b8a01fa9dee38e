/*
 * Checks how the poker combination controllers rank hands by building cards from short text and
 * comparing the rank number each controller reports. Cards parses the text into Card objects, and
 * Check runs hole and board cards through CheckCombinations on a fresh component and returns it
 * for assertions. The expected ranks run from 0 for high card up to 9 for a royal flush.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Games.Poker.Game;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    public class PokerHandTests : EngineTest
    {
        /// <summary>Cards written as value and suit letter: "a s", "c10 h", "c2 d".</summary>
        internal static List<Card> Cards(string text)
        {
            // Each entry is "value suit". The suit letter's position in "cdhs" becomes the suit
            // number, and the value word is parsed by enum name, so "c10 h" gives CardValue.c10
            // with suit 2. Trim drops the space after each comma. A letter outside "cdhs" gives
            // suit -1.
            return text.Split(',').Select(c => c.Trim().Split(' '))
                .Select(p => new Card((Suit)"cdhs".IndexOf(p[1]), (CardValue)System.Enum.Parse(typeof(CardValue), p[0]), null)).ToList();
        }

        private static CombinationsController Check(string hole, string board)
        {
            var controller = new GameObject("Combinations").AddComponent<CombinationsController>();
            controller.CheckCombinations(Cards(hole), Cards(board));
            return controller;
        }

        [Theory]
        [InlineData("c2 c, c7 d", "c9 h, j s, k c, c4 d, c5 h", 0)]
        [InlineData("j c, j d", "c9 h, c2 s, k c, c4 d, c5 h", 1)]
        [InlineData("j c, j d", "c9 h, c9 s, k c, c4 d, c5 h", 2)]
        [InlineData("j c, j d", "j h, c9 s, k c, c4 d, c5 h", 3)]
        [InlineData("c6 c, c7 d", "c8 h, c9 s, c10 c, c2 d, k h", 4)]
        [InlineData("a c, c2 d", "c3 h, c4 s, c5 c, j d, k h", 4)]
        [InlineData("c2 h, c7 h", "c9 h, j h, k h, c4 d, c5 c", 5)]
        [InlineData("j c, j d", "j h, c9 s, c9 c, c4 d, c5 h", 6)]
        [InlineData("j c, j d", "j h, c9 s, c9 c, c9 d, c5 h", 6)]
        [InlineData("c6 s, c7 d", "c8 s, c9 s, c10 h, c2 s, k s", 5)]
        [InlineData("c10 s, j d", "q s, k s, a s, c2 s, c3 h", 5)]
        [InlineData("j c, j d", "j h, j s, c9 c, c4 d, c5 h", 7)]
        [InlineData("c6 s, c7 s", "c8 s, c9 s, c10 s, c2 d, k h", 8)]
        [InlineData("c10 s, j s", "q s, k s, a s, c2 d, c3 h", 9)]
        public void RanksEachHand(string hole, string board, int rank)
        {
            Assert.Equal(rank, Check(hole, board).curCombinationRange);
        }

        [Theory]
        [InlineData(null, "a s, k s, q s", 9)]
        [InlineData("k d, k h", "k c, c2 h, c7 d", 7)]
        [InlineData(null, "k c, c2 h, c7 d", 3)]
        [InlineData("c9 d, c4 h", "k c, c2 h, c7 d, j s, c5 c", 0)]
        public void RatesTheBestHandTheCardsToComeCanMake(string hole, string board, int rank)
        {
            // This controller rates the best hand the remaining cards could still complete. Hole
            // cards may be null, and a full five-card board leaves nothing to come, so the 9-4
            // case expects plain high card.
            var controller = new GameObject("Possible").AddComponent<PossibleCombinationsController>();
            controller.CheckCombinations(hole == null ? null : Cards(hole), Cards(board));
            Assert.Equal(rank, controller.curCombinationRange);
        }

        [Fact]
        public void KeepsTheHighestCardsForKickers()
        {
            var hand = Check("a c, c2 d", "c9 h, j s, k c, c4 d, c5 h");
            // All seven value indexes, sorted high to low, where a two is 0: ace 12, king 11, jack
            // 9, nine 7, five 3, four 2, two 0.
            Assert.Equal(new[] { 12, 11, 9, 7, 3, 2, 0 }, hand.maxCardsValue);
        }
    }
}
