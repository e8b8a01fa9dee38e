/*
 * Covers the menu's extras: the lucky wheel, the earn button, the daily reward streak, the debug
 * build's panel and placeholder ad, and interstitials on a timer. Most tests start a new profile,
 * drive it with clicks and waits, and check Data.Gold against 500000 plus what each step pays; the
 * daily reward adds 100 when its popup is closed. Ads hold the game about six seconds before play
 * or a reward follows. The last three tests call DailyRewardScript, SpinWheelSetup and
 * RewardSpinUIHandler directly and pin their results row by row.
 */
using System;
using System.IO;
using Area730.Admob;
using Assets.MainScripts;
using UnityEngine;
using VALRABEX.Plugins.DailyReward;
using VALRABEX.Plugins.Rewards;
using VALRABEX.Utils;
using Xunit;

namespace Casino.Tests
{
    public class MenuRewardTests : GameTest
    {
        [Fact]
        public void TheWheelSpinsAfterTheAdAndPaysItsPrize()
        {
            // A close time of just now leaves the wheel not ready; setting WheelTimer to 0 makes
            // it ready.
            StartClosedFor(TimeSpan.Zero);
            Do("click DailyReward/CloseButton", "click LuckyWheelButton");
            Assert.Equal("Lucky Wheel is not ready yet!!", Text("PopupInfo/PopupText"));
            Data.WheelTimer = 0;
            Do("click PopupInfo/CloseButton", "click LuckyWheelButton", "click spinBtn");
            // The rewarded ad freezes time while it plays. Six seconds later time runs again, and
            // seven more let the wheel stop on exactly one of the two popups.
            Assert.Equal(0, Time.timeScale);
            Do("wait 6");
            Assert.Equal(1, Time.timeScale);
            Do("wait 7");
            Assert.NotEqual(Shown("WheelPanel/PopupWin"), Shown("WheelPanel/PopupLose"));
            var prize = Shown("WheelPanel/PopupWin") ? int.Parse(Text("PopupWin/Count")) : 0;
            // 500000 at the start, 100 from the daily reward, plus the prize if any; afterwards
            // the wheel shows a countdown again.
            Assert.Equal(500100 + prize, Data.Gold);
            Assert.NotEqual("READY!", Text("WheelText"));
        }

        [Fact]
        public void TheEarnButtonPaysAfterTheAd()
        {
            Start();
            Do("click DailyReward/CloseButton", "click EarnButton");
            // The button stays disabled while its ad plays; 500600 is 500000, the daily 100 and
            // 500 for the ad.
            Assert.Contains("not interactable", Example.Host.Show("Menu/EarnButton"));
            Do("wait 6");
            Assert.Equal(500600, Data.Gold);
            Assert.DoesNotContain("not interactable", Example.Host.Show("Menu/EarnButton"));
        }

        [Fact]
        public void TheDailyRewardFollowsTheStreak()
        {
            Start();
            Assert.Equal("100", Text("DailyReward/DailyCount"));
            Do("click DailyReward/CloseButton");
            Assert.Equal(500100, Data.Gold);

            // A second run on the same day shows no reward panel, and the claim button pays
            // nothing more.
            Restart();
            Assert.False(Shown("DailyReward/panel"));
            Do("click ClaimButton");
            Assert.Equal(500100, Data.Gold);

            // A last claim dated yesterday continues the streak to day 2, with 200 and its star. A
            // claim two days back breaks it, and day 1's 100 is offered again.
            DailyRewardScript.lastDailyReward = DateTime.Today.AddDays(-1);
            Restart();
            Assert.Equal("200", Text("DailyReward/DailyCount"));
            Assert.True(Shown("DailyReward/panel/Day2/Star"));
            Do("click DailyReward/CloseButton");

            DailyRewardScript.lastDailyReward = DateTime.Today.AddDays(-2);
            Restart();
            Assert.Equal("100", Text("DailyReward/DailyCount"));
        }

        [Fact]
        public void ADebugBuildShowsTheDebugPanelAndThePlaceholderAd()
        {
            // The variable makes the start a debug build, which shows the debug panel and puts a
            // placeholder where real ads would be.
            Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
            Start();
            // AddDayButton moves the clock a day on, so the day 2 claim gives 500000 + 100 + 200 =
            // 500300. A trip to video poker and back still keeps that added day.
            Do("click DailyReward/CloseButton", "click AddDayButton", "wait 0.1");
            Assert.Equal("rewardDaysCount: 2", Text("debugPanel/rewardDaysCount"));
            Assert.Equal("Now: " + DateTime.Today.AddDays(1), Text("debugPanel/Now"));
            Do("click ClaimButton", "click DailyReward/CloseButton");
            Assert.Equal(500300, Data.Gold);

            // The placeholder shows an interstitial every 240 seconds, including after one has
            // been closed.
            Do("wait 240");
            Assert.Equal("Interstitial", Text("AdCanvas/FakeMessageText"));
            Do("click AdCanvas/CloseButton", "wait 1");
            Assert.False(Shown("AdCanvas"));
            Do("wait 240");
            Assert.True(Shown("AdCanvas"));

            Do("click AdCanvas/CloseButton", "click VideoPokerGameButton", "wait 1", "click GuiGamesTop/ExitButton", "click GuiGamesTop/ExitToLobbyButton", "wait 1");
            Assert.Equal("Now: " + DateTime.Today.AddDays(1), Text("debugPanel/Now"));
        }

        [Fact]
        public void ASpinWhoseAdWasNotWatchedSpinsOnceWhenTheNextAdIs()
        {
            Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
            Start();
            Data.WheelTimer = 0;
            // The first spin's ad is closed unwatched; the second's is completed by hand, and only
            // a single prize is added to 500100.
            Do("click DailyReward/CloseButton", "click LuckyWheelButton", "click spinBtn", "click AdCanvas/CloseButton", "wait 2", "click spinBtn");
            MIBEVO_Show.Instance.OnComleteRewardVideo();
            Do("wait 13");
            var prize = Shown("WheelPanel/PopupWin") ? int.Parse(Text("PopupWin/Count")) : 0;
            Assert.Equal(500100 + prize, Data.Gold);
        }

        [Fact]
        public void TheTimerShowsAnInterstitialThatPausesTheGame()
        {
            Start();
            Do("click DailyReward/CloseButton", "wait 240");
            // During the timed interstitial, time and sound are both cut to 0 and come back after
            // six seconds. The ad pays nothing, and another is available afterwards.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(0, AudioListener.volume);
            Do("wait 6");
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1, AudioListener.volume);
            Assert.True(AdMobControllerGM.instance.isAvailableInterstitial);
            Assert.Equal(500100, Data.Gold);
        }

        [Theory]
        [InlineData(-1, true, 1, 1)]
        [InlineData(-1, false, 1, 1)]
        [InlineData(0, false, 3, 3)]
        [InlineData(0, true, 3, -1)]
        [InlineData(-2, true, 3, 1)]
        public void TheStreakContinuesOnlyTheDayAfterAClaim(int lastDay, bool claimed, int storedDay, int shownDay)
        {
            Start();
            DailyRewardScript.lastDailyReward = DateTime.Today.AddDays(lastDay);
            DailyRewardScript.isDailyRewardClaimed = claimed;
            DailyRewardScript.rewardDaysCount = storedDay;
            // A claim dated yesterday keeps stored day 1, claimed or not. Today's unclaimed reward
            // is still offered at day 3, today's claimed one is not offered, and a claim two days
            // back restarts at day 1.
            var available = DailyRewardScript.instance.CheckDailyReward();
            Assert.Equal(shownDay > 0, available);
            if (available) Assert.Equal(shownDay, DailyRewardScript.rewardDaysCount);
        }

        [Fact]
        public void GetRandItemFollowsTheChancesAndGetRewardClamps()
        {
            var setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
            setup.rewardsList = new[] { new RewardItem { count = 5, chance = 10 }, new RewardItem { count = 7, chance = 0 }, new RewardItem { count = 9, chance = 30 }, new RewardItem { count = 11, chance = 60 } };
            // Re-seeding gives GetRandItem the roll the test just drew. Chances 10, 0, 30 and 60
            // give limits of 10, 10, 40 and 100, so a roll under 10 picks item 0, 10 to 39 picks
            // item 2, and the rest pick item 3.
            for (var seed = 0; seed < 300; seed++)
            {
                UnityEngine.Random.InitState(seed);
                var roll = UnityEngine.Random.Range(0, 100);
                UnityEngine.Random.InitState(seed);
                Assert.Equal(roll < 10 ? 0 : roll < 40 ? 2 : 3, setup.GetRandItem());
            }
            // GetReward clamps the index: -1 gives the first count, 5, and 10 gives the last, 11.
            Assert.Equal(5, setup.GetReward(-1));
            Assert.Equal(11, setup.GetReward(10));
        }

        [Fact]
        public void SetRewardShowsTheWinOrLosePopup()
        {
            Start();
            var wheel = RewardSpinUIHandler.Instance;
            Do("click DailyReward/CloseButton");
            wheel.SetActive(true);
            // A reward of 0 shows the lose popup and a positive one shows the win popup with the
            // amount; index 3 gets a different title than index 0.
            wheel.SetReward(0, 0);
            Assert.True(Shown("WheelPanel/PopupLose"));
            Assert.False(Shown("WheelPanel/PopupWin"));
            wheel.SetReward(0, 250);
            Assert.Equal("You won 250 coins", Text("PopupWin/Title"));
            Assert.False(Shown("WheelPanel/PopupLose"));
            wheel.SetReward(3, 2000);
            Assert.Equal("Lucky you! 2000 coins", Text("PopupWin/Title"));
        }
    }
}
