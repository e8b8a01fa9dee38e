/*
 * Drives the blackjack table the way a player would, with typed clicks and waits, and checks the
 * stake, the deal, settling and the next round, plus hand scoring, splitting and doubling. Every
 * test begins at table 0 through StartTable and reads the live hands from GameBlackJack.Instanse,
 * with player 0 as the dealer and player 1 as the player. Deals are random, so DealUntil keeps
 * playing rounds until a wanted button appears. The scoring tests skip dealing: they build cards
 * with Card and add them to a hand directly.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Games.BlackJackGame.Scripts;
using Assets.Games.BlackJackGame.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class BlackJackTests : GameTest
    {
        private static GameBlackJack Game
        {
            get { return GameBlackJack.Instanse; }
        }

        /// <summary>
        /// Closes the daily reward popup that a fresh start shows over the menu, then opens table 0
        /// and waits a second for it to load.
        /// </summary>
        private static void StartTable()
        {
            Start();
            Do("click DailyReward/CloseButton", "click BlackJackGameButton", "click BlackJackPanel/Table0/GameButton", "wait 1");
        }

        /// <summary>
        /// Builds a loose card of the given value, so a test can put exact values into a hand
        /// instead of waiting for a random deal.
        /// </summary>
        private static GameCard Card(int value)
        {
            var card = new GameObject("Card").AddComponent<GameCard>();
            card.gameObject.AddComponent<Image>();
            card.Create(1, value);
            return card;
        }

        [Fact]
        public void ARoundTakesTheStakeDealsSettlesAndStartsAgain()
        {
            StartTable();
            // Table 0's minimum of 100 is already staked; Chip25 makes 125, and ClearButton goes
            // back to the minimum, not to zero.
            Assert.Equal("100", Text("Player/BetText"));
            Do("click Chip25");
            Assert.Equal("125", Text("Player/BetText"));
            Do("click ClearButton");
            Assert.Equal("100", Text("Player/BetText"));
            Do("click DealButton", "wait 6");
            var dealer = Game.Players[0].Hands[0];
            var player = Game.Players[1].Hands[0];
            Assert.Equal(2, dealer.Cards.Count);
            // The dealer's second card lies face down with the card-back sprite, while the
            // player's second card is face up.
            Assert.Equal("Cards/CardBack/Suit", dealer.Cards[1].GetComponent<Image>().sprite.name);
            Assert.NotEqual("Cards/CardBack/Suit", player.Cards[1].GetComponent<Image>().sprite.name);
            // The new profile's 500000 plus the daily reward's 100 makes 500100, so 500000 after
            // the deal shows that the 100 stake is already taken.
            Assert.Equal(500000, DataBlackJack.Instance.Money);

            Do("click StandButton", "wait 1.2");
            Assert.True(dealer.Sum >= 17 || player.Sum == 21);
            Assert.True(Shown("StatePanelWin") || Shown("StatePanelLose") || Shown("StatePanelPush"));
            Do("wait 1.5");
            Assert.Equal(40, Data.Exp);
            Assert.Equal(1, Data.AchievemntsData.Achievements[2].Progress);
            Assert.Equal("100", Text("Player/BetText"));
            Assert.True(Shown("DealButton"));
        }

        /// <summary>Plays rounds, standing at once, until the button is offered on the first two cards.</summary>
        private static void DealUntil(string button, params string[] bets)
        {
            // Up to 60 rounds are tried. The bet commands are repeated each round because the bet
            // falls back to the minimum after every settle.
            for (var i = 0; i < 60; i++)
            {
                Do(bets);
                Do("click DealButton", "wait 6");
                if (Shown(button)) return;
                Do("click StandButton", "wait 3");
            }
            Assert.Fail(button + " was never offered");
        }

        [Fact]
        public void DoubleDoublesTheStakeAndTakesOneCard()
        {
            StartTable();
            DealUntil("DoubleButton", "click Chip100");
            var hand = Game.Players[1].Hands[0];
            Assert.Contains(hand.Sum, new[] { 10, 11 });
            var money = DataBlackJack.Instance.Money;
            Do("click DoubleButton");
            // Doubling turns the bet of 200 (minimum 100 plus Chip100) into 400 and takes the
            // extra 200 at once; a second later exactly one card has been added.
            Assert.Equal(400, hand.Bet);
            Assert.Equal(money - 200, DataBlackJack.Instance.Money);
            Do("wait 1");
            Assert.Equal(3, hand.Cards.Count);
            Assert.False(Shown("HitButton"));
        }

        [Fact]
        public void SplitPlaysTwoHands()
        {
            StartTable();
            // No chip is added, so the stake stays at 100 and splitting costs another 100 for the
            // second hand.
            DealUntil("SplitButton");
            var player = Game.Players[1];
            var money = DataBlackJack.Instance.Money;
            Do("click SplitButton", "wait 4");
            Assert.Equal(money - 100, DataBlackJack.Instance.Money);
            Assert.True(player.IsSplit);
            Assert.Equal(2, player.Hands[0].Cards.Count);
            Assert.Equal(100, player.Hands[1].Bet);
            Do("click StandButton", "wait 1");
            Assert.Equal(1, player.CurrentHand);
            Assert.Equal(2, player.Hands[1].Cards.Count);
        }

        [Fact]
        public void EveryFifthRoundShowsAnInterstitial()
        {
            StartTable();
            // The timed interstitial is turned off so it stays out of the count. The console is
            // captured because a shown ad is reported as a line written to it.
            MIBEVO_Show.Instance.show_on_timer = false;
            var output = new System.IO.StringWriter();
            var console = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                for (var i = 1; i <= 5; i++)
                {
                    Do("click DealButton", "wait 6", "click StandButton", "wait 8");
                    // Splitting the output on the message gives one piece more than the number of
                    // messages: none after rounds 1 to 4, exactly one after round 5.
                    Assert.Equal(i < 5 ? 0 : 1, output.ToString().Split("Ad: interstitial shown").Length - 1);
                }
            }
            finally
            {
                System.Console.SetOut(console);
            }
        }

        [Theory]
        [InlineData(new[] { 1, 9 }, 20)]
        [InlineData(new[] { 13, 12 }, 20)]
        [InlineData(new[] { 1, 9, 5 }, 15)]
        [InlineData(new[] { 1, 1 }, 12)]
        [InlineData(new[] { 10, 9, 5 }, 24)]
        public void AHandCountsAcesAndFaceCards(int[] values, int sum)
        {
            StartTable();
            // Hands[1] stays empty without a split, so the added cards are the whole hand. Ace and
            // 9 give 20 with the ace as 11; 13 and 12 count 10 each; ace, 9 and 5 give 15 because
            // 11 would make 25; two aces give 12; 10, 9 and 5 give 24, shown as is.
            var hand = Game.Players[1].Hands[1];
            foreach (var value in values) hand.Add(Card(value), true);
            Assert.Equal(sum, hand.Sum);
            Assert.Equal(sum.ToString(), hand.Scores.text);
        }

        [Theory]
        [InlineData(1, 11)]
        [InlineData(12, 10)]
        [InlineData(8, 8)]
        public void SplitCountsTheCardLeftInTheFirstHand(int value, int sum)
        {
            StartTable();
            var player = Game.Players[1];
            player.Hands[0].Add(Card(value), true);
            player.Hands[0].Add(Card(value), true);
            player.Hands[0].Bet = 100;
            // A split ace counts 11 on its own, a 12 counts 10 and an 8 counts 8. The second hand
            // keeps one card and gets the same bet of 100.
            player.Split();
            Assert.True(player.IsSplit);
            Assert.Equal(sum, player.Hands[0].Sum);
            Assert.Equal(100, player.Hands[1].Bet);
            Assert.Single(player.Hands[1].Cards);
        }

        [Fact]
        public void DoublingTheSecondSplitHandDoublesItsOwnBet()
        {
            StartTable();
            var player = Game.Players[1];
            player.Hands[0].Add(Card(5), true);
            player.Hands[0].Add(Card(5), true);
            player.Hands[0].Bet = 100;
            player.Split();
            // Double acts on the current hand. Hand 0 goes from 100 to 200; then, with CurrentHand
            // set to 1, hand 1 goes from 100 to 200 instead of hand 0 doubling again.
            player.Double();
            player.CurrentHand = 1;
            player.Double();
            Assert.Equal(200, player.Hands[0].Bet);
            Assert.Equal(200, player.Hands[1].Bet);
        }

        [Fact]
        public void TheScoreMarkerMovesWithAFourthCardAndReturnsForTheNextRound()
        {
            StartTable();
            var hand = Game.Players[1].Hands[0];
            var start = hand.ScoreSprite.position;
            // The fourth card moves the score marker 25 units right, and Reset puts it back where
            // it started.
            foreach (var value in new[] { 2, 3, 2, 3 }) hand.Add(Card(value), true);
            Assert.Equal(start.x + 25, hand.ScoreSprite.position.x);
            hand.Reset();
            Assert.Equal(start, hand.ScoreSprite.position);
        }

        [Theory]
        [InlineData(22, 2, 18, 2, 200)]
        [InlineData(21, 2, 21, 2, 100)]
        [InlineData(21, 2, 20, 2, 0)]
        [InlineData(18, 3, 18, 2, 100)]
        [InlineData(18, 3, 19, 3, 200)]
        [InlineData(18, 3, 21, 2, 300)]
        [InlineData(19, 3, 18, 2, 0)]
        public void FinalTimerSettlesEachOutcome(int dealerSum, int dealerCards, int playerSum, int playerCards, int paid)
        {
            StartTable();
            var dealer = Game.Players[0].Hands[0];
            var player = Game.Players[1].Hands[0];
            // All cards are 2s, so only their count matters, and Sum is set directly. On a bet of
            // 100: a dealer bust at 22 pays 200, two two-card 21s push and return 100, a dealer 21
            // against 20 pays nothing, equal 18s push, 19 over 18 pays 200, a player's two-card 21
            // pays 300, and 18 under 19 pays nothing.
            dealer.Cards = Enumerable.Range(0, dealerCards).Select(i => Card(2)).ToList();
            dealer.Sum = dealerSum;
            player.Cards = Enumerable.Range(0, playerCards).Select(i => Card(2)).ToList();
            player.Sum = playerSum;
            player.Bet = 100;
            var money = DataBlackJack.Instance.Money;
            Game.StartCoroutine("FinalTimer");
            Do("wait 1.2");
            Assert.Equal(money + paid, DataBlackJack.Instance.Money);
        }

        [Fact]
        public void EachVisitStartsFromTheProfileGoldAndTheTablesMinimum()
        {
            StartTable();
            // The level is raised before leaving so that table 1 can be entered. The table then
            // takes its money from the profile's new gold, and the bet resets to table 1's minimum
            // of 500.
            Data.CurrentLvl = 2;
            Do("click ExitGameButton", "wait 1");
            Data.Gold = 400000;
            Do("click BlackJackPanel/Table1/GameButton", "wait 1");
            Assert.Equal("400000", Text("BlackJack/Money"));
            Assert.Equal("500", Text("Player/BetText"));
        }

        [Fact]
        public void TooLittleMoneyShowsTheNoMoneyPanel()
        {
            StartTable();
            // 50 is below table 0's minimum of 100, so a restarted round shows the no-money panel.
            DataBlackJack.Instance.Money = 50;
            Game.RestartGame();
            Assert.True(Shown("BlackJack/NoMoneyPanel"));
        }
    }
}
