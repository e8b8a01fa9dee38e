/*
 * Plays video poker through the UI from the main menu. It checks the starting money and bet,
 * dealing, holding, drawing and payouts, the VIP bonus, bet limits, the interstitial count, and
 * the lose panel. Game finds the live controller in the scene, and Sprite reads a card slot's
 * image so a held card can be compared before and after the draw.
 */
using System.Linq;
using System.Reflection;
using Assets.Games.VideoPokerGame.Scripts;
using Assets.Games.VideoPokerGame.Scripts.Data;
using Assets.MainScripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class VideoPokerTests : GameTest
    {
        private static MainControllerVideoPoker Game
        {
            get { return Object.FindObjectOfType<MainControllerVideoPoker>(); }
        }

        private static void StartGame()
        {
            Start();
            Do("click DailyReward/CloseButton", "click VideoPokerGameButton", "wait 1");
        }

        private static string Sprite(int card)
        {
            return Example.Host.Find("VideoPoker/Card" + card).GetComponent<Image>().sprite.name;
        }

        [Fact]
        public void ARoundDealsHoldsDrawsAndPays()
        {
            StartGame();
            Assert.Equal("500100", Text("VideoPoker/MoneyText"));
            Assert.Equal("500", Text("VideoPoker/BetText"));
            Do("click DrawButton", "wait 1");
            // The first deal takes the 500 bet from the 500100 start.
            Assert.Equal(499600, Data.Gold);
            // Suit × 13 + value gives each card a unique number, so 5 distinct numbers means no
            // card was dealt twice.
            Assert.Equal(5, Game.Cards.Select(c => c.Suit * 13 + c.Value).Distinct().Count());
            var held = Sprite(2);
            Do("click Card2");
            Assert.Equal("HOLD", Text("Card2/Hold"));
            // Clicking a card toggles its hold, so two clicks leave it released.
            Do("click Card4", "click Card4");
            Assert.False(Shown("Card4/Hold"));

            Do("click DealButton", "wait 2");
            Assert.Equal(held, Sprite(2));
            var combo = StaticDataVideoPoker.Instance.CheckCards(Game.Cards);
            var won = Text("VideoPoker/WinText");
            if (combo == CardCombo.None) Assert.Equal("0", won);
            // Whatever the draw pays is added to gold and to the money label, and losing hands pay
            // 0.
            Assert.Equal(499600 + long.Parse(won), Data.Gold);
            Assert.Equal((499600 + long.Parse(won)).ToString(), Text("VideoPoker/MoneyText"));
            Assert.Equal(40, Data.Exp);
            Assert.Equal(1, Data.AchievemntsData.Achievements[1].Progress);

            Do("click ExitToMenuButton", "wait 1");
            Assert.True(Shown("Menu/MainPanel"));
        }

        [Fact]
        public void EveryFifthDrawShowsAnInterstitial()
        {
            StartGame();
            MIBEVO_Show.Instance.show_on_timer = false;
            for (var i = 1; i <= 5; i++)
            {
                Do("click DrawButton", "wait 1", "click DealButton", "wait 2");
                // The time scale stays at 1 for draws one to four and drops to 0 on the fifth,
                // when the interstitial is up.
                Assert.Equal(i < 5 ? 1 : 0, Time.timeScale);
            }
        }

        [Theory]
        [InlineData("1/0, 2/1, 7/2, 9/3, 12/0", -1, "0", null)]
        [InlineData("11/0, 11/1, 7/2, 9/3, 2/0", -1, "1000", "JACKS OR BETTER ")]
        [InlineData("3/0, 3/1, 7/2, 7/3, 2/0", -1, "1500", "TWO PAIRS ")]
        [InlineData("10/3, 11/3, 12/3, 13/3, 1/3", -1, "125500", "ROYAL FLUSH")]
        [InlineData("3/0, 3/1, 7/2, 7/3, 2/0", 1, "1530", "TWO PAIRS ")]
        public void TheDrawPaysByTheTableWithTheVipBonus(string hand, int tier, string won, string combo)
        {
            StartGame();
            // Tier -1 means no VIP bonus. With tier 1, two pairs pay 1530 instead of 1500, which
            // is 2% more.
            Data.CurrentVip = tier;
            Do("click DrawButton", "wait 1");
            var values = hand.Split(',').Select(c => c.Trim().Split('/')).ToArray();
            for (var i = 0; i < 5; i++)
            {
                Game.Cards[i].Create(int.Parse(values[i][1]), int.Parse(values[i][0]));
                // Holding all five set cards keeps them through the deal, so the payout is for
                // exactly this hand. With no combo expected, the combo text is not checked.
                Game.Cards[i].Hold = true;
            }
            Do("click DealButton", "wait 2");
            Assert.Equal(won, Text("VideoPoker/WinText"));
            Assert.Equal(combo, combo == null ? null : Text("ComboPanel/ComboText"));
        }

        [Fact]
        public void BetsNeverGoAboveTheMoney()
        {
            StartGame();
            StaticDataVideoPoker.Instance.Money = 1200;
            // A bet of 500 + 1000 would pass the 1200 money, so it is capped at 1200.
            Game.bet_incr(1000);
            Assert.Equal("1200", Text("VideoPoker/BetText"));
            StaticDataVideoPoker.Instance.Money = 700;
            Game.check_bet();
            // When money drops to 700, check_bet lowers the bet to 600, which is still playable,
            // so the lose panel stays hidden.
            Assert.Equal("600", Text("VideoPoker/BetText"));
            Assert.False(Shown("VideoPoker/PanelLose"));
        }

        [Fact]
        public void EachVisitStartsFromTheProfileGoldAndTooLittleLoses()
        {
            StartGame();
            Do("click ExitToMenuButton", "wait 1");
            Data.Gold = 300;
            // Each visit reloads the money from the profile gold, and 300 is too little to play,
            // so the lose panel shows.
            Do("click VideoPokerGameButton", "wait 1");
            Assert.Equal("300", Text("VideoPoker/MoneyText"));
            Assert.True(Shown("VideoPoker/PanelLose"));
        }
    }
}
