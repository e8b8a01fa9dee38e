/*
 * Checks the video poker hand rater by building five card components from "value/suit" text and
 * passing them to CheckCards on a fresh data component. The cases cover each CardCombo from None
 * to Flush_Royal, including the jacks-or-better cutoff and both ace-low and ace-high straights.
 */
using System.Linq;
using Assets.Games.VideoPokerGame.Scripts;
using Assets.Games.VideoPokerGame.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    public class VideoPokerHandTests : EngineTest
    {
        /// <summary>Cards as value (1 ace .. 13 king) and suit (0..3): "1/0, 13/0".</summary>
        private static CardCombo Check(string hand)
        {
            var rules = new GameObject("Data").AddComponent<StaticDataVideoPoker>();
            var cards = hand.Split(',').Select(c => c.Trim().Split('/')).Select(p =>
            {
                var go = new GameObject("Card");
                go.AddComponent<AudioSource>();
                var card = go.AddComponent<GameCardVideoPoker>();
                // Create takes the suit first and the value second, the reverse of the order in
                // the text.
                card.Create(int.Parse(p[1]), int.Parse(p[0]));
                return card;
            }).ToArray();
            return rules.CheckCards(cards);
        }

        [Theory]
        [InlineData("2/0, 5/1, 7/2, 9/3, 12/0", CardCombo.None)]
        [InlineData("10/0, 10/1, 7/2, 9/3, 12/0", CardCombo.None)]
        [InlineData("11/0, 11/1, 7/2, 9/3, 2/0", CardCombo.Pair_jacks)]
        [InlineData("12/0, 12/1, 7/2, 9/3, 2/0", CardCombo.Pair_queens)]
        [InlineData("13/0, 13/1, 7/2, 9/3, 2/0", CardCombo.Pair_kings)]
        [InlineData("1/0, 1/1, 7/2, 9/3, 2/0", CardCombo.Pair_aces)]
        [InlineData("3/0, 3/1, 7/2, 7/3, 2/0", CardCombo.Two_pair)]
        [InlineData("3/0, 3/1, 3/2, 7/3, 2/0", CardCombo.Three)]
        [InlineData("1/0, 2/1, 3/2, 4/3, 5/0", CardCombo.Straight)]
        [InlineData("10/0, 11/1, 12/2, 13/3, 1/0", CardCombo.Straight)]
        [InlineData("2/2, 5/2, 7/2, 9/2, 12/2", CardCombo.Flush)]
        [InlineData("3/0, 3/1, 3/2, 7/3, 7/0", CardCombo.Full_house)]
        [InlineData("3/0, 3/1, 3/2, 3/3, 7/0", CardCombo.Four)]
        [InlineData("5/1, 6/1, 7/1, 8/1, 9/1", CardCombo.Straigh_flush)]
        [InlineData("10/3, 11/3, 12/3, 13/3, 1/3", CardCombo.Flush_Royal)]
        public void RatesEachHand(string hand, CardCombo combo)
        {
            Assert.Equal(combo, Check(hand));
        }
    }
}
