/*
 * Registers each scene builder with the engine under the name it is loaded by, and starts the app.
 * The objects that outlive scene loads are built before any scene, and one frame runs before a
 * scene is loaded. The Menu builder reads the GameData made here, so Persistent has to run first.
 * The panel helpers at the end build the profile, VIP, achievement and popup panels for both the
 * top bar here and the menu scene. They size their rows from the same resource data.
 */
using System.Linq;
using Assets.MainScripts;
using Assets.MainScripts.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.SceneBuilder;

namespace Example
{
    /// <summary>
    /// The scenes Unity would load, built as their scene files hold them. The persistent objects
    /// are built once at start, as the first scene held them.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // These names are the ones SceneManager.LoadScene and the program's first argument
            // use.
            Engine.RegisterScene("Menu", Menu);
            Engine.RegisterScene("PokerGame", PokerGame);
            Engine.RegisterScene("VideoPokerGame", VideoPokerGame);
            Engine.RegisterScene("BlackJackGame", BlackJackGame);
            Engine.RegisterScene("Components", Components);
        }

        /// <summary>Builds the persistent objects, loads the menu (or the scene named) and gives the app focus.</summary>
        public static void Start(string scene = null)
        {
            Register();
            Engine.Build(Persistent);
            Engine.Frame();
            // With no name, the menu is loaded through GameManager; a named scene is loaded
            // directly through SceneManager.
            if (scene == null) Singleton<GameManager>.Instance.LoadMenu();
            else SceneManager.LoadScene(scene);
            // Half a second of engine time runs before focus is set and Host starts reading
            // commands.
            Engine.Run(0.5f);
            Engine.Focus(true);
        }

        private static void Persistent()
        {
            // Only the EventSystem is marked here to survive scene loads.
            Object.DontDestroyOnLoad(Add<EventSystem>("EventSystem"));

            var data = Add<GameData>("GameData");
            data.SaveData = data.gameObject.AddComponent<SaveDataContainer>();
            data.LevelPlayerData = Load<LvlData>("Data/Levels");
            data.VipPlayerData = Load<VipData>("Data/Vip");
            data.AvatarsData = Load<AvatarsData>("Data/Avatars");
            data.AchievemntsData = Load<AchievemntsData>("Data/Achievements");
            data.LocationDataPoker = Load<LocationData>("Data/LocationsPoker");
            data.LocationDataVideoPokers = Load<LocationData>("Data/LocationsVideoPoker");
            data.LocationDataBlackJack = Load<LocationData>("Data/LocationsBlackJack");
            data.LocationDataSlot = Load<LocationData>("Data/LocationsSlot");
            // Three Change and Reward pairs: 50 with 1000, 30 with 5000 and 20 with 10000.
            data.Change1 = 50;
            data.Reward1 = 1000;
            data.Change2 = 30;
            data.Reward2 = 5000;
            data.Change3 = 20;
            data.Reward3 = 10000;

            var manager = Add<GameManager>("GameManager");
            // The load screen starts hidden, and its Progress slider is the one GameManager holds.
            manager.LoadScreenGameObject = Child("LoadScreen", manager.transform, false);
            manager.Progress = Add<Slider>("Progress", manager.LoadScreenGameObject.transform);

            var sounder = Add<Sounder>("Sounder");
            sounder.BackAudioSource = sounder.gameObject.AddComponent<AudioSource>();
            sounder.BackAudioSource.loop = true;
            // The music clips are private fields, so they are set by name through Set.
            Set(sounder, "_menuAudioClip", Load<AudioClip>("Sounds/menu_music"));
            Set(sounder, "_pokerAudioClip", Load<AudioClip>("Sounds/poker_music"));
            Set(sounder, "_blackJackAudioClip", Load<AudioClip>("Sounds/blackjack_music"));

            var top = Add<GuiGamesTop>("GuiGamesTop");
            top.PanelProfile = ProfilePanel(top.transform).gameObject;
            // The VIP panel's CloseButton, created by Make, is also handed to the top bar.
            var vip = VipPanel(top.transform, out top.VipStates);
            top.PanelVip = vip.gameObject;
            top.VipCloseButton = vip.CloseButton;
            top.AchievementsPanel = AchievementsPanel(top.transform, out top.Achivs, out top.CloseAchivButton);
            top.PanelPopup = Child("PanelPopup", top.transform, false);
            top.ExitToLobbyButton = Add<Button>("ExitToLobbyButton", top.PanelPopup.transform);
            top.ResumeButton = Add<Button>("ResumeButton", top.PanelPopup.transform);
            top.PanelRewardPopup = RewardPopup(top.transform);
            top.PanelInfo = InfoPopup(top.transform);
            // Fill runs after the explicit fields, so it only creates what is still empty.
            Fill(top);

            Add<LuckyWheel>("LuckyWheel");
            Add<MysteryBox>("MysteryBox");
            Add<AchievementController>("AchievementController");

            var show = Add<MIBEVO_Show>("MIBEVO_Show");
            show.show_on_timer = true;
            // The canvas children are added without being assigned to any field here.
            var canvas = Child("AdCanvas", show.transform);
            Add<Text>("FakeMessageText", canvas.transform);
            Add<Button>("CloseButton", canvas.transform);
            Add<AdMobControllerGM>("AdMobControllerGM");
            Add<MIBEVO_Init>("MIBEVO_Init");
        }

        private static GuiProfile ProfilePanel(Transform parent)
        {
            // InputName is skipped and then pointed at the object Make created for Name, so both
            // fields share it.
            var profile = Make<GuiProfile>("PanelProfile", parent, "InputName");
            profile.InputName = profile.Name;
            // One AvatarProfile is made per avatar in the resource data, named Avatar0, Avatar1
            // and so on; only the count of the data is used.
            profile.AvatarProfiles = Load<AvatarsData>("Data/Avatars").Avatars
                .Select((a, i) => Make<AvatarProfile>("Avatar" + i, profile.transform)).ToArray();
            profile.gameObject.SetActive(false);
            return profile;
        }

        private static VipPanel VipPanel(Transform parent, out VipState[] states)
        {
            var panel = Make<VipPanel>("PanelVip", parent);
            // One VipState is made per LevelPlayer entry, named Tier0 upward.
            states = Load<VipData>("Data/Vip").LevelPlayer
                .Select((tier, i) => Make<VipState>("Tier" + i, panel.transform)).ToArray();
            panel.gameObject.SetActive(false);
            return panel;
        }

        private static GameObject AchievementsPanel(Transform parent, out AchievementAttribute[] rows, out Button close)
        {
            var panel = Child("AchievementsPanel", parent, false);
            // One row is made per achievement, inside a panel that is inactive from the start.
            rows = Load<AchievemntsData>("Data/Achievements").Achievements
                .Select((a, i) => Make<AchievementAttribute>("Achievement" + i, panel.transform)).ToArray();
            close = Add<Button>("CloseAchivButton", panel.transform);
            return panel;
        }

        private static PopupInfo InfoPopup(Transform parent)
        {
            var popup = Make<PopupInfo>("PopupInfo", parent);
            // CloseButton adds a child button whose persistent call hides this popup.
            CloseButton(popup.gameObject);
            popup.gameObject.SetActive(false);
            return popup;
        }

        private static PopupCongratulations RewardPopup(Transform parent)
        {
            var popup = Make<PopupCongratulations>("PopupReward", parent);
            popup.gameObject.SetActive(false);
            return popup;
        }
    }
}
