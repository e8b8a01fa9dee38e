/*
 * Runs a five-card video poker table. Both the Draw and Deal buttons call Shuffle, and the draw
 * flag switches it between dealing a fresh paid hand and replacing the cards that are not held,
 * then scoring and paying out. Money, bet limits, rewards and scoring live in
 * StaticDataVideoPoker.Instance, which must be initialised in Start before anything reads it. The
 * data is saved on exit to the menu or on quit. Every fifth finished hand asks MIBEVO_Show for an
 * interstitial ad.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Games.VideoPokerGame.Scripts.Data;
using Assets.Games.VideoPokerGame.Scripts.Interface;
using Assets.MainScripts;
using Assets.MainScripts.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Games.VideoPokerGame.Scripts
{
    public class MainControllerVideoPoker : MonoBehaviour
    {
        public static MainControllerVideoPoker Instance { get; set; }

        public GameCardVideoPoker[] Cards;

        public Text MoneyText;
        public Text BetText;
        public Text WinText;
        public Text ComboText;

        public GameObject PanelLose;
        public GameObject ComboPanel;

        public Button DrawButton;
        public Button DealButton;

        public AudioClip ButtonSound;

        public ChipsPanelVideoPoker ChipsPanelVideoPoker;

        /// <summary>
        /// Current stake, charged once per hand when the cards are dealt.
        /// </summary>
        private long bet;
        /// <summary>
        /// False before a deal and true between the deal and the draw; Shuffle picks the coroutine
        /// from it.
        /// </summary>
        private bool draw;
        CardCombo _currentCombo;

        /// <summary>
        /// Counts finished hands for the ad shown every fifth one.
        /// </summary>
        private int _countClick = 0;

        private void OnDestroy()
        {
            // Removes the shared poker data object along with the table; only ExitToMenu and
            // OnApplicationQuit save it first.
            Destroy(StaticDataVideoPoker.Instance.gameObject);
            GameManager.Instance.AddMoneyAction -= () => StaticDataVideoPoker.Instance.Money = GameData.Instance.Gold;
        }

        public void Start()
        {
            StaticDataVideoPoker.Instance.Init();
            InitGui();
            // Each scene start resets the bet to the minimum, whatever was bet before, and checks
            // that the money covers it.
            bet = StaticDataVideoPoker.Instance.MinBet;
            check_bet();

            MoneyText.text = StaticDataVideoPoker.Instance.Money.ToString();
            BetText.text = bet.ToString();

            foreach (var card in Cards)
            {
                card.Init();
            }
        }

        public void ExitToMenu()
        {
            StaticDataVideoPoker.Instance.Save();
            SceneManager.LoadSceneAsync("Menu");
        }

        private void OnApplicationQuit()
        {
            StaticDataVideoPoker.Instance.Save();
        }

        /// <summary>
        /// Sets every card face down with suit 0 and value 0, which Generate_new_card never draws,
        /// so the placeholders never block a real card. Clearing listeners first keeps a second
        /// call from adding Shuffle twice.
        /// </summary>
        protected void InitGui()
        {
            foreach (var cardVideoPoker in Cards)
            {
                cardVideoPoker.Create(0, 0);
                cardVideoPoker.IsOpen = false;
            }

            DrawButton.onClick.RemoveAllListeners();
            DrawButton.onClick.AddListener(Shuffle);

            DealButton.onClick.RemoveAllListeners();
            DealButton.onClick.AddListener(Shuffle);
            // Deal stays hidden until a hand has been dealt.
            DealButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Draws random suit 0–3 and value 1–13 until no card in the hand has that pair, so a hand
        /// never holds duplicates. The card being replaced is also checked, so it never gets its
        /// own old value back. With at most five of 52 cards taken, the loop always ends.
        /// </summary>
        private void Generate_new_card(GameCardVideoPoker card)
        {
            int newSuit;
            int newValue;
            bool taken;

            do
            {
                newSuit = UnityEngine.Random.Range(0, 4);
                newValue = UnityEngine.Random.Range(1, 14);
                taken = Cards.Any(t => t.Suit == newSuit && t.Value == newValue);
            } while (taken);

            card.Create(newSuit, newValue);
        }

        IEnumerator shuffle_all()
        {
            // The stake is taken when the hand starts, not when it is scored.
            StaticDataVideoPoker.Instance.Money -= bet;

            DrawButton.gameObject.SetActive(false);
            // Hiding Draw and disabling the chips keeps the bet fixed until the hand is finished.
            ChipsPanelVideoPoker.Chip = false;

            foreach (var gameCardVideoPoker in Cards)
            {
                gameCardVideoPoker.ChangeSpriteBack();
            }

            yield return new WaitForSeconds(0.2f);

            // Each card gets a new value with Hold cleared and Used set, revealed one every 0.1
            // seconds.
            foreach (var card in Cards)
            {
                Generate_new_card(card);
                card.Hold = false;
                card.IsOpen = true;
                card.Used = true;
                card.ChangeSprite();
                yield return new WaitForSeconds(0.1f);
            }

            DealButton.gameObject.SetActive(true);
            
            // The next Shuffle call goes to shuffle_free.
            draw = true;
        }

        IEnumerator shuffle_free()
        {
            DealButton.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.2f);

            

            // Unheld cards are replaced with new values; held cards keep theirs and are only
            // redrawn after a short wait. Used is cleared on all of them.
            foreach (var card in Cards)
            {
                if (!card.Hold)
                {
                    Generate_new_card(card);
                    card.Hold = false;
                    card.IsOpen = true;
                    card.disable_hold();
                    yield return new WaitForSeconds(0.1f);
                    card.ChangeSprite();
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                    card.ChangeSprite();
                }
                card.Used = false;
            }

            yield return new WaitForSeconds(0.4f);

            _currentCombo = StaticDataVideoPoker.Instance.CheckCards(Cards);

            if (_currentCombo == CardCombo.None)
            {
                // A losing hand may leave less money than the bet that was already paid, so the
                // bet is cut or the lose panel is shown.
                check_bet();
                WinText.text = "0";
            }
            else
            {
                StartCoroutine(set_combo_text());

                Debug.Log("Win bet: " + bet);

                // Combos up to Flush_Royal index Rewards by combo value minus one, and the later
                // ones (the pairs) use Rewards[0]. With bet 10 and reward 3, add is 10 + 30 = 40
                // before any GetChips change.
                if (_currentCombo <= CardCombo.Flush_Royal)
                {
                    var add = bet + bet*StaticDataVideoPoker.Instance.Rewards[(int) _currentCombo - 1];
                    if (GameManager.Instance)
                    {
                        add = GameManager.Instance.GetChips(add);
                    }

                    StaticDataVideoPoker.Instance.Money += add;
                    WinText.text = add.ToString();
                }
                else
                {
                    var add = bet + bet*StaticDataVideoPoker.Instance.Rewards[0];
                    if (GameManager.Instance)
                    {
                        add = GameManager.Instance.GetChips(add);
                    }

                    StaticDataVideoPoker.Instance.Money += add;
                    WinText.text = add.ToString();
                }
                // Needs an object named "Money" with an AudioSource in the scene.
                GameObject.Find("Money").GetComponent<AudioSource>().Play();
            }
                       
            MoneyText.text = StaticDataVideoPoker.Instance.Money.ToString();

            // Resets the table for a new paid deal.
            draw = false;
            DrawButton.gameObject.SetActive(true);
            ChipsPanelVideoPoker.Chip = true;

            _countClick++;

            if (GameManager.Instance)
            {
                GameManager.Instance.AddExp(40);
                GameManager.Instance.AddPts(3);
            }
            
            
            if (AchievementController.Instance)
            {
                AchievementController.Instance.CheckAchiv(AchievementType.GamesVideoPoker);
            }

            // Every fifth finished hand shows an interstitial and restarts the count.
            if (_countClick >= 5)
            {
                _countClick = 0;
                MIBEVO_Show.Instance.ShowNow();
            }
        }
               
        void Shuffle()
        {
            GetComponent<AudioSource>().PlayOneShot(ButtonSound);
            //   Инициализация массива и ГУИ выполняется раньше, чем автозапуск корутины старта.
            //  Поэтому для предотвращения ошибки запускаем всевозможные корунты остановки, перед
            // первым запуском метода.
            StopAllCoroutines();

            // StopAllCoroutines also stops set_combo_text before it can hide the panel, so it is
            // hidden here.
            ComboPanel.SetActive(false);

            StartCoroutine(!draw ? shuffle_all() : shuffle_free());
        }

        /// <summary>
        /// When money is below the bet the amount goes negative and the bet drops to exactly the
        /// money. With bet 50, money 30 and number 10 the amount is −20 and the bet becomes 30.
        /// </summary>
        public void bet_incr(int number)
        {
            // Each raise is capped at what the money leaves above the bet. With number 100 and 60
            // left the bet grows by 60, and with nothing left by nothing.
            long amount = number > StaticDataVideoPoker.Instance.Money - bet ? StaticDataVideoPoker.Instance.Money - bet : number;
            bet += amount;
            BetText.text = bet.ToString();
            // Needs an object named "Bet" with an AudioSource in the scene.
            GameObject.Find("Bet").GetComponent<AudioSource>().Play();
        }

        /// <summary>
        /// Does nothing while money covers the bet.
        /// </summary>
        public void check_bet()
        {
            if (StaticDataVideoPoker.Instance.Money >= bet)
                return;
            if (StaticDataVideoPoker.Instance.Money < StaticDataVideoPoker.Instance.MinBet)
            {
                PanelLose.gameObject.SetActive(true);
                return;
            }

            // Scans BetRow from last to first and makes the first entry that money can cover the
            // bet.
            for (int i = StaticDataVideoPoker.Instance.BetRow.Length - 1; i >= 0; i--)
            {
                if (StaticDataVideoPoker.Instance.BetRow[i] > StaticDataVideoPoker.Instance.Money)
                    continue;
                // Zeroing the bet first lets bet_incr cap against the full money. With BetRow {10,
                // 50, 100} and money 70, 100 is skipped and the bet becomes 50.
                bet = 0;
                bet_incr(StaticDataVideoPoker.Instance.BetRow[i]);
                break;
            }
        }

        /// <summary>
        /// All four pair combos show RewardsText[0], matching the Rewards[0] payout for pairs.
        /// Other combos use value minus one.
        /// </summary>
        IEnumerator set_combo_text()
        {
            ComboPanel.SetActive(true);
            switch (_currentCombo)
            {
                case CardCombo.Pair_aces:
                    ComboText.text = StaticDataVideoPoker.Instance.RewardsText[0];
                    break;
                case CardCombo.Pair_jacks:
                    ComboText.text = StaticDataVideoPoker.Instance.RewardsText[0];
                    break;
                case CardCombo.Pair_queens:
                    ComboText.text = StaticDataVideoPoker.Instance.RewardsText[0];
                    break;
                case CardCombo.Pair_kings:
                    ComboText.text = StaticDataVideoPoker.Instance.RewardsText[0];
                    break;
                default:
                    ComboText.text = StaticDataVideoPoker.Instance.RewardsText[(int)_currentCombo - 1];
                    break;
            }

            // The panel closes after two seconds unless Shuffle stops this coroutine first.
            yield return new WaitForSeconds(2f);
            ComboPanel.SetActive(false);
        }


    }
}
