/*
 * Loads game scenes behind a loading screen and offers helpers that change the player values held
 * in GameData. Each Load method maps a scene type to a scene name set in the inspector, starts an
 * asynchronous load in a coroutine and switches the Sounder music at once. AddExp and AddPts go
 * through GameData setters, so they trigger the level and VIP checks. GetChips adds the current
 * tier's percentage bonus to a chip amount.
 */
#region Using Directives

using System.Collections;
using Assets.MainScripts.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#endregion

namespace Assets.MainScripts
{
    public class GameManager : Singleton<GameManager>
    {
        public static GameManager Instanse;

        [Header("Scene Name")]
        [SerializeField]
        private string _sceneMenu = "Menu";
        [SerializeField]
        private string _scenePokerGame = "PokerGame";
        [SerializeField]
        private string _sceneVideoPokerGame = "VideoPokerGame";
        [SerializeField]
        private string _sceneBlackJackGame = "BlackJackGame";
        [SerializeField]
        private string _sceneSlotGame = "SlotGame";

        private bool _bigWin = true;

        public bool BigWin
        {
            get { return _bigWin; }
            set { _bigWin = value; }
        }

        public System.Action SceneLoadAction;

        public GameObject LoadScreenGameObject;
        public Slider Progress;

        /// <summary>
        /// Shows the loading screen and yields one frame so it is drawn before loading starts. It
        /// then copies AsyncOperation.progress into the slider each frame until the load is done.
        /// </summary>
        private IEnumerator cr_LoadLevel(string levelName)
        {
            LoadScreenGameObject.SetActive(true);

            yield return new WaitForEndOfFrame();

            AsyncOperation ao = SceneManager.LoadSceneAsync(levelName);

            while (!ao.isDone)
            {
                Progress.value = ao.progress;

                yield return null;
            }

            yield return null;

            ao.allowSceneActivation = true;
            LoadScreenGameObject.SetActive(false);
        }

        private void SceneLoad(SceneType sceneType, int index = 0)
        {
            switch (sceneType)
            {
                case SceneType.Menu:
                    StartCoroutine(cr_LoadLevel(_sceneMenu));
                    // The music switch starts right away, before the new scene has finished
                    // loading.
                    Singleton<Sounder>.Instance.SetMenuAudio();
                    break;
                case SceneType.Poker:
                    StartCoroutine(cr_LoadLevel(_scenePokerGame));
                    Singleton<Sounder>.Instance.SetPokerAudio();
                    break;
                case SceneType.VideoPoker:
                    StartCoroutine(cr_LoadLevel(_sceneVideoPokerGame));
                    Singleton<Sounder>.Instance.SetPokerAudio();
                    break;
                case SceneType.BlackJack:
                    StartCoroutine(cr_LoadLevel(_sceneBlackJackGame));
                    Singleton<Sounder>.Instance.SetBlackJackAudio();
                    break;
                case SceneType.Slots:
                    // Slot scenes are named by suffix: with the default name, index 2 loads
                    // "SlotGame2".
                    StartCoroutine(cr_LoadLevel(_sceneSlotGame + index));
                    Singleton<Sounder>.Instance.SetBlackJackAudio();
                    break;
            }
        }

        public void LoadPokerGame()
        {
            SceneLoad(SceneType.Poker);
        }
        public void LoadVideoPokerGame()
        {
            SceneLoad(SceneType.VideoPoker);
        }
        public void LoadBlackJackGame()
        {
            SceneLoad(SceneType.BlackJack);
        }
        public void LoadSlotsGame(int id)
        {
            SceneLoad(SceneType.Slots, id);
        }
        public void LoadMenu()
        {
            SceneLoad(SceneType.Menu);
        }

        public void AddExp(int count = 10)
        {
            // Raising Exp fires ExpChanged, which runs GameData.LevelUp once GameData has
            // subscribed it.
            Singleton<GameData>.Instance.Exp += count;
        }

        public void AddPts(int count = 5)
        {
            // Pts likewise feeds GameData.VipUp through PtsChanged.
            Singleton<GameData>.Instance.Pts += count;
        }

        public void AddMoney(int count = 1000)
        {
            // GoldChanged fires inside this setter, before AddMoneyAction is invoked.
            Singleton<GameData>.Instance.Gold += count;
            if (AddMoneyAction != null)
            {
                AddMoneyAction();
            }
        }

        public System.Action AddMoneyAction;

        /// <summary>
        /// Adds ChipsBonus percent of the amount for the current tier: 1000 chips at ChipsBonus 20
        /// give 1000 + 200 = 1200. With no tier (-1) the amount is returned unchanged.
        /// </summary>
        public long GetChips(long countChips)
        {
            float bonusChips;
            if (Singleton<GameData>.Instance.CurrentVip == -1)
            {
                bonusChips = 0;
            }
            else
            {
                bonusChips = (countChips / 100f) * Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[Singleton<GameData>.Instance.CurrentVip].ChipsBonus;
            }

            // The bonus is computed as a float and truncated by the cast, so 999 chips at
            // ChipsBonus 5 give 999 + 49 = 1048.
            return countChips + (long)bonusChips;
        }

        public void Congratulation(int reward)
        {
            // Shows the reward popup on the game-screen GUI; this method only displays the reward
            // and does not add it to Gold.
            Singleton<GuiGamesTop>.Instance.PanelRewardPopup.SetText(reward, true, "Achievement!\nYour Reward:");
        }
    }
}
