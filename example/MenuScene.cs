using System.Linq;
using Assets.MainScripts;
using Assets.MainScripts.Data;
using UnityEngine;
using UnityEngine.UI;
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
            Make<GMSocialButtons>("SocialButtons", main);

            menu.ChooseGamePanel = Child("ChooseGamePanel", t, false);
            var lobbies = menu.ChooseGamePanel.transform;
            menu.PokerPanel = Lobby("PokerPanel", lobbies, SceneType.Poker, data.LocationDataPoker, out menu.PokerGameInfos);
            menu.VideoPokerPanel = Lobby("VideoPokerPanel", lobbies, SceneType.VideoPoker, data.LocationDataVideoPokers, out menu.VideoPokerGameInfos);
            menu.BlackJackPanel = Lobby("BlackJackPanel", lobbies, SceneType.BlackJack, data.LocationDataBlackJack, out menu.BlackJackGameInfos);
            menu.SlotPanel = Lobby("SlotPanel", lobbies, SceneType.Slots, data.LocationDataSlot, out menu.SlotGameInfos);
            menu.ExitToLobbyButton = Add<Button>("ExitToLobbyButton", lobbies);
            menu.PanelPopup = Child("PanelPopup", lobbies, false);
            menu.ResumeButton = Add<Button>("ResumeButton", menu.PanelPopup.transform);

            menu.PanelProfile = ProfilePanel(t).gameObject;
            menu.PanelVip = VipPanel(t, out menu.VipStates).gameObject;
            menu.AchievementsPanel = AchievementsPanel(t, out menu.Achivs, out menu.CloseAchivButton);
            menu.PanelPopupInfo = InfoPopup(t);
            menu.InfoReward = RewardPopup(t);
            Fill(menu);
        }

        /// <summary>A game's table list: one tile more than the data has tables.</summary>
        private static GameObject Lobby(string name, Transform parent, SceneType type, LocationData tables, out GameInfo[] tiles)
        {
            var panel = Child(name, parent, false);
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
