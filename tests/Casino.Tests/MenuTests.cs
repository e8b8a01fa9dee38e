/*
 * Checks the menu and lobby on a new profile: the start screen, saving and reading back the
 * profile, table locks and buy-ins, VIP tiers, levels, achievements and the box and wheel timers.
 * Tests drive the game with clicks, typing and waits, and some call GameManager,
 * AchievementController or GUIControllerMenu directly to set up a state. Restart quits and starts
 * again on the same save folder, so whatever survives it came from the save. No test here closes
 * the daily reward, so gold counts from 500000.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.MainScripts;
using Assets.MainScripts.Data;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void StartShowsANewProfileAndPlaysTheMenuMusic()
        {
            Start();
            // The menu writes thousands with a dot, so 500000 shows as 500.000. The music is
            // checked in the text Host.Show gives for the Sounder object.
            Assert.Equal("500.000", Text("Menu/MoneyMenuText"));
            Assert.Equal("1", Text("Menu/CurrentLvlMenuText"));
            Assert.Equal("Novice Player", Text("Menu/CurrentRankMenuText"));
            Assert.Equal("Avatars/avatar_0", Host.Find("Menu/AvatarImage").GetComponent<Image>().sprite.name);
            Assert.Contains("playing Sounds/menu_music", Host.Show("Sounder"));
        }

        [Fact]
        public void TheProfileIsSavedAndReadBackAndABrokenFileFallsBackToDefaults()
        {
            Start();
            // After the first click on avatar 1 the panel shows 5000 less; after the second, the
            // menu shows that avatar in use.
            Do("click ProfileMenuButton", "type PanelProfile/Name Alice", "click Avatar1/AvatarButton");
            Assert.Equal("495000", Text("PanelProfile/MoneyText"));
            Do("click Avatar1/AvatarButton", "click PanelProfile/CloseButton");
            Assert.Equal("495.000", Text("Menu/MoneyMenuText"));
            Assert.Equal("Avatars/avatar_1", Host.Find("Menu/AvatarImage").GetComponent<Image>().sprite.name);
            // A save from a version with fewer avatars.
            Data.AvatarsData.Avatars = Data.AvatarsData.Avatars.Take(2).ToArray();
            Data.AchievemntsData.Achievements[0].Progress = 1;

            // Name, gold, avatar choice, the bought flag and progress all come back from the save,
            // even with the shortened avatar list.
            Restart();
            Assert.Equal("Alice", Data.Name);
            Assert.Equal(495000, Data.Gold);
            Assert.Equal(1, Data.UsedAvatarId);
            Assert.True(Data.AvatarsData.Avatars[1].IsBought);
            Assert.Equal(1, Data.AchievemntsData.Achievements[0].Progress);

            // The broken file is written after Quit, so nothing written on quitting replaces it.
            // Reading it on the next start gives the defaults, Noname and 500000.
            Engine.Quit();
            File.WriteAllText(Path.Combine(DataPath, "WOWCasino_v_0_1.dat"), "not a save");
            Engine.Reset();
            Start();
            Assert.Equal("Noname", Data.Name);
            Assert.Equal(500000, Data.Gold);
        }

        [Fact]
        public void LobbyTilesShowTablesLocksAndComingSoon()
        {
            Start();
            Do("click BlackJackGameButton", "click BlackJackPanel/Table2/GameButton");
            // Blackjack table 2 needs level 6 and the Gold tier; clicking it only shows that
            // requirement.
            Assert.Equal("Require to unlock:\nLevel - 6, \n Tier - Gold", Text("PopupInfo/PopupText"));
            Do("click ExitToLobbyButton", "click PokerGameButton");
            // Poker table 0 is open with a stack of 20 and a buy-in of 2.000, table 1 is locked at
            // level 3, and table 3 shows coming soon. Entering table 0 takes the 2000 buy-in from
            // 500000.
            Assert.Equal("Stack: 20\n buy-in: 2.000", Text("PokerPanel/Table0/TextGame"));
            Assert.False(Shown("PokerPanel/Table0/CloseImage"));
            Assert.True(Shown("PokerPanel/Table1/CloseImage"));
            Do("click PokerPanel/Table1/GameButton");
            Assert.Equal("Require to unlock:\nLevel - 3, \n Tier - None", Text("PopupInfo/PopupText"));
            Do("click PokerPanel/Table3/GameButton");
            Assert.Equal("Coming soon", Text("PopupInfo/PopupText"));
            Do("click PokerPanel/Table0/GameButton");
            Assert.Equal(498000, Data.Gold);

            // The chat button shows the same coming-soon popup and leaves the main panel up.
            Do("click ExitToLobbyButton", "click ChatButton");
            Assert.True(Shown("Menu/MainPanel"));
            Assert.Equal("Coming soon", Text("PopupInfo/PopupText"));
        }

        [Fact]
        public void PointsRaiseTheVipTierAndItsChipBonus()
        {
            Start();
            Do("click VipMainButton");
            Assert.Equal("None", Text("PanelVip/CurrentVipText"));
            // Tier None adds nothing to chips. After 200 points the tier is Gold, and its bonus
            // turns 1000 chips into 1030.
            Assert.Equal(1000, Singleton<GameManager>.Instance.GetChips(1000));

            Singleton<GameManager>.Instance.AddPts(200);
            Do("click PanelVip/CloseButton", "click VipMainButton");
            Assert.Equal("Gold", Text("PanelVip/CurrentVipText"));
            Assert.Equal("200/10", Text("PanelVip/Tier0/VipPtsProgressText"));
            Assert.Equal(1030, Singleton<GameManager>.Instance.GetChips(1000));
        }

        [Fact]
        public void ExpRaisesOneLevelAndItsPopupPaysWhenClosed()
        {
            Start();
            Do("click BlackJackGameButton");
            // 5000 experience raises the stored level only to 1, which the bar shows as 2, and
            // leaves Exp at 0 instead of carrying the rest over.
            Singleton<GameManager>.Instance.AddExp(5000);
            Assert.Equal(1, Data.CurrentLvl);
            Assert.Equal(0, Data.Exp);
            Assert.Equal("2", Text("GuiGamesTop/CurrentLvlGameText"));
            Assert.Equal("Small Fry", Text("GuiGamesTop/CurrentRankGameText"));
            // The level-up reward of 1000 is paid when its popup is closed.
            Assert.Equal("1000", Text("PopupReward/PopupRewardText"));
            Do("click PopupReward/CloseButton");
            Assert.Equal(501000, Data.Gold);

            Singleton<GameManager>.Instance.AddExp(100);
            // Experience of 100 at the new level fills the slider to 100/600, so that level needs
            // 600.
            Assert.Equal(100f / 600, Host.Find("GuiGamesTop/ExpGameSlider").GetComponent<Slider>().value, 3);
        }

        [Fact]
        public void AFinishedAchievementPaysOnceAndItsProgressIsSaved()
        {
            Start();
            Do("click BlackJackGameButton");
            // WinFlesh is checked twice but its achievement pays 3000 only once. GamesBlackJAck's
            // single step is saved and shows as 1/10 after the restart.
            Singleton<AchievementController>.Instance.CheckAchiv(AchievementType.WinFlesh);
            Singleton<AchievementController>.Instance.CheckAchiv(AchievementType.WinFlesh);
            Assert.Equal("Achievement!\nYour Reward:", Text("PopupReward/PopupText"));
            Do("click PopupReward/CloseButton");
            Assert.Equal(503000, Data.Gold);

            Singleton<AchievementController>.Instance.CheckAchiv(AchievementType.GamesBlackJAck);
            Restart();
            Do("click AchivMainButton");
            Assert.Equal("1/1", Text("AchievementsPanel/Achievement3/ProgressText"));
            Assert.Equal("1/10", Text("AchievementsPanel/Achievement2/ProgressText"));
        }

        [Fact]
        public void TheMysteryBoxPaysOnceWhenReadyAndStartsAgain()
        {
            // The box was saved as just closed, so it is not ready; 240 seconds make it ready.
            // Opening it gives one of three amounts, paid when the popup closes, and the countdown
            // restarts at 3:59.
            StartClosedFor(TimeSpan.Zero);
            Do("click BoxButton");
            Assert.Equal("Mystery Box is not ready yet!", Text("PopupInfo/PopupText"));
            Do("click PopupInfo/CloseButton", "wait 240");
            Assert.Equal("READY!", Text("MyteryText"));
            Do("click BoxButton");
            var reward = int.Parse(Text("PopupReward/PopupRewardText"));
            Assert.Contains(reward, new[] { 1000, 5000, 10000 });
            Do("click PopupReward/CloseButton");
            Assert.Equal(500000 + reward, Data.Gold);
            Assert.Equal("3:59", Text("MyteryText"));
        }

        [Fact]
        public void TimeAwayFromTheAppComesOffTheBoxAndWheelTimers()
        {
            Start();
            Assert.NotEqual("READY!", Text("MyteryText"));
            Assert.NotEqual("READY!", Text("WheelText"));
            Do("wait 40");
            // The timers after 40 seconds of play are kept to compare with the next run.
            var (box, wheel) = (Data.BonusTimer, Data.WheelTimer);
            Engine.Quit();
            Engine.Reset();
            // 25 hours is 90000 seconds. On the next start both timers are lower by that amount,
            // with two seconds of slack for time passing, so both read READY!.
            var away = (int)TimeSpan.FromHours(25).TotalSeconds;
            StartClosedFor(TimeSpan.FromSeconds(away));
            Assert.InRange(Data.BonusTimer, box - away - 2, box - away);
            Assert.InRange(Data.WheelTimer, wheel - away - 2, wheel - away);
            Assert.Equal("READY!", Text("MyteryText"));
            Assert.Equal("READY!", Text("WheelText"));
        }

        [Fact]
        public void GetBoxRewardMapsTheRollToTheThreeRanges()
        {
            Start();
            // GetBoxReward is private and static, so reflection calls it. Re-seeding gives it the
            // test's roll: under 50 gives Reward1, 50 to 79 Reward2, and the rest Reward3.
            var getBoxReward = typeof(GUIControllerMenu).GetMethod("GetBoxReward", BindingFlags.NonPublic | BindingFlags.Static);
            for (var seed = 0; seed < 300; seed++)
            {
                UnityEngine.Random.InitState(seed);
                var roll = UnityEngine.Random.Range(0, 100);
                UnityEngine.Random.InitState(seed);
                var expected = roll < 50 ? Data.Reward1 : roll < 80 ? Data.Reward2 : Data.Reward3;
                Assert.Equal(expected, getBoxReward.Invoke(null, null));
            }
        }

        [Theory]
        [InlineData(125, "2:05")]
        [InlineData(3700, "61:40")]
        [InlineData(0, "READY!")]
        [InlineData(-1, "READY!")]
        public void TimersShowMinutesAndSeconds(int seconds, string text)
        {
            Start();
            // With true, the time goes to WheelText. 125 seconds shows 2:05, 3700 shows 61:40
            // because minutes are not split into hours, and zero or less shows READY!.
            UnityEngine.Object.FindObjectOfType<GUIControllerMenu>().SetTimer(seconds, true);
            Assert.Equal(text, Text("WheelText"));
        }

        [Theory]
        [InlineData(0, 0, 0, false)]
        [InlineData(-1, 0, 0, true)]
        [InlineData(0, -1, 0, true)]
        [InlineData(0, 0, -1, true)]
        public void ATableIsLockedByGoldLevelOrTier(int gold, int level, int tier, bool locked)
        {
            Start();
            var table = Data.LocationDataBlackJack.Locations[2];
            // With all offsets 0 the profile has exactly the buy-in plus the stack, and the stored
            // level and tier are one below MinLevel and MinVipLevel, which still leaves the table
            // open. Lowering any one of the three by 1 locks it. LoadMenu rebuilds the menu, and
            // half a second lets it settle.
            Data.Gold = table.BuyIn + table.Stack + gold;
            Data.CurrentLvl = table.MinLevel - 1 + level;
            Data.CurrentVip = table.MinVipLevel - 1 + tier;
            Singleton<GameManager>.Instance.LoadMenu();
            Engine.Run(0.5f);
            Do("click BlackJackGameButton");
            Assert.Equal(locked, Shown("BlackJackPanel/Table2/CloseImage"));
        }

        [Fact]
        public void TheTopBarPausesAndExitToLobbyReopensTheLobbyLeft()
        {
            Start();
            // The top bar's exit button stops time; Resume starts it again and hides the popup.
            Do("click BlackJackGameButton", "click GuiGamesTop/ExitButton");
            Assert.Equal(0, Time.timeScale);
            Do("click ResumeButton");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Shown("GuiGamesTop/PanelPopup"));

            // With the game type set to blackjack, leaving goes to the blackjack table list
            // instead of the main panel, and the profile file has been saved.
            Data.CurrentTypeGame = SceneType.BlackJack;
            Do("click GuiGamesTop/ExitButton", "click GuiGamesTop/ExitToLobbyButton", "wait 1");
            Assert.True(Shown("BlackJackPanel/Table0"));
            Assert.False(Shown("Menu/MainPanel"));
            Assert.True(File.Exists(Path.Combine(DataPath, "WOWCasino_v_0_1.dat")));
        }

        [Fact]
        public void ThePrivacyButtonOpensThePageOfTheIdentifiersPublisher()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // OpenURL is read from the captured console. The first identifier opens its
            // publisher's privacy page and the other opens an empty address. Carriage returns are
            // dropped so the expected text matches on any platform.
            Console.SetOut(output);
            try
            {
                Environment.SetEnvironmentVariable("UNITY_APP_IDENTIFIER", "com.gamemaker.casino");
                Start();
                Do("click privacyButton");
                Environment.SetEnvironmentVariable("UNITY_APP_IDENTIFIER", "org.other");
                Restart();
                Do("click privacyButton");
            }
            finally
            {
                Console.SetOut(console);
                // Cleared again so that later tests run without an app identifier.
                Environment.SetEnvironmentVariable("UNITY_APP_IDENTIFIER", null);
            }
            Assert.Equal("OpenURL: http://publisher-a.example/privacy/\nOpenURL: \n", output.ToString().Replace("\r", ""));
        }
    }
}
