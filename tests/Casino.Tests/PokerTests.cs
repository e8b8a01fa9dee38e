/*
 * Drives the poker table through its UI and its controllers, checking dealing, betting, showdown,
 * pots, bots, timers and the end-of-table menus. StartTable clicks from the menu to the first
 * table. PlayHand then acts for the human seat until the hand ends. Several tests set seat lists,
 * bets or cards directly and call private methods by reflection, such as FindWinner, GetRewards
 * and BotStep, to reach one rule without playing a full hand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Games.Poker.Game;
using Assets.MainScripts;
using Assets.MainScripts.Data;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    public class PokerTests : GameTest
    {
        private static GamePokerController Game
        {
            get { return GamePokerController.Instance; }
        }

        private static PlayersPokerController Seats
        {
            get { return Game.PlayersController; }
        }

        /// <summary>From the menu to the first open poker table, as a player clicks.</summary>
        private static void StartTable()
        {
            Start();
            Do("click DailyReward/CloseButton", "click PokerGameButton", "click PokerPanel/Table0/GameButton", "wait 1");
        }

        /// <summary>Checks or calls on your turns until the hand is settled.</summary>
        private static void PlayHand()
        {
            // Prefers check, then call, then all-in, and never folds or raises, so the hand always
            // reaches a showdown or a settlement. The cap of 5000 steps turns a hand that never
            // ends into a failed assertion instead of an endless loop.
            for (var i = 0; i < 5000 && !Game.isGameEnd; i++)
            {
                if (Shown("Controls/CheckButton")) Do("click CheckButton");
                else if (Shown("Controls/CallButton")) Do("click CallButton");
                else if (Shown("Controls/AllInButton")) Do("click AllInButton");
                else Do("wait 0.5");
            }
            Assert.True(Game.isGameEnd);
        }

        [Fact]
        public void AHandIsDealtPlayedAndSettledAndTheNextOneStarts()
        {
            StartTable();
            // Sitting down moves 2000 from the profile gold into table chips. The same 2000 per
            // seat is checked below as the table's total.
            Assert.Equal(498100, Data.Gold);
            var seats = Seats.Players.Count;
            Assert.InRange(seats, 5, 8);
            Assert.Equal("You", Seats.Players[0].NameText.text);
            // Waits up to 200 half-second steps for the human seat's turn, when the fold button
            // appears.
            for (var i = 0; i < 200 && !Shown("Controls/FoldButton"); i++) Do("wait 0.5");
            Assert.All(Seats.Players, p => Assert.Equal(2, p.Cards.Count));
            // The two smallest positive bets are the blinds, 10 and 20.
            Assert.Equal(new[] { 10, 20 }, Seats.Players.Select(p => p.BetMoney).Where(b => b > 0).OrderBy(b => b).Take(2));

            PlayHand();
            // Chips are only moved between seats, never created, so the table total stays seats ×
            // 2000. The tolerance of half a chip per seat allows for split pots that do not divide
            // evenly.
            Assert.Equal(seats * 2000, Seats.Players.Sum(p => p.AllMoney), 0.5 * seats);
            Assert.Equal(60, Data.Exp);
            Assert.Equal(3, Data.Pts);
            // A settled hand has the full five-card board dealt.
            Assert.Equal(5, Game.DeckPoker.Cards.Count);
            Assert.Contains(Engine.Objects, o => o.name == "Winner(Clone)");

            // Six seconds later the next hand has begun, so the game is no longer over and the
            // board has been cleared.
            Do("wait 6");
            Assert.False(Game.isGameEnd);
            Assert.Empty(Game.DeckPoker.Cards);
        }

        [Fact]
        public void EveryThirdHandShowsAnInterstitial()
        {
            StartTable();
            // With the timer trigger off, only the hand count can bring up the interstitial. The
            // test reads a time scale of 0 as the interstitial being up, after the third hand but
            // not after the second.
            MIBEVO_Show.Instance.show_on_timer = false;
            PlayHand();
            Do("wait 6");
            PlayHand();
            Assert.Equal(1, Time.timeScale);
            Do("wait 6");
            PlayHand();
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void RunningOutOfChipsWithOneBotLeftShowsOnlyTheLoseMenuAndPaysNothing()
        {
            StartTable();
            // Empties every seat except seat 1, a bot, so SetCurrentPlayers finds the human out of
            // chips with one opponent left.
            foreach (var p in Seats.Players.Skip(2)) p.AllMoney = 0;
            Seats.Players[0].AllMoney = 0;
            var gold = PlayerPokerData.Instance.Gold;
            Seats.SetCurrentPlayers();
            Assert.True(Shown("GameOver/LoseMenuGO"));
            Assert.False(Shown("GameOver/WinMenuGO"));
            Assert.Equal(gold, PlayerPokerData.Instance.Gold);
            Assert.Equal(0, Data.AchievemntsData.Achievements[0].Progress);
        }

        [Fact]
        public void AnAllInAboveTheHighestBetIsAnsweredBeforeTheRoundCloses()
        {
            StartTable();
            for (var i = 0; i < 200 && !Shown("Controls/FoldButton"); i++) Do("wait 0.5");
            // Heads-up: you called to 20 as the last to act, then the bot goes all-in.
            Seats.CurPlayers = Seats.Players.Take(2).ToList();
            foreach (var p in Seats.Players) p.BetMoney = p.PossibleBanks = 0;
            foreach (var p in Seats.CurPlayers) p.SetBet(20);
            Seats.Players[1].AllMoney = 1000;
            // Chips held plus chips bet, taken before the all-in, so the total can be compared
            // after the showdown pays out.
            var chips = Seats.CurPlayers.Sum(p => p.AllMoney + p.BetMoney);
            Seats.LastRaiseId = 0;
            Seats.CurActivePlayerId = 1;
            Seats.AllIn();
            Assert.Equal(0, Game.curStageId);
            Assert.Equal(0, Seats.CurActivePlayerId);
            Assert.True(Shown("Controls/CallButton"));

            Do("click CallButton");
            // Calling leaves no one who can still act, so the rest of the board is dealt at once
            // and the hand settles.
            Assert.True(Game.isGameEnd);
            Assert.Equal(5, Game.DeckPoker.Cards.Count);
            Assert.Equal(chips, Seats.CurPlayers.Sum(p => p.AllMoney));
        }

        private static void Deal(string board, params string[] hands)
        {
            // Replaces the board and the hole cards of the first seats. PossibleBanks 0 lets each
            // dealt seat win the main pot.
            Game.DeckPoker.Cards = PokerHandTests.Cards(board);
            Seats.CurPlayers = Seats.Players.Take(hands.Length).ToList();
            for (var i = 0; i < hands.Length; i++)
            {
                Seats.CurPlayers[i].Cards = PokerHandTests.Cards(hands[i]);
                Seats.CurPlayers[i].PossibleBanks = 0;
            }
        }

        private static List<int> Winners()
        {
            // The second slot receives FindWinner's out list, because reflection copies out
            // arguments back into the array.
            var args = new object[] { 0, null };
            typeof(GamePokerController).GetMethod("FindWinner", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, args);
            return (List<int>)args[1];
        }

        [Theory]
        [InlineData("c2 c, c3 d", "j c, j d", "c9 h, c4 s, k c, c7 d, c5 h", 1)]
        [InlineData("q c, q d", "j c, j d", "c9 h, c9 s, k c, c7 d, c5 h", 0)]
        [InlineData("a c, q d", "a d, j h", "a h, c9 s, k c, c3 d, c2 h", 0)]
        [InlineData("a c, c6 d", "a d, c4 h", "a h, c9 s, k c, c7 d, c2 h", -1)]
        [InlineData("k h, q d", "j c, c2 d", "a h, c9 s, c5 c, c4 d, c3 h", 1)]
        [InlineData("c6 h, c2 d", "j c, c3 d", "a h, c9 s, c5 c, c4 d, c3 h", 0)]
        [InlineData("a s, k s", "c9 s, c8 s", "q s, j s, c10 s, c2 d, c3 h", 0)]
        [InlineData("c2 h, c3 h", "a c, a d", "c4 h, c5 h, c6 h, a h, a s", 0)]
        [InlineData("c9 h, c9 d", "c7 h, c7 d", "c9 s, c7 s, c2 c, c2 d, k h", 0)]
        [InlineData("c2 h, c9 d", "c3 h, c8 d", "k h, k s, q c, q d, c10 h", -1)]
        [InlineData("c9 h, c5 d", "c8 h, c8 d", "c9 s, c5 c, c2 d, c2 h, k h", 0)]
        [InlineData("c9 h, c9 d", "c2 d, c2 s", "k c, k d, k h, c9 s, c2 h", 0)]
        public void TheShowdownRanksHandsAndSplitsTies(string first, string second, string board, int winner)
        {
            StartTable();
            Deal(board, first, second);
            var expected = winner < 0 ? new List<int> { 0, 1 } : new List<int> { winner };
            Assert.Equal(expected, Winners().OrderBy(w => w).ToList());
        }

        [Fact]
        public void WinningWithAFlushPaysThePotAndAdvancesItsAchievement()
        {
            StartTable();
            Deal("c9 h, j h, k h, c4 d, c5 c", "c2 h, c7 h", "a c, a d");
            Game.DeckPoker.Banks[0].bankMoney = 100;
            var money = Seats.Players[0].AllMoney;
            // Pays bank 0 to the winners FindWinner chose. Seat 0's flush takes all 100 and counts
            // toward the flush statistics and the achievement at index 3.
            typeof(GamePokerController).GetMethod("GetRewards", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { 0, Winners() });
            Assert.Equal(money + 100, Seats.Players[0].AllMoney);
            Assert.Equal(1, PlayerPokerData.Instance.WinFlush);
            Assert.Equal(1, Data.AchievemntsData.Achievements[3].Progress);
        }

        [Fact]
        public void SidePotsKeepEachAllInToWhatItCanWin()
        {
            StartTable();
            var deck = Game.DeckPoker;
            deck.ClearDeck();
            while (Seats.Players.Count > 4) Seats.Players.RemoveAt(4);
            Seats.Players[0].IsPlayerAllIn = true;
            Seats.Players[1].IsPlayerAllIn = true;
            deck.AllIns = new List<int> { 120, 50 };
            // Each all-in caps a pot. Up to 50, all four seats pay in: 4 × 50 = 200. From 50 to
            // 120, seats 1 to 3 pay 70 each: 210. The rest, 80 each from seats 2 and 3, gives 160.
            // PossibleBanks records the last pot each seat can win.
            deck.AddBankMoney(new List<int> { 50, 120, 200, 200 });
            Assert.Equal(new[] { 200, 210, 160 }, deck.Banks.Take(3).Select(b => b.bankMoney));
            Assert.Equal(new[] { 0, 1, 2, 2 }, Seats.Players.Select(p => p.PossibleBanks));

            // Later bets from the two seats still in go only into their side pot: 160 + 40 + 40 =
            // 240. The pot's label updates as well.
            deck.AddBankMoney(new List<int> { 0, 0, 40, 40 });
            Assert.Equal(240, deck.Banks[2].bankMoney);
            Assert.Equal("240", deck.Banks[2].bankMoneyText.text);
        }

        [Fact]
        public void BlindsFollowTheDealerAndTheFirstToActSitsAfterThem()
        {
            StartTable();
            Seats.CurPlayers = Seats.Players.ToList();
            foreach (var p in Seats.CurPlayers) p.BetMoney = 0;
            // With the dealer at 1, the blinds fall on seats 2 and 3. The last raise counts from
            // seat 4, which acts first. This needs at least five seats, which the table always
            // seats.
            Seats.SetDillerById(1);
            Seats.SetBlinds();
            Assert.Equal(10, Seats.CurPlayers[2].BetMoney);
            Assert.Equal(20, Seats.CurPlayers[3].BetMoney);
            Assert.Equal(20, Game.CurHighestBet);
            Assert.Equal(4, Seats.LastRaiseId);
            Seats.SetActiveStartPlayer();
            Assert.Equal(4, Seats.CurActivePlayerId);
        }

        [Theory]
        [InlineData(0.5f, 20, 20, "Check")]
        [InlineData(0.5f, 60, 20, "Call")]
        [InlineData(-5f, 5000, 20, "All in")]
        [InlineData(0.1f, 20, 20, "Raise")]
        public void ABotChecksCallsRaisesOrGoesAllInByItsDanger(float danger, int highestBet, int ownBet, string action)
        {
            StartTable();
            var bot = Seats.Players[1];
            Seats.CurActivePlayerId = Seats.CurPlayers.IndexOf(bot);
            var brain = bot.GetComponent<BotPoker>();
            // Fixes the bot's thresholds so that the danger level alone picks the action. The
            // chosen action's name is shown in the seat's name text.
            brain.CallDangerLevel = 0.3f;
            brain.FoldDangerLevel = 2f;
            brain.MinRaiseKoef = 1f;
            brain.MaxRaiseKoef = 3f;
            brain.DangerLevel = danger;
            bot.BetMoney = ownBet;
            Game.CurHighestBet = highestBet;
            var money = bot.AllMoney;
            typeof(BotPoker).GetMethod("BotStep", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(brain, null);
            if (action == "Raise")
            {
                // A raise with factors from 1 to 3 costs between 40 and 80 chips here and must not
                // use up the whole stack.
                Assert.InRange(money - bot.AllMoney, 40, 80);
                Assert.False(bot.IsPlayerAllIn);
            }
            else Assert.Equal(action, bot.NameText.text);
        }

        [Fact]
        public void YourTurnRunsOutAndFoldsYou()
        {
            StartTable();
            for (var i = 0; i < 200 && !Shown("Controls/FoldButton"); i++) Do("wait 0.5");
            // The 11-second wait outlasts the turn timer, which folds the human and removes the
            // seat from the players still in the hand.
            Do("wait 11");
            Assert.True(Seats.Players[0].IsPlayerFold);
            Assert.DoesNotContain(Seats.Players[0], Seats.CurPlayers);
        }

        [Fact]
        public void TheRaisePanelRunsFromTheSmallestRaiseToTheStack()
        {
            StartTable();
            Seats.RaisePanel.SetRaisePanel(40, 2000);
            Assert.Equal(40, Seats.RaisePanel.RaiseSlider.minValue);
            Assert.Equal(40, Seats.RaisePanel.CurRaise);
            // The slider clamps to its 2000 maximum, and the raise and its label follow the
            // slider.
            Seats.RaisePanel.RaiseSlider.value = 5000;
            Assert.Equal(2000, Seats.RaisePanel.CurRaise);
            Assert.Equal("2000", Seats.RaisePanel.RaiseText.text);
            // The quick bets are a quarter, half and three quarters of the way from the minimum:
            // 40 + 1960 × 0.25 = 530, then 1020 and 1510.
            Assert.Equal(new[] { "530", "1020", "1510" }, Seats.RaisePanel.FastBetPanel.BetTexts.Select(t => t.text));
            Seats.RaisePanel.FastBetPanel.SetBet50();
            Assert.Equal(1020, Seats.RaisePanel.CurRaise);
        }

        [Fact]
        public void AGiftBoughtForASeatShowsThere()
        {
            StartTable();
            Game.ShopMenu.forPlayerId = 1;
            Game.ShowShopPanel();
            // Buying Gift2 for seat 1 shows its sprite on that seat, charges the gold and closes
            // the shop.
            Do("click ShopPanel/Gift2");
            Assert.Equal("Gifts/cigar", Seats.Players[1].GiftImage.sprite.name);
            Assert.Equal(1000, PlayerPokerData.Instance.Gold);
            Assert.False(Shown("ShopPanel"));
            // Clicking your own seat's gift opens the shop for you, and the bought gift becomes
            // your used gift.
            Do("click Seat0/Gift", "click ShopPanel/Gift0");
            Assert.Equal(0, PlayerPokerData.Instance.UsedGiftId);
            Assert.Equal("Gifts/rose", Seats.Players[0].GiftImage.sprite.name);
        }

        [Fact]
        public void WinningTheTableShowsTheWinMenuAndExitReturnsToThePokerLobby()
        {
            StartTable();
            // With every bot out of chips, the human wins the table. The win pays into the profile
            // gold and completes the first achievement.
            foreach (var bot in Seats.Players.Skip(1)) bot.AllMoney = 0;
            Seats.SetCurrentPlayers();
            Assert.True(Shown("GameOver/WinMenuGO"));
            Assert.Equal(2000 + 2000, PlayerPokerData.Instance.Gold);
            Assert.Equal("1/1", Data.AchievemntsData.Achievements[0].Progress + "/" + Data.AchievemntsData.Achievements[0].Cost);
            Do("click WinMenuGO/MenuButton", "wait 1");
            Assert.True(Shown("PokerPanel/Table0"));
        }
    }
}
