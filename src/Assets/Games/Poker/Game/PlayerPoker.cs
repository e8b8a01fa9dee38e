/*
 * Holds one seat's state for a hand: stack, current bet, dealt cards, all-in and fold flags, and
 * the UI that shows them. SetBet is the single path that moves chips from the stack into the bet.
 * It also raises the controller's CurHighestBet and turns a zero stack into an all-in.
 * GetBetToBank drains the bet for the pot, and ClearCard resets the seat for the next hand. Action
 * words briefly replace the name text, and a delayed Invoke puts the name back.
 */
using System.Collections.Generic;
using Assets.MainScripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.Poker.Game
{
    public class PlayerPoker : MonoBehaviour
    {
        /// <summary>
        /// Seconds an action word stays in NameText before SetNameText restores the name.
        /// </summary>
        private const float ActionTextTime = 2.5f;
        private const int MoneyToSet = 1000;
        public bool IsPlayerAllIn;
        public bool IsPlayerFold;
        public int BetMoney;
        /// <summary>
        /// Written by the controller's SetPossibleBanks and reset to 0 in ClearCard; GetBankCount
        /// takes the highest value among seats in the hand, plus one.
        /// </summary>
        public int PossibleBanks;
        public Image[] CardsImages;
        public RectTransform DillerPointRecTransform;
        public Text AllMoneyText;
        public Text BetMoneyText;
        public Image AvatarImage;
        public Text NameText;
        public Image TimerImage;
        public Image GiftImage;
        public Text DebugTypeText;
        /// <summary>
        /// The bet as it stood when GetBetToBank last emptied it.
        /// </summary>
        [HideInInspector] public int LastBet;

        [SerializeField]
        private int _allMoney = 1000;
        string _name;

        public List<Card> Cards = new List<Card>();

        public readonly Color TransparentColor = new Color(1, 1, 1, 0);

        public int AllMoney
        {
            get { return _allMoney; }
            // Every stack change goes through this setter so AllMoneyText stays in step, which
            // means AllMoneyText must be assigned before the first write.
            set
            {
                _allMoney = value;
                AllMoneyText.text = AllMoney.ToString();
            }
        }

        void Start()
        {
        }

        /// <summary>
        /// The target image slot is picked by Cards.Count before the card is added, so the first
        /// card goes to CardsImages[0] and the second to CardsImages[1]. Bot seats are shown the
        /// inverted sprite until OpenCards reveals the real ones.
        /// </summary>
        public void AddCard(Card card, bool isBot)
        {
            GamePokerController.Instance.MoveCard(GamePokerController.Instance.InvetedCardStartPosition,
                CardsImages[Cards.Count].transform.position, CardsImages[Cards.Count],
                isBot ? GamePokerController.Instance.InvertedCardSprite : card.sprite);

            Cards.Add(card);
        }

        /// <summary>
        /// The flags are cleared before OnPlayerWait runs, so a seat with no chips gets the fold
        /// look and IsPlayerFold, and every other seat goes back to a white avatar. The card images
        /// are hidden by making them transparent, not by disabling them.
        /// </summary>
        public void ClearCard()
        {
            PossibleBanks = 0;
            IsPlayerAllIn = false;
            IsPlayerFold = false;
            OnPlayerWait();
            foreach (Image cardImage in CardsImages)
            {
                cardImage.color = TransparentColor;
            }
            Cards.Clear();
        }

        public void SetBet(int value)
        {
            // When the stack covers the amount, it all moves into the bet, and CurHighestBet rises
            // if this bet reaches it. Otherwise only the remaining stack moves, and CurHighestBet
            // is left as it was. Example: stack 30, value 50 gives BetMoney +30, stack 0, then
            // AllIn.
            if (AllMoney >= value)
            {
                BetMoney += value;
                BetMoneyText.text = BetMoney.ToString();
                AllMoney -= value;
                if (GamePokerController.Instance)
                    if (BetMoney >= GamePokerController.Instance.CurHighestBet)
                    {
                        GamePokerController.Instance.CurHighestBet = BetMoney;
                    }
            }
            else
            {
                Debug.Log("haven't money " + gameObject.name + " | need "+value.ToString()+ "  have "+ AllMoney.ToString());
                BetMoney += AllMoney;
                BetMoneyText.text = BetMoney.ToString();
                AllMoney -= AllMoney;
            }
            // Both branches can empty the stack. AllIn's IsPlayerAllIn guard makes a second call
            // in the same hand do nothing.
            if(AllMoney == 0)
            {
                AllIn();
            }
            GamePokerController.Instance.audioController.PlayBetSound();
        }

        /// <summary>
        /// Returns the bet, keeps it in LastBet and zeroes it; GetAllBets calls this for every seat
        /// when bets go to the pot.
        /// </summary>
        public int GetBetToBank()
        {
            int returnVal = BetMoney;
            LastBet = BetMoney;
            BetMoney = 0;
            BetMoneyText.text = BetMoney.ToString();

            return returnVal;
        }
        /// <summary>
        /// Pays the gap to the highest bet. Example: highest 40, own bet 10 gives SetBet(30); a
        /// shorter stack is moved whole by SetBet.
        /// </summary>
        public void Call()
        {
            SetActionText("Call");
            if (GamePokerController.Instance)
            {
                SetBet(GamePokerController.Instance.CurHighestBet - BetMoney);
            }
            if (AllMoney == 0)
            {
                AllIn();
            }
        }

        public void Check()
        {
            GamePokerController.Instance.audioController.PlayCheckSound();
            SetActionText("Check");
        }
        /// <summary>
        /// The amount is added to BetMoney as given, through the same SetBet path as a call.
        /// </summary>
        public void Raise(int value)
        {
            SetBet(value);
        }

        /// <summary>
        /// The guard makes sure AllInCount and DeckPoker.AllIns are counted only once per seat per
        /// hand, since ClearCard is what resets the flag. The flag is set before SetBet, so
        /// SetBet's own AllIn call returns at once. The seat's final BetMoney is recorded only
        /// after any remaining chips are pushed in.
        /// </summary>
        public void AllIn()
        {
            if (IsPlayerAllIn)
                return;
            IsPlayerAllIn = true;
            GamePokerController.Instance.PlayersController.AllInCount++;
            if (AllMoney > 0)
            {
                SetBet(AllMoney);
            }

            GamePokerController.Instance.DeckPoker.AllIns.Add(BetMoney);
            OnPlayerAllIn();
        }

        /// <summary>
        /// Removes the seat from the controller's CurPlayers when a controller exists; the fold
        /// visuals are applied either way.
        /// </summary>
        public void Fold()
        {
            if (GamePokerController.Instance)
            {
                GamePokerController.Instance.PlayersController.RemovePlayerFromGame(this);
                GamePokerController.Instance.audioController.PlayFoldSound();
            }

            OnPlayerFold();
        }

        public void OnPlayerActive()
        {
            TimerImage.fillAmount = 1;
        }

        /// <summary>
        /// Picks the waiting look in priority order: all-in text, then the fold look for an empty
        /// stack, then a white avatar. The turn timer is emptied in all three cases.
        /// </summary>
        public void OnPlayerWait()
        {
            if (IsPlayerAllIn)
            {
                OnPlayerAllIn();
            }
            else if (AllMoney <= 0)
            {
                OnPlayerFold();
            }
            else if (!IsPlayerAllIn) AvatarImage.color = Color.white;

            TimerImage.fillAmount = 0;
        }
        /// <summary>
        /// Also sets IsPlayerFold, so a broke seat reset by ClearCard counts as folded.
        /// </summary>
        void OnPlayerFold()
        {
            SetActionText("Fold");
            IsPlayerFold = true;
            AvatarImage.color = Color.gray;

            TimerImage.fillAmount = 0;
        }

        void OnPlayerAllIn()
        {
            SetActionText("All in");
        }

        public void SetBotInfo(BotPokerInfo botPokerInfo)
        {
            AvatarImage.sprite = botPokerInfo.Avatar;
            SetName(botPokerInfo.Name);
        }

        public void SetName(string Name)
        {
            _name = Name;
            SetNameText();
        }

        private void SetNameText()
        {
            NameText.text = _name;
        }

        /// <summary>
        /// The name is restored by an Invoke called with the method's name as a string, so renaming
        /// SetNameText breaks the restore. Each call queues its own Invoke.
        /// </summary>
        private void SetActionText(string text)
        {
            NameText.text = text;
            Invoke("SetNameText", ActionTextTime);
        }

        /// <summary>
        /// Inspector context-menu entry that resets the stack to MoneyToSet.
        /// </summary>
        [ContextMenu("SetMoney")]
        public void SetMoney()
        {
            AllMoney = MoneyToSet;
        }
    }
}
