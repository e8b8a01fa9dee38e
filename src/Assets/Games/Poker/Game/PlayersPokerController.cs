/*
 * Manages the seats at the table and the flow of betting. Players holds every seat still at the
 * table, while CurPlayers holds the seats in the current hand and shrinks on fold.
 * CurActivePlayerId, CurDillerId and LastRaiseId all index CurPlayers and wrap through
 * ClampPlayerId. A hand starts with SetCurrentPlayers, a dealer method, SetBlinds, SetPlayersCards
 * and SetActiveStartPlayer. Each action updates the active seat, then EndStep passes control to
 * the game controller's SetActiveNextPlayer. SetActiveNextPlayer here moves the turn on, checks
 * whether the round is over, and either shows the human controls or lets a bot act.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.MainScripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// Plain wrapper that GetAllBets returns, holding one bet per seat in Players order.
    /// </summary>
    public class IntArray
    {
        public int[] Array;
    }

    public class PlayersPokerController : MonoBehaviour
    {
        /// <summary>
        /// Number of hole cards dealt to each seat.
        /// </summary>
        private const int PlayerCardsCount = 2;
        public ControlPanel ControlPanel;
        public RaisePanel RaisePanel;

        public BotsPokerInfos BotsPokerInfos;

        public List<PlayerPoker> Players = new List<PlayerPoker>();
        public List<PlayerPoker> CurPlayers = new List<PlayerPoker>();
        private int _playerTutSteps;

        /// <summary>
        /// This and the next two ids start at -1 and index CurPlayers once set.
        /// </summary>
        public int CurActivePlayerId = -1;
        public int CurDillerId = -1;
        public int LastRaiseId = -1;
        [HideInInspector]
        public float DelayBetweenGoToNextPlayer = 0.2f;
        /// <summary>
        /// Incremented by PlayerPoker.AllIn and reset to 0 by SetCurrentPlayers.
        /// </summary>
        public int AllInCount;

        /// <summary>
        /// Dealer position kept apart from CurDillerId, which Fold can shift; SetNextDiller
        /// advances from this value.
        /// </summary>
        private int _globalDillerId = -1;
        private int _foldCount;
        /// <summary>
        /// True after a dealer is placed or a round ends, and cleared by every action except fold.
        /// While it is true, CheckEndBettingRound never ends the round, so a round cannot close
        /// before someone has acted.
        /// </summary>
        private bool _isCanFoldStartPlayer = true;

        public int FoldCount
        {
            get { return _foldCount; }
            set
            {
                _foldCount = value;
            }
        }

        /// <summary>
        /// Seats are removed by index in the fixed order 4, 5, 2, 1, each on the list already
        /// shrunk by the ones before. Example with eight seats and count 4: the seats originally at
        /// 0, 3, 5 and 7 remain. Every remaining seat gets the buy-in, or 80 without GameData.
        /// </summary>
        public void SetPlayerCount(int count)
        {
            if (count < 8)
            {
                RemovePlayerFromDeckAtStartOnly(4);
            }
            if (count < 7)
            {
                RemovePlayerFromDeckAtStartOnly(5);
            }
            if (count < 6)
            {
                RemovePlayerFromDeckAtStartOnly(2);
            }
            if (count < 5)
            {
                RemovePlayerFromDeckAtStartOnly(1);
            }

            foreach (PlayerPoker pl in Players)
            {
                pl.AllMoney = GameData.Instance ? GameData.Instance.LocationDataPoker.Locations[GameData.Instance.SelectedIdLocation].BuyIn : 80;
            }
        }

        private void RemovePlayerFromDeckAtStartOnly(int id)
        {
            // The removed seat is hidden as well as dropped from Players.
            Players[id].gameObject.SetActive(false);
            Players.RemoveAt(id);
        }

        /// <summary>
        /// Only players with chips join the hand; the local player being out means a loss, and
        /// otherwise one or fewer left means a win.
        /// </summary>
        public void SetCurrentPlayers()
        {
            // ClearCard runs for every seat, broke ones included, so those seats get the fold
            // look.
            AllInCount = 0;
            CurPlayers.Clear();
            foreach (PlayerPoker pl in Players)
            {
                if (pl.AllMoney > 0)
                {
                    CurPlayers.Add(pl);
                }
                pl.ClearCard();
            }
            if (GamePokerController.Instance)
            {
                // Players[PlayerId] is the local player's seat; losing is checked before winning.
                if (!CurPlayers.Contains(Players[GamePokerController.Instance.PlayerId]))
                    GamePokerController.Instance.LoseGame();
                    
                else if (CurPlayers.Count <= 1)
                    GamePokerController.Instance.WinGame();
                
            }
        }
        public void SetPlayersCards()
        {
            
            // Starts the timed deal and returns at once; the cards arrive over the following
            // frames.
            StartCoroutine(SetPlayersCardsCoroutine());
        }

        IEnumerator SetPlayersCardsCoroutine()
        {
            WaitForSeconds time = new WaitForSeconds(DelayBetweenGoToNextPlayer);
            WaitForSeconds halfTime = new WaitForSeconds(DelayBetweenGoToNextPlayer*0.5f);
            // Dealing starts at the seat after the dealer and wraps at the end of the list. The
            // loop runs once per seat but deals by the seat counter, not pl. Each seat gets both
            // cards in a row, with half the delay between cards and the full delay between seats.
            // Example: 4 seats with dealer 2 deals to seats 3, 0, 1, 2. Seats that have a BotPoker
            // component get face-down sprites.
            int seat = CurDillerId;
            foreach (PlayerPoker pl in CurPlayers)
            {
                seat++;
                if (seat >= CurPlayers.Count)
                {
                    seat = 0;
                }
                for (int j = 0; j < PlayerCardsCount; j++)
                {
                    CurPlayers[seat].AddCard(GamePokerController.Instance.CardsController.GetCard(),
                        CurPlayers[seat].GetComponent<BotPoker>());
                    yield return halfTime;
                }

                yield return time;
            }
        }

        public void SetActiveStartPlayer()
        {
            // Action starts three seats past the dealer, after both blinds. Example: 5 seats with
            // dealer 1 gives 4; with 2 seats and dealer 0 it gives 1.
            CurActivePlayerId = (CurDillerId + 3) % CurPlayers.Count;
            CurPlayers[CurActivePlayerId].OnPlayerActive();

            if (GamePokerController.Instance)
            {
                SetControlPanel();
            }
            else BotStep();
        }

        public void SetActiveNextPlayer()
        {
            // Advances past all-in seats until a seat can act or the game ends. Without a
            // controller the loop condition is false, so it advances once. CheckEndBettingRound
            // may call EndBettingRound, which moves the active seat itself before this seat is
            // marked active.
            do
            {
                CurPlayers[CurActivePlayerId].OnPlayerWait();
                CurActivePlayerId = ClampPlayerId(CurActivePlayerId + 1);
                CheckEndBettingRound();

                CurPlayers[CurActivePlayerId].OnPlayerActive();
            } while (CurPlayers[CurActivePlayerId].IsPlayerAllIn &&
                     (GamePokerController.Instance && !GamePokerController.Instance.isGameEnd));

            if (GamePokerController.Instance)
            {
                if (GamePokerController.Instance.isGameEnd)
                {
                    CurPlayers[CurActivePlayerId].OnPlayerWait();
                }
                else SetControlPanel();
            }
            else BotStep();
        }

        public void SetControlPanel()
        {
            // The human controls appear for the local player's seat, or for every seat when bots
            // are off. The call button is shown only when this seat is behind the highest bet.
            if (CurPlayers[CurActivePlayerId] == Players[GamePokerController.Instance.PlayerId] ||
                !GamePokerController.Instance.WithBots)
            {
                GamePokerController.Instance.audioController.PlayPlayerTurnSound();

                ControlPanel.SetActiveContainer(true);
                ControlPanel.SetActiveCallButton(CurPlayers[CurActivePlayerId].BetMoney <
                                                      GamePokerController.Instance.CurHighestBet);
                // A raise is offered only when bet plus stack exceeds highest + big blind.
                // Example: highest 40, big blind 20, bet 10, stack 100 gives 60 < 110, so the
                // panel gets 60 and 100. Otherwise only all-in is offered.
                if (GamePokerController.Instance.CurHighestBet + GamePokerController.Instance.BigBlind <
                    CurPlayers[CurActivePlayerId].BetMoney + CurPlayers[CurActivePlayerId].AllMoney)
                {
                    RaisePanel.SetActivePanel(true);
                    RaisePanel.SetRaisePanel(
                        GamePokerController.Instance.CurHighestBet + GamePokerController.Instance.BigBlind,
                        CurPlayers[CurActivePlayerId].AllMoney);

                    ControlPanel.SetActiveAllInButton(false);
                }
                else
                {
                    RaisePanel.SetActivePanel(false);
                    ControlPanel.SetActiveAllInButton(true);
                }
            }
            else
            {
                ControlPanel.SetActiveContainer(false);
                BotStep();
            }
        }

        private void BotStep()
        {
            if (!GamePokerController.Instance)
                return;
            // Only seats that have a BotPoker component make a move; a human seat waits for the
            // control panel.
            if (CurPlayers[CurActivePlayerId].GetComponent<BotPoker>())
            {
                CurPlayers[CurActivePlayerId].GetComponent<BotPoker>().MakeStep();
            }
        }

        private void SetActivePlayerById(int id)
        {
            CurPlayers[CurActivePlayerId].OnPlayerWait();
            CurActivePlayerId = ClampPlayerId(id);
            CurPlayers[CurActivePlayerId].OnPlayerActive();
        }

        public void SetRandomDiller()
        {
            // Picks a dealer from 0 to Count - 1, since the integer overload of Random.Range
            // excludes the upper bound.
            CurDillerId = Random.Range(0, CurPlayers.Count);
            _globalDillerId = CurDillerId;
            SetDillerPosition();
        }

        public void SetNextDiller()
        {
            // Wraps against the current CurPlayers count.
            _globalDillerId = ClampPlayerId(_globalDillerId + 1);
            CurDillerId = _globalDillerId;
            SetDillerPosition();
        }

        public void SetDillerById(int id)
        {
            _globalDillerId = ClampPlayerId(id);
            CurDillerId = _globalDillerId;

            SetDillerPosition();
        }


        private void SetDillerPosition()
        {
            // Resetting here means the first round after a dealer change cannot end before an
            // action.
            _isCanFoldStartPlayer = true;

            if (GamePokerController.Instance)
            {
                GamePokerController.Instance.Diller.SetDillerPosition(CurPlayers[CurDillerId].DillerPointRecTransform.position);
            }
        }


        public void SetBlinds()
        {
            // The small blind goes to the seat after the dealer and the big blind to the next one,
            // with wrapping. LastRaiseId then points at the seat after the big blind, which is the
            // first to act. Example: 4 seats with dealer 3 gives SB 0, BB 1 and LastRaiseId 2.
            // Heads-up with dealer 0 gives SB 1, BB 0 and LastRaiseId 1.
            int seat = CurDillerId;
            for (int i = 0; i < 2; i++)
            {
                seat = ClampPlayerId(seat + 1);
                if (GamePokerController.Instance)
                {
                    SetBlind(seat,
                        i == 0 ? GamePokerController.Instance.SmallBlind : GamePokerController.Instance.BigBlind);
                }

            }
            if (GamePokerController.Instance)
            {
                GamePokerController.Instance.CurHighestBet = GamePokerController.Instance.BigBlind;
            }
            LastRaiseId = ClampPlayerId(seat + 1);
        }

        void SetBlind(int seat, int bet)
        {
            CurPlayers[seat].SetBet(bet);
        }

        public void RemovePlayerFromGame(PlayerPoker player)
        {
            CurPlayers.Remove(player);
        }

        void CheckEndBettingRound()
        {
            // The round can only close when action returns to the last raiser's seat and every
            // player with chips left has matched the highest bet.
            if (CurActivePlayerId != LastRaiseId) return;
            // Example: bets 20, 20, 10 with the 10 seat not all-in keeps the round open.
            int highestBet = CurPlayers.Max(p => p.BetMoney);
            if (CurPlayers.Any(p => !p.IsPlayerAllIn && p.BetMoney < highestBet)) return;


            int lastBet = CurPlayers[LastRaiseId].BetMoney;
            Debug.Log("allinsCount: " + AllInCount);
            // When at most one seat is not all-in, betting cannot continue, so the hand is pushed
            // forward through EndGameBeforTime. The round-ending step below still runs afterwards.
            if (AllInCount < CurPlayers.Count - 1)
            {
                // Any seat with a different bet that is not all-in keeps the round open.
                for (int i = 0; i < CurPlayers.Count; i++)
                {
                    if (lastBet == CurPlayers[i].BetMoney || CurPlayers[i].IsPlayerAllIn)
                        continue;
                    Debug.Log("not end round - to small bet at " + i + " " + CurPlayers[i].BetMoney + "money");
                    return;
                }
            }
            else
            {
                EndGameBeforTime();
            }

            // Blocks the end of the round until someone has taken a non-fold action since the
            // dealer was placed or the last round ended.
            if (_isCanFoldStartPlayer) return;
            EndBettingRound();
        }

        public void EndBettingRound()
        {
            _isCanFoldStartPlayer = true;
            // The next round starts at the seat after the dealer, and that seat also becomes the
            // point where the round closes.
            SetActivePlayerById(CurDillerId + 1);
            LastRaiseId = ClampPlayerId(CurDillerId + 1);

            if (GamePokerController.Instance)
                GamePokerController.Instance.GoToNextStage();
        }

        private static void EndGameBeforTime()
        {
            if (!GamePokerController.Instance)
                return;

            // Advances the game controller's stage three times in a row.
            GamePokerController.Instance.GoToNextStage();
            GamePokerController.Instance.GoToNextStage();
            GamePokerController.Instance.GoToNextStage();
        }

        public void Call()
        {
            CurPlayers[CurActivePlayerId].Call();
            // Call, Check, Raise and AllIn each clear _isCanFoldStartPlayer before handing the
            // turn on.
            _isCanFoldStartPlayer = false;
            EndStep();
        }

        public void Check()
        {
            CurPlayers[CurActivePlayerId].Check();
            _isCanFoldStartPlayer = false;
            EndStep();
        }

        public void Raise()
        {
            Raise(RaisePanel.CurRaise);
        }

        public void BotTutorialRaise()
        {
            // Raises by a fixed 8 chips for the tutorial bot.
            BotRaise(8);
        }

        public void BotRaise(int raiseAmount)
        {
            Raise(raiseAmount);
        }

        private void Raise(int raiseAmount)
        {
            CurPlayers[CurActivePlayerId].Raise(raiseAmount);
            // The raiser becomes the closing seat, so the round can only end when action comes
            // back to them.
            LastRaiseId = CurActivePlayerId;
            _isCanFoldStartPlayer = false;
            EndStep();
        }

        public void AllIn()
        {
            CurPlayers[CurActivePlayerId].AllIn();
            _isCanFoldStartPlayer = false;
            EndStep();
        }
        public void Fold()
        {
            Debug.Log("remove player " + CurPlayers[CurActivePlayerId]);
            // PlayerPoker.Fold removes this seat from CurPlayers first, which shifts every later
            // index down by one. The ids are then adjusted to match that shift.
            CurPlayers[CurActivePlayerId].Fold();

            // Example: 4 seats, active 1 folds with LastRaiseId 3; LastRaiseId becomes 2 and still
            // points at the same seat.
            if (LastRaiseId > CurActivePlayerId)
            {
                LastRaiseId = ClampPlayerId(LastRaiseId - 1);
            }
            else if (LastRaiseId >= CurPlayers.Count)
            {
                LastRaiseId = ClampPlayerId(LastRaiseId + 1);
            }
            if (CurDillerId >= CurActivePlayerId)
            {
                CurDillerId = ClampPlayerId(CurDillerId - 1);
            }
            // Steps back one seat so the next advance lands on the seat that slid into the folded
            // seat's index.
            CurActivePlayerId = ClampPlayerId(CurActivePlayerId - 1);

            FoldCount++;
            EndStep();
        }

        private static void EndStep()
        {
            // Without a game controller, nothing moves the turn on.
            if (!GamePokerController.Instance) return;
            GamePokerController.Instance.SetActiveNextPlayer();
        }

        int ClampPlayerId(int value)
        {
            // Wraps by jumping to an end instead of using modulo. Example: with 4 seats, both 4
            // and 5 give 0, and -1 gives 3.
            if (value >= CurPlayers.Count)
            {
                return 0;
            }
            if (value < 0)
            {
                return CurPlayers.Count-1;
            }
            return value;
        }

        public IntArray GetAllBets()
        {
            // Empties and collects every seat in Players, including folded ones, so index i
            // matches Players[i].
            var returnValue = new IntArray();
            returnValue.Array  = new int[Players.Count];
            for (int i = 0; i < Players.Count; i++)
            {
                returnValue.Array[i] = Players[i].GetBetToBank();
            }
            return returnValue;
        }

        public void SetPossibleBanks(int idPlayer, int idBank)
        {
            Players[idPlayer].PossibleBanks = idBank;
        }
        public int GetBankCount()
        {
            // Appending 0 keeps Max from throwing on an empty CurPlayers, which then gives 1.
            // Example: values 0, 2, 1 give 3.
            int maxP = CurPlayers.Select(t => t.PossibleBanks).Concat(new[] {0}).Max();
            return maxP + 1;
        }

        public void SetBotNames(int playerId)
        {
            for (int i = 0; i < Players.Count; i++)
            {
                if (i != playerId)
                {
                    Players[i].SetBotInfo(BotsPokerInfos.GetBotInfo());
                    // Each bot has a 10% chance to show a random gift from PlayerPokerData.Gifts.
                    if (Random.value < 0.1f)
                    {
                        if(!Players[i].GiftImage) continue;
                        Players[i].GiftImage.sprite = PlayerPokerData.Instance.Gifts[Random.Range(0, PlayerPokerData.Instance.Gifts.Count)].GiftSprite;
                        Players[i].GiftImage.color=Color.white;
                    }
                }
                else
                {
                    Players[i].SetName("You");
                    // Without PlayerPokerData, the local avatar and gift are both left as they
                    // are.
                    if (!PlayerPokerData.Instance) continue;

                    if(GameData.Instance)
                        Players[i].AvatarImage.sprite = GameData.Instance.AvatarsData.Avatars[GameData.Instance.UsedAvatarId].Avatar;
                    if (!Players[i].GiftImage) continue;
                    // The local seat shows the chosen gift, or a transparent image when UsedGiftId
                    // is negative.
                    if (PlayerPokerData.Instance.UsedGiftId >= 0)
                    {
                        Players[i].GiftImage.sprite =
                            PlayerPokerData.Instance.Gifts[PlayerPokerData.Instance.UsedGiftId].GiftSprite;
                        Players[i].GiftImage.color = Color.white;
                    }
                    else
                    {
                        Players[i].GiftImage.color = new Color(1, 1, 1, 0);
                    }
                }
            }
        }

        public void SetBots(int playerId)
        {
            SetBotNames(playerId);
            for (int i = 0; i < Players.Count; i++)
            {
                if (i != playerId)
                {
                    // Adding BotPoker makes these seats act through BotStep and get face-down
                    // cards when dealt.
                    Players[i].gameObject.AddComponent<BotPoker>();
                }
            }
        }

        public void SetBotsForTutorial(int playerId)
        {
            // Only names and looks are set; no BotPoker is added here.
            SetBotNames(playerId);
        }

        public void OpenCards()
        {
            foreach (PlayerPoker pp in CurPlayers)
            {
                for (int i = 0; i < pp.Cards.Count; i++)
                {
                    // Swaps each image in the hand to the card's real sprite, undoing the
                    // face-down sprite given at deal.
                    pp.CardsImages[i].sprite = pp.Cards[i].sprite;
                }
            }
        }
    }
}
