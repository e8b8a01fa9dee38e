/*
 * Builds the main menu scene around GUIControllerMenu, assigning its buttons, lobby panels and
 * popups, then calls Fill for whatever fields remain empty. Lobby sizes come from the location
 * data held by the GameData singleton, which Scenes.Start builds before any scene. The lucky wheel
 * and daily reward are built by their own helpers. These use Make with a skip list, so the fields
 * they wire by hand get no placeholder children first. Several panels are built active and
 * switched off only after their children are in place.
 */
using System.Linq;
using Assets.MainScripts;
using Assets.MainScripts.Data;
using UnityEngine;
using UnityEngine.UI;
using Assets.RewardAssets.Script;
using VALRABEX.Plugins.DailyReward;
using VALRABEX.Plugins.Rewards;
using VALRABEX.Utilites;
using static Example.SceneBuilder;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The Menu scene: top bar, main panel, lobbies and the menu's panels.</summary>
        private static void Menu()
        {
            var data = Singleton<GameData>.Instance;
            var menu = Add<GUIControllerMenu>("Menu");
            var t = menu.transform;
            menu.MainPanel = Child("MainPanel", t);
            var main = menu.MainPanel.transform;
            menu.PokerGameButton = Add<Button>("PokerGameButton", main);
            menu.VideoPokerGameButton = Add<Button>("VideoPokerGameButton", main);
            menu.BlackJackGameButton = Add<Button>("BlackJackGameButton", main);
            menu.SlotGameButton = Add<Button>("SlotGameButton", main);
            menu.BoxButton = Add<Button>("BoxButton", main);
            menu.MyteryText = Add<Text>("MyteryText", menu.BoxButton.transform);
            menu.LuckyWheelButton = Add<Button>("LuckyWheelButton", main);
            menu.WheelText = Add<Text>("WheelText", menu.LuckyWheelButton.transform);
            menu.ChatButton = Add<Button>("ChatButton", main);
            menu.FriendsButton = Add<Button>("FriendsButton", main);
            menu.EarnButton = Add<Button>("EarnButton", main);
            // The earn button gets its own EarnButton component with a reward of 500.
            menu.EarnButton.gameObject.AddComponent<EarnButton>().Reward = 500;
            Make<GMSocialButtons>("SocialButtons", main);

            // The lobby container starts hidden; the four lobby panels, the exit button and the
            // popup all live inside it.
            menu.ChooseGamePanel = Child("ChooseGamePanel", t, false);
            var lobbies = menu.ChooseGamePanel.transform;
            // Each lobby's tiles go straight into the menu's GameInfos array for that game type,
            // through out.
            menu.PokerPanel = Lobby("PokerPanel", lobbies, SceneType.Poker, data.LocationDataPoker, out menu.PokerGameInfos);
            menu.VideoPokerPanel = Lobby("VideoPokerPanel", lobbies, SceneType.VideoPoker, data.LocationDataVideoPokers, out menu.VideoPokerGameInfos);
            menu.BlackJackPanel = Lobby("BlackJackPanel", lobbies, SceneType.BlackJack, data.LocationDataBlackJack, out menu.BlackJackGameInfos);
            menu.SlotPanel = Lobby("SlotPanel", lobbies, SceneType.Slots, data.LocationDataSlot, out menu.SlotGameInfos);
            menu.ExitToLobbyButton = Add<Button>("ExitToLobbyButton", lobbies);
            menu.PanelPopup = Child("PanelPopup", lobbies, false);
            menu.ResumeButton = Add<Button>("ResumeButton", menu.PanelPopup.transform);

            // These are the same helpers Scenes.Persistent uses for the top bar, so the menu gets
            // its own separate profile, VIP and achievement panels and popups.
            menu.PanelProfile = ProfilePanel(t).gameObject;
            menu.PanelVip = VipPanel(t, out menu.VipStates).gameObject;
            menu.AchievementsPanel = AchievementsPanel(t, out menu.Achivs, out menu.CloseAchivButton);
            menu.PanelPopupInfo = InfoPopup(t);
            menu.InfoReward = RewardPopup(t);
            menu.Wheel = Wheel(t);
            DailyReward(t);
            // Fill runs last, so it only fills fields that none of the lines above set.
            Fill(menu);
        }

        /// <summary>The lucky wheel: its panel is the handler's object, hidden until opened.</summary>
        private static RewardSpinUIHandler Wheel(Transform parent)
        {
            var script = Add<RewardSpinScript>("RewardSpin", parent);
            script.spinWheelSetup = Load<SpinWheelSetup>("Data/Wheel");
            // The skip list keeps Make from creating children for these fields. The ones wired
            // below get real objects; the rest stay as the component left them.
            var wheel = Make<RewardSpinUIHandler>("WheelPanel", parent, "spinWheelBtn", "moneyText", "panel", "popupWin", "closeWinButton", "textTitle", "textCount", "popupLose", "closeLoseButton");
            script.rewardSpinUIHandler = wheel;
            // The handler's own object is its panel, so hiding it at the end hides the whole
            // wheel, popups included.
            wheel.panel = wheel.gameObject;
            // Both titles carry a {0} slot for the coin amount.
            wheel.formatTitle = new[] { "You won {0} coins", "Lucky you! {0} coins" };
            wheel.soundCoins = wheel.gameObject.AddComponent<AudioSource>();
            wheel.soundCoins.clip = Load<AudioClip>("Sounds/coins");
            // closeButton was not skipped, so Make has already created it as a child.
            OnClick(wheel.closeButton, wheel.OnCloseClick);
            Add<SpinWheel>("Wheel", wheel.transform);
            wheel.popupWin = Child("PopupWin", wheel.transform, false);
            wheel.textTitle = Add<Text>("Title", wheel.popupWin.transform);
            wheel.textCount = Add<Text>("Count", wheel.popupWin.transform);
            wheel.closeWinButton = Add<Button>("CloseButton", wheel.popupWin.transform);
            wheel.popupLose = Child("PopupLose", wheel.transform, false);
            Add<Text>("Text", wheel.popupLose.transform).text = "No luck this time";
            wheel.closeLoseButton = Add<Button>("CloseButton", wheel.popupLose.transform);
            wheel.gameObject.SetActive(false);
            return wheel;
        }

        /// <summary>The daily reward panel with a star in a holder for each day, the debug panel, and the script on a root object of its own, which keeps itself across loads.</summary>
        private static void DailyReward(Transform parent)
        {
            // audioSource and stars are skipped so they get no placeholder children; both are set
            // right below.
            var ui = Make<DailyRewardUIHandler>("DailyReward", parent, "audioSource", "stars");
            ui.audioSource = ui.gameObject.AddComponent<AudioSource>();
            ui.audioSource.clip = Load<AudioClip>("Sounds/daily_reward");
            // Make created SubTitle and DailyCount directly under the handler; they are moved
            // inside the panel and keep their local layout.
            ui.SubTitle.transform.SetParent(ui.panel.transform, false);
            ui.DailyCount.transform.SetParent(ui.panel.transform, false);
            // Seven day holders, Day1 to Day7, start inactive. Each holds one Star image, which
            // becomes that day's entry in the stars array, in order.
            ui.stars = Enumerable.Range(1, 7).Select(day => Add<Image>("Star", Child("Day" + day, ui.panel.transform, false).transform)).ToArray();
            OnClick(Add<Button>("CloseButton", ui.panel.transform), ui.OnCloseClick);
            // ClaimButton sits under the handler, not the panel, so it stays reachable while the
            // panel is hidden.
            OnClick(Add<Button>("ClaimButton", ui.transform), ui.OnClaimClick);
            ui.panel.SetActive(false);

            var debug = ui.debugPanel.transform;
            OnClick(Add<Button>("ResetButton", debug), ui.OnResetClick);
            OnClick(Add<Button>("AddDayButton", debug), ui.OnAddDayClick);
            OnClick(Add<Button>("AddHourButton", debug), ui.OnAddHourClick);
            OnClick(Add<Button>("ClearButton", debug), ui.OnClearPrefs);
            // Each InfoType value gets a line named after it, with a Text and a DailyRewardText
            // told which value to show.
            foreach (DailyRewardText.InfoType info in System.Enum.GetValues(typeof(DailyRewardText.InfoType)))
            {
                var line = Child(info.ToString(), debug);
                line.AddComponent<Text>();
                line.AddComponent<DailyRewardText>().currentType = info;
            }
            ui.debugPanel.SetActive(false);

            // It is created with no parent, so the script is a root object outside the menu
            // hierarchy.
            var script = Add<DailyRewardScript>("DailyRewardScript");
            script.dailyRewardUIHandler = ui;
            script.showDebugPanel = true;
        }

        /// <summary>A game's table list: one tile more than the data has tables.</summary>
        private static GameObject Lobby(string name, Transform parent, SceneType type, LocationData tables, out GameInfo[] tiles)
        {
            var panel = Child(name, parent, false);
            // There is one tile more than there are locations. With 4 locations, the panel gets
            // Table0 to Table4, five tiles, each tagged with the lobby's game type.
            tiles = Enumerable.Range(0, tables.Locations.Length + 1).Select(i =>
            {
                var tile = Make<GameInfo>("Table" + i, panel.transform);
                tile.GameType = type;
                return tile;
            }).ToArray();
            return panel;
        }
    }
}
