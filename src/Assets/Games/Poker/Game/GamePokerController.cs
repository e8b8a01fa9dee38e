/*
 * Drives a hold'em style poker table from the deal to the payout, then loops. Awake turns the
 * selected location's stack into the blinds, seats five to eight players and starts the first
 * deal. Each deal resets the stage, picks the dealer and blinds, deals the cards and, after a wait
 * scaled by the player count, hands the turn to the first player. Turns move on through
 * SetActiveNextPlayer, which restarts StepTimer, and a timer that runs out folds the active
 * player. GoToNextStage moves bets into the banks and reveals the flop, turn and river; its fourth
 * call ends the deal, where FindWinner resolves each bank holding money, GetRewards pays it, and a
 * new deal is scheduled. The rest animates cards and winner markers and toggles menus, pausing
 * play through Time.timeScale.
 */
using Assets.MainScripts;
using Assets.MainScripts.Data;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace Assets.Games.Poker.Game
{
    public class GamePokerController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; the controller that last ran Awake in the scene holds it.
        /// </summary>
        public static GamePokerController Instance;
        public CardsController CardsController;
        public PlayersPokerController PlayersController;
        public LoseWinController LoseWinController;
        public AudioControllerPoker audioController;
        public DeckPoker DeckPoker;
        public StepTimer StepTimer;
        public Diller Diller;
        /// <summary>
        /// Not meant for the Inspector: Awake always sets it to half the big blind by integer
        /// division, so a stack of 25 gives 12.
        /// </summary>
        [HideInInspector]
        public int SmallBlind;
        /// <summary>
        /// The default of 20 is replaced in Awake, by the selected location's Stack when GameData
        /// exists and by 8 otherwise.
        /// </summary>
        public int BigBlind = 20;
        /// <summary>
        /// Reset to 0 when the flop, turn and river are revealed in GoToNextStage.
        /// </summary>
        public int CurHighestBet;
        /// <summary>
        /// Evaluates one hand per call and leaves the result in its fields, which FindWinner copies
        /// out at once.
        /// </summary>
        public CombinationsController CombinationsController;
        public PossibleCombinationsController PossibleCombinationsController;

        /// <summary>
        /// Filled by FindWinner with one entry per player eligible for the bank being resolved,
        /// then pruned as hands lose ties. MaxCardsValues holds one IntArray per entry and must
        /// stay index-aligned with this list, so every removal deletes the same index from both.
        /// </summary>
        public List<CombinationValue> CombinationValues = new List<CombinationValue>();
        /// <summary>
        /// The ForDebug lists get the same entries but are never pruned, so after FindWinner they
        /// still show every eligible hand for that bank.
        /// </summary>
        public List<CombinationValue> CombinationValuesForDebug = new List<CombinationValue>();
        public List<IntArray> MaxCardsValues = new List<IntArray>();
        public List<IntArray> MaxCardsValuesForDebug = new List<IntArray>();

        /// <summary>
        /// Index of the human player in PlayersController.Players; Awake fixes it at 0, and
        /// SetActiveNextPlayer compares that player with the active one to choose the turn time.
        /// </summary>
        public int PlayerId;
        /// <summary>
        /// Overwritten in Awake with a random count from 5 to 8, because Random.Range with int
        /// arguments excludes the upper bound.
        /// </summary>
        public int PlayersAtTheDeck = 8;
        public bool WithBots = true;
        /// <summary>
        /// Seconds for a bot's turn; playerStepTime is the human's turn time, and Awake keeps it at
        /// least this large.
        /// </summary>
        public int stepTime = 10;
        public int playerStepTime = 10;


        /// <summary>
        /// Face-down card template: MoveCard clones it under the same parent for each card flight.
        /// </summary>
        public GameObject InvertedCardGo;
        [HideInInspector]
        public Vector2 InvetedCardStartPosition;
        [HideInInspector]
        public Sprite InvertedCardSprite;

        public GameObject WinnerGo;

        public GameObject HelpMenuGo;
        public GameObject ExitPanelGo;
        public GameObject ShopPanelGo;
        public GameObject RestartButtonGo;

        [HideInInspector]
        public ShopMenu ShopMenu;

        /// <summary>
        /// Set for each new deal so that the first SetActiveNextPlayer call picks the starting
        /// player instead of advancing.
        /// </summary>
        private bool isJustStart;
        /// <summary>
        /// True only until the first deal, which picks a random dealer; later deals rotate the
        /// dealer.
        /// </summary>
        private bool isFirstStart = true;

        /// <summary>
        /// Flight time of one card in MoveCard, also part of the wait after dealing.
        /// </summary>
        private float cardDelay = 0.4f;
        /// <summary>
        /// Seconds between EndGame and the next StartGame; Invoke counts scaled time, so a paused
        /// game delays it too.
        /// </summary>
        private float startNewGameDelay = 5f;
        [HideInInspector]
        public int curStageId;
        /// <summary>
        /// Set by EndGame and cleared at the next deal; while it is set, a timer expiry folds no
        /// one and no new turn timer starts.
        /// </summary>
        public bool isGameEnd;
        /// <summary>
        /// Counts finished deals so that MIBEVO_Show.Instance.ShowNow runs on every third one.
        /// </summary>
        private int _countEndGame = 0;
        private void Awake()
        {
            // The true argument lets GetComponentInChildren find the ShopMenu even while the shop
            // panel is inactive.
            ShopMenu = ShopPanelGo.GetComponentInChildren<ShopMenu>(true);
            if (GameData.Instance)
            {
                BigBlind = GameData.Instance.LocationDataPoker.Locations[GameData.Instance.SelectedIdLocation].Stack;
                // With both times at 10: location 0 gives bet 0 and leaves playerStepTime at 10,
                // while location 1 gives bet 5, so 10 / (2*5) = 1, which the clamp below lifts
                // back to 10. Any integer result below stepTime is raised to it.
                int bet = GameData.Instance.SelectedIdLocation * 5;
                if (bet > 0)
                {
                    playerStepTime /= 2*bet;
                }
                if (playerStepTime < stepTime)
                {
                    playerStepTime = stepTime;
                }
                

            }
            else
            {
                BigBlind = 8;
            }
            SmallBlind = BigBlind / 2;

            Instance = this;

            // A turn timer that runs out folds the active player through PlayersController; once
            // EndGame has set isGameEnd the expiry is ignored.
            StepTimer.OnTimerEnd += () =>
            {
                if (!isGameEnd)
                {
                    PlayersController.Fold();
                }
            };
            PlayersAtTheDeck = UnityEngine.Random.Range(5, 9);
            PlayersController.SetPlayerCount(PlayersAtTheDeck);
            PlayerId = 0;
            if (WithBots)
            {
                PlayersController.SetBots(PlayerId);
            }
            // The template's starting world position and face-down sprite are captured before any
            // card is moved.
            InvetedCardStartPosition = InvertedCardGo.transform.position;
            InvertedCardSprite = InvertedCardGo.GetComponent<Image>().sprite;

            // The first deal starts straight from Awake.
            StartGame();

        }

        /// <summary>
        /// Clears the timer stop flag that EndGame set, then runs the deal coroutine. EndGame also
        /// calls this method by name through Invoke, so a rename stops the next deal from starting.
        /// </summary>
        private void StartGame()
        {
            StepTimer.isNeedStopTimer = false;
            StartCoroutine(StartGameCoroutine());
        }
        /// <summary>
        /// Resets the stage and end flag, prepares the cards, chooses the current players, empties
        /// the table, sets the dealer and blinds on those players and deals, in that order.
        /// </summary>
        private IEnumerator StartGameCoroutine()
        {
            curStageId = 0;
            isGameEnd = false;
            CardsController.Init();
            PlayersController.SetCurrentPlayers();
            DeckPoker.ClearDeck();
            SetDiller();
            PlayersController.SetPlayersCards();
            isJustStart = true;
            // Waits twice the length of one dealing lap plus one card flight; with 6 players and a
            // DelayBetweenGoToNextPlayer of 0.1 that is (6*0.1 + 0.4) * 2 = 2 seconds, then the
            // first turn begins.
            yield return new WaitForSeconds((PlayersController.CurPlayers.Count * PlayersController.DelayBetweenGoToNextPlayer + cardDelay) * 2);
            SetActiveNextPlayer();
        }

        /// <summary>
        /// Hands the turn on and starts its countdown. Right after a deal the flag routes one call
        /// to SetActiveStartPlayer; every later call advances with SetActiveNextPlayer.
        /// </summary>
        public void SetActiveNextPlayer()
        {
            if (isJustStart)
            {
                isJustStart = false;
                PlayersController.SetActiveStartPlayer();
            }
            else
            {
                PlayersController.SetActiveNextPlayer();
            }
            // isGameEnd is read after advancing, so if the deal has ended by then no timer starts.
            if (!isGameEnd)
            {
                // The human is recognised by reference, Players[PlayerId] against the active
                // CurPlayers entry, because CurActivePlayerId indexes CurPlayers, not Players. The
                // human gets playerStepTime, everyone else stepTime.
                if (PlayersController.Players[PlayerId] == PlayersController.CurPlayers[PlayersController.CurActivePlayerId])
                {
                    StepTimer.StartTimer(playerStepTime);
                }
                else
                {
                    StepTimer.StartTimer(stepTime);
                }
            }
        }


        /// <summary>
        /// Picks the dealer, at random on this controller's first deal and by rotation afterwards,
        /// then sets the blinds around that dealer.
        /// </summary>
        private void SetDiller()
        {
            if (isFirstStart)
            {
                isFirstStart = false;
                PlayersController.SetRandomDiller();
            }
            else
            {
                PlayersController.SetNextDiller();
            }
            PlayersController.SetBlinds();
        }

        /// <summary>
        /// Moves every current bet into DeckPoker's banks, then advances the stage. Calls one to
        /// three reveal flop, turn and river and reset CurHighestBet so the new betting round
        /// starts from zero; the fourth call runs EndGame; any later call only logs.
        /// </summary>
        public void GoToNextStage()
        {
            DeckPoker.AddBankMoney(PlayersController.GetAllBets().Array.ToList());
            curStageId++;
            switch (curStageId)
            {
                case 1:
                    CurHighestBet = 0;
                    DeckPoker.SetFlop();
                    break;
                case 2:
                    CurHighestBet = 0;
                    DeckPoker.SetTurn();
                    break;
                case 3:
                    CurHighestBet = 0;
                    DeckPoker.SetRiver();
                    break;
                case 4:
                    EndGame();
                    break;
                default:
                    Debug.Log("all Cards At The DeckPoker || error Add Cards To DeckPoker");
                    break;
            }
        }

        /// <summary>
        /// Flies a clone of the face-down template from startPosition to endPosition, in world
        /// space, over cardDelay seconds. Only when the flight completes does targetImage get
        /// targetSprite and a white color, and then the clone is destroyed, so the card shows
        /// cardDelay seconds after the call.
        /// </summary>
        public void MoveCard(Vector2 startPosition, Vector2 endPosition, Image targetImage, Sprite targetSprite)
        {
            audioController.PlayMoveCardSound();
            WaitForSeconds delay = new WaitForSeconds(cardDelay);
            GameObject cardGO = Instantiate(InvertedCardGo, InvertedCardGo.transform.parent);
            RectTransform rect = cardGO.GetComponent<RectTransform>();
            rect.position = startPosition;
            rect.DOMove(endPosition, cardDelay).OnComplete(() =>
            {
                targetImage.sprite = targetSprite;
                targetImage.color = Color.white;
                Destroy(cardGO);
            });
        }
        /// <summary>
        /// Resolves the showdown: hides the control panel, stops the timer, flags the end and
        /// reveals the cards, then settles the banks in index order. Each bank runs FindWinner and
        /// then GetRewards straight after, because GetReward reads the CombinationValues that
        /// FindWinner has just left for that bank.
        /// </summary>
        private void EndGame()
        {
            PlayersController.ControlPanel.SetActiveContainer(false);
            StepTimer.isNeedStopTimer = true;
            isGameEnd = true;
            Debug.Log("EndGame");
            int bankCount = PlayersController.GetBankCount();
            PlayersController.OpenCards();
            for (int i = 0; i < bankCount; i++)
            {
                // Empty banks are skipped, so they neither run FindWinner nor spawn winner
                // markers.
                if (DeckPoker.Banks[i].bankMoney <= 0)
                {
                    continue;
                }
                    List<int> winnerIds;
                    // winnerIds holds indices into CurPlayers, the same indices GetReward uses.
                    FindWinner(i, out winnerIds);
                    for (int j = 0; j < winnerIds.Count; j++)
                    {
                        Debug.Log("winner Id" + winnerIds[j]);
                    }
                    GetRewards(i, winnerIds);
                
            }
            // Experience and points are granted once per deal, and only when a GameManager exists.
            if (GameManager.Instance)
            {
                GameManager.Instance.AddExp(60);
                GameManager.Instance.AddPts(3);
            }
                // _countEndGame goes 0, 1, 2 over three deals; on the third it shows MIBEVO_Show
                // and resets to 0, so the show runs on deals 3, 6, 9 and so on.
                if (_countEndGame >= 2)
                {
                    MIBEVO_Show.Instance.ShowNow();
                    _countEndGame = 0;
                }
                else
                {
                    _countEndGame++;
                }
                // Called by name, so the string has to match the StartGame method.
                Invoke("StartGame", startNewGameDelay);


        }
        /// <summary>
        /// Decides who takes bank bankId. Every current player whose PossibleBanks is at least
        /// bankId is evaluated on their own cards plus the table cards and stored with ownerId set
        /// to their CurPlayers index. Only hands of the highest range stay; ties within that range
        /// go to a range-specific comparison, and ties it cannot settle either pass to the
        /// high-card comparison on MaxCardsValues or end in a split that returns every remaining
        /// owner.
        /// </summary>
        private void FindWinner(int bankId, out List<int> winnerIds)
        {
            winnerIds = new List<int>();
            // All four lists are cleared so results from the previous bank do not mix in.
            CombinationValues.Clear();
            CombinationValuesForDebug.Clear();
            MaxCardsValues.Clear();
            MaxCardsValuesForDebug.Clear();
            for (int i = 0; i < PlayersController.CurPlayers.Count; i++)
            {
                if (PlayersController.CurPlayers[i].PossibleBanks >= bankId)
                {
                    // CheckCombinations leaves its result in CombinationsController's fields,
                    // which are copied out right away, before the next player's check runs.
                    CombinationsController.CheckCombinations(PlayersController.CurPlayers[i].Cards, DeckPoker.Cards);
                    var combinationValue = new CombinationValue();
                    combinationValue.range = CombinationsController.curCombinationRange;
                    combinationValue.cardValue = CombinationsController.curCombinationCardValue;
                    combinationValue.fourEqualsCardValueId = CombinationsController.fourEqualsCardValueId;
                    combinationValue.streetStartCardValue = CombinationsController.streetStartCardValue;
                    combinationValue.twoEqualsCardValueIds = CombinationsController.twoEqualsCardValueIds;
                    combinationValue.threeEqualsCardValueIds = CombinationsController.threeEqualsCardValueIds;
                    combinationValue.fiveCardsOneSuit = CombinationsController.fiveCardsOneSuit;
                    combinationValue.ownerId = i;
                    CombinationValues.Add(combinationValue);
                    CombinationValuesForDebug.Add(combinationValue);
                    IntArray intArrayNew = new IntArray();
                    intArrayNew.Array = CombinationsController.maxCardsValue;
                    MaxCardsValues.Add(intArrayNew);
                    MaxCardsValuesForDebug.Add(intArrayNew);
                }
            }
            // The first hand to reach the top range becomes the provisional winner; the strict >
            // keeps the earliest one when ranges tie. This id is the result when only one hand has
            // the top range.
            int winnerPlayerId = -1; int MaxRange = -1;
            for (int i = 0; i < CombinationValues.Count; i++)
            {
                if (CombinationValues[i].range > MaxRange)
                {
                    winnerPlayerId = CombinationValues[i].ownerId;
                    MaxRange = CombinationValues[i].range;
                }

            }
            // Walks backwards so that removing an entry does not shift the ones still to be
            // checked, and removes the same index from both lists to keep them aligned.
            for (int i = CombinationValues.Count - 1; i >= 0; i--)
            {
                if (CombinationValues[i].range < MaxRange)
                {
                    CombinationValues.Remove(CombinationValues[i]);
                    MaxCardsValues.Remove(MaxCardsValues[i]);
                }
            }
            // isWinnerFinding records whether a branch has settled the bank; isNeedToSplit records
            // that the remaining hands are equal and share it.
            bool isWinnerFinding = false;
            bool isNeedToSplit = false;
            // Range codes follow the statistics in GetReward: 1 and 2 pairs, 4 straight, 5 flush,
            // 6 full house, 7 four of a kind, 8 straight flush, 9 royal flush; the log below
            // groups 0 and 3 with high card and three of a kind.
            if (CombinationValues.Count > 1)
            {
                Debug.Log("equals combinations " + CombinationValues.Count + " count");
                // Sorted by cardValue, highest first; only the four-of-a-kind branch reads it.
                List<CombinationValue> winnerMaxValue = CombinationValues.OrderByDescending(a => a.cardValue).ToList();

                if (MaxRange == 2 || MaxRange == 1)
                {
                    Debug.Log("1 pairs | 2 pairs");
                    // Two bubble passes put each hand's pair values in descending order, which
                    // fully orders three values: [3, 7, 5] becomes [7, 3, 5] and then [7, 5, 3]
                    // within the first pass.
                    for (int i = 0; i < CombinationValues.Count; i++)
                    {
                        for (int k = 0; k < 2; k++)
                        {
                            for (int j = 1; j < CombinationValues[i].twoEqualsCardValueIds.Length; j++)
                            {
                                if (CombinationValues[i].twoEqualsCardValueIds[j] > CombinationValues[i].twoEqualsCardValueIds[j - 1])
                                {
                                    int tempVal = CombinationValues[i].twoEqualsCardValueIds[j - 1];
                                    CombinationValues[i].twoEqualsCardValueIds[j - 1] = CombinationValues[i].twoEqualsCardValueIds[j];
                                    CombinationValues[i].twoEqualsCardValueIds[j] = tempVal;
                                }
                            }

                        }
                    }
                    for (int i = 0; i < CombinationValues.Count; i++)
                    {
                        Debug.LogFormat("{0} - {1} - {2}", CombinationValues[i].twoEqualsCardValueIds[0], CombinationValues[i].twoEqualsCardValueIds[1], CombinationValues[i].twoEqualsCardValueIds[2]);
                    }
                    bool isNeedContinue = false;

                    // All remaining hands share MaxRange, so this loop runs while two or more
                    // remain. Each pass compares hand 0 with the others pair by pair, highest
                    // first, and drops the lower hand at the first difference. Example: pairs [K,
                    // 5] against [K, 9] tie on K, then 9 beats 5, so hand 0 is removed and the
                    // other hand wins.
                    while (CombinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                    {
                        isNeedContinue = false;
                        bool isWin = false;
                        for (int j = 0; j < CombinationValues[0].twoEqualsCardValueIds.Length; j++)
                        {
                            int winnerValue = CombinationValues[0].twoEqualsCardValueIds[j];
                            for (int i = 1; i < CombinationValues.Count; i++)
                            {
                                if (CombinationValues[i].twoEqualsCardValueIds[j] > winnerValue)
                                {
                                    CombinationValues.RemoveAt(0);
                                    MaxCardsValues.RemoveAt(0);
                                    isWin = true;
                                    break;

                                }
                                else if (CombinationValues[i].twoEqualsCardValueIds[j] < winnerValue)
                                {
                                    CombinationValues.RemoveAt(i);
                                    MaxCardsValues.RemoveAt(i);
                                    isWin = true;
                                    break;
                                }
                            }
                            if (isWin)
                            {
                                break;
                            }
                        }
                        // All pair values equal: the loop stops with isWinnerFinding still false,
                        // so the high-card branch below settles the hands on MaxCardsValues.
                        if (!isWin)
                        {

                            isNeedContinue = true;
                        }
                        if (isNeedContinue)
                        {
                            Debug.Log("equaels 2 pair");
                            break;
                        }

                    }
                    if (!isNeedContinue)
                    {
                        winnerPlayerId = CombinationValues[0].ownerId;
                        isWinnerFinding = true;
                    }
                }
                // Full house: the three-of-a-kind values get one bubble pass, which orders two
                // values, and the pair values get two passes as in the pair branch.
                if (MaxRange == 6)
                {
                    Debug.Log("pair and three");
                    for (int i = 0; i < CombinationValues.Count; i++)
                    {
                        for (int j = 1; j < CombinationValues[i].threeEqualsCardValueIds.Length; j++)
                        {
                            if (CombinationValues[i].threeEqualsCardValueIds[j] > CombinationValues[i].threeEqualsCardValueIds[j - 1])
                            {
                                int tempVal = CombinationValues[i].threeEqualsCardValueIds[j - 1];
                                CombinationValues[i].threeEqualsCardValueIds[j - 1] = CombinationValues[i].threeEqualsCardValueIds[j];
                                CombinationValues[i].threeEqualsCardValueIds[j] = tempVal;
                            }
                        }
                    }
                    for (int i = 0; i < CombinationValues.Count; i++)
                    {
                        for (int k = 0; k < 2; k++)
                        {
                            for (int j = 1; j < CombinationValues[i].twoEqualsCardValueIds.Length; j++)
                            {
                                if (CombinationValues[i].twoEqualsCardValueIds[j] > CombinationValues[i].twoEqualsCardValueIds[j - 1])
                                {
                                    int tempVal = CombinationValues[i].twoEqualsCardValueIds[j - 1];
                                    CombinationValues[i].twoEqualsCardValueIds[j - 1] = CombinationValues[i].twoEqualsCardValueIds[j];
                                    CombinationValues[i].twoEqualsCardValueIds[j] = tempVal;
                                }
                            }
                        }
                    }
                    bool isNeedContinue = false;

                    // Each pass takes every hand's highest three-of-a-kind as its trips and its
                    // highest pair as its pair, with a second three-of-a-kind as a pair candidate.
                    // Trips decide first, then pairs: 9s full of 4s loses to 9s full of 7s,
                    // because the trips tie and 7 beats 4. Equal trips and pairs end the loop as a
                    // split.
                    while (CombinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                    {
                        isNeedContinue = false;
                        // Fresh arrays on every pass, starting at 0, because a removal changes
                        // which hand each index refers to.
                        int[] pairValues = new int[CombinationValues.Count];
                        int[] tripValues = new int[CombinationValues.Count];

                        for (int i = 0; i < CombinationValues.Count; i++)
                        {
                            for (int j = 0; j < CombinationValues[i].twoEqualsCardValueIds.Length; j++)
                            {
                                if (CombinationValues[i].twoEqualsCardValueIds[j] > pairValues[i])
                                {
                                    pairValues[i] = CombinationValues[i].twoEqualsCardValueIds[j];
                                }
                            }
                            // A second three-of-a-kind, sorted below the first, is the pair.
                            if (CombinationValues[i].threeEqualsCardValueIds[1] > pairValues[i])
                            {
                                pairValues[i] = CombinationValues[i].threeEqualsCardValueIds[1];
                            }
                            for (int j = 0; j < CombinationValues[i].threeEqualsCardValueIds.Length; j++)
                            {
                                if (CombinationValues[i].threeEqualsCardValueIds[j] > tripValues[i])
                                {
                                    tripValues[i] = CombinationValues[i].threeEqualsCardValueIds[j];
                                }
                            }

                        }
                        // A difference in trips removes one hand and restarts the pass before
                        // pairs are looked at.
                        bool isWin = false;
                        int curWinner = tripValues[0];
                        for (int i = 1; i < tripValues.Length; i++)
                        {
                            if (tripValues[i] > curWinner)
                            {
                                CombinationValues.RemoveAt(0);
                                MaxCardsValues.RemoveAt(0);
                                isWin = true;
                                break;
                            }
                            else if (tripValues[i] < curWinner)
                            {
                                CombinationValues.RemoveAt(i);
                                MaxCardsValues.RemoveAt(i);
                                isWin = true;
                                break;
                            }
                        }
                        if (isWin)
                        {
                            continue;
                        }

                        curWinner = pairValues[0];
                        for (int i = 1; i < pairValues.Length; i++)
                        {
                            if (pairValues[i] > curWinner)
                            {
                                CombinationValues.RemoveAt(0);
                                MaxCardsValues.RemoveAt(0);
                                isWin = true;
                                break;
                            }
                            else if (pairValues[i] < curWinner)
                            {
                                CombinationValues.RemoveAt(i);
                                MaxCardsValues.RemoveAt(i);
                                isWin = true;
                                break;
                            }
                        }
                        if (isWin)
                        {
                            continue;
                        }

                        if (!isWin)
                        {
                            isNeedContinue = true;
                        }
                        if (isNeedContinue)
                        {
                            Debug.Log("equaels full house");
                            isNeedToSplit = true;
                            isWinnerFinding = true;
                            break;
                        }
                    }
                    if (!isNeedContinue)
                    {
                        winnerPlayerId = CombinationValues[0].ownerId;
                        isWinnerFinding = true;
                    }
                }

                // Flush: four bubble passes fully order five values in descending order, so the
                // cards compare highest first.
                if (MaxRange == 5)
                {
                    Debug.Log("flush");
                    for (int i = 0; i < CombinationValues.Count; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            for (int k = 1; k < CombinationValues[i].fiveCardsOneSuit.Length; k++)
                            {
                                if (CombinationValues[i].fiveCardsOneSuit[k] > CombinationValues[i].fiveCardsOneSuit[k - 1])
                                {
                                    int tempVal = CombinationValues[i].fiveCardsOneSuit[k - 1];
                                    CombinationValues[i].fiveCardsOneSuit[k - 1] = CombinationValues[i].fiveCardsOneSuit[k];
                                    CombinationValues[i].fiveCardsOneSuit[k] = tempVal;
                                }
                            }
                        }
                    }
                    bool isNeedContinue = false;
                    // Compares the flushes card by card; the first difference drops the lower
                    // hand, and five equal cards make a split.
                    while (CombinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                    {
                        isNeedContinue = false;
                        bool isWin = false;
                        for (int j = 0; j < CombinationValues[0].fiveCardsOneSuit.Length; j++)
                        {
                            isWin = false;
                            int winnerValue = CombinationValues[0].fiveCardsOneSuit[j];
                            for (int i = 1; i < CombinationValues.Count; i++)
                            {
                                if (CombinationValues[i].fiveCardsOneSuit[j] > winnerValue)
                                {
                                    CombinationValues.RemoveAt(0);
                                    MaxCardsValues.RemoveAt(0);
                                    isWin = true;
                                    break;

                                }
                                else if (CombinationValues[i].fiveCardsOneSuit[j] < winnerValue)
                                {
                                    CombinationValues.RemoveAt(i);
                                    MaxCardsValues.RemoveAt(i);
                                    isWin = true;
                                    break;
                                }
                            }
                            if (isWin)
                            {
                                break;
                            }
                        }
                        if (isWin)
                        {
                            continue;
                        }

                        if (!isWin)
                        {
                            isNeedContinue = true;
                        }
                        if (isNeedContinue)
                        {
                            isNeedToSplit = true;
                            isWinnerFinding = true;
                            Debug.Log("equaels flush");
                            break;
                        }
                    }
                    if (!isNeedContinue)
                    {
                        winnerPlayerId = CombinationValues[0].ownerId;
                        isWinnerFinding = true;
                    }
                }
                // Four of a kind: if no two hands share cardValue, the highest cardValue in
                // winnerMaxValue wins outright. Otherwise neighbouring hands are compared by
                // fourEqualsCardValueId and the lower one dropped; an all-equal result leaves
                // isWinnerFinding false for the high-card branch.
                if (MaxRange == 7)
                {
                    Debug.Log("kare");
                    bool isNeedContinue = false;
                    if (CombinationValues.GroupBy(a => a.cardValue).Any(group => group.Count() > 1))
                    {
                        while (CombinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                        {
                            bool isWin = false;
                            for (int i = 1; i < CombinationValues.Count; i++)
                            {
                                if (CombinationValues[i].fourEqualsCardValueId > CombinationValues[i - 1].fourEqualsCardValueId)
                                {
                                    CombinationValues.RemoveAt(i - 1);
                                    MaxCardsValues.RemoveAt(i - 1);
                                    isWin = true;
                                    break;
                                }
                                else if (CombinationValues[i].fourEqualsCardValueId < CombinationValues[i - 1].fourEqualsCardValueId)
                                {
                                    CombinationValues.RemoveAt(i);
                                    MaxCardsValues.RemoveAt(i);
                                    isWin = true;
                                    break;
                                }
                            }
                            if (isWin)
                            {
                                continue;
                            }

                            if (!isWin)
                            {
                                isNeedContinue = true;
                            }
                            if (isNeedContinue)
                            {
                                Debug.Log("equaels kare");
                                break;
                            }
                        }
                        if (!isNeedContinue)
                        {
                            winnerPlayerId = CombinationValues[0].ownerId;
                            isWinnerFinding = true;
                        }
                    }
                    else
                    {
                        winnerPlayerId = winnerMaxValue.First().ownerId;
                        isWinnerFinding = true;
                    }
                }
                // Straight and straight flush compare only streetStartCardValue between
                // neighbouring hands and drop the lower; equal starting values split the bank.
                if (MaxRange == 8 || MaxRange == 4)
                {
                    bool isNeedContinue = false;

                    while (CombinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                    {
                        bool isWin = false;
                        for (int i = 1; i < CombinationValues.Count; i++)
                        {
                            if (CombinationValues[i].streetStartCardValue > CombinationValues[i - 1].streetStartCardValue)
                            {
                                CombinationValues.RemoveAt(i - 1);
                                MaxCardsValues.RemoveAt(i - 1);
                                isWin = true;
                                break;
                            }
                            else if (CombinationValues[i].streetStartCardValue < CombinationValues[i - 1].streetStartCardValue)
                            {
                                CombinationValues.RemoveAt(i);
                                MaxCardsValues.RemoveAt(i);
                                isWin = true;
                                break;
                            }
                        }
                        if (isWin)
                        {
                            continue;
                        }

                        if (!isWin)
                        {
                            isNeedContinue = true;
                        }
                        if (isNeedContinue)
                        {
                            isWinnerFinding = true;
                            isNeedToSplit = true;
                            Debug.Log("equaels straight | straight flush");
                            break;
                        }
                    }
                    if (!isNeedContinue)
                    {
                        winnerPlayerId = CombinationValues[0].ownerId;
                        isWinnerFinding = true;
                    }
                }
                // Covers high card, three of a kind, any range without its own branch above, and
                // any tie a branch handed on unsettled. Hands compare MaxCardsValues position by
                // position, and the lower hand is dropped at the first difference.
                if (MaxRange == 0 || MaxRange == 3 || !isWinnerFinding)
                {
                    Debug.Log("three | kare| high card ");
                    bool isNeedContinue = false;

                    while (CombinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                    {
                        isNeedContinue = false;
                        bool isWin = false;
                        for (int j = 0; j < MaxCardsValues[0].Array.Length; j++)
                        {
                            isWin = false;
                            // Only five positions count: hands equal through position 4 set
                            // isNeedToSplit, and the loop then ends in a split.
                            if (j == 5)
                            {
                                isNeedToSplit = true;
                                break;
                            }
                            int winnerValue = MaxCardsValues[0].Array[j];
                            for (int i = 1; i < MaxCardsValues.Count; i++)
                            {
                                if (MaxCardsValues[i].Array[j] > winnerValue)
                                {
                                    CombinationValues.RemoveAt(0);
                                    MaxCardsValues.RemoveAt(0);
                                    isWin = true;
                                    break;
                                }
                                else if (MaxCardsValues[i].Array[j] < winnerValue)
                                {
                                    CombinationValues.RemoveAt(i);
                                    MaxCardsValues.RemoveAt(i);
                                    isWin = true;
                                    break;
                                }

                            }
                            if (isWin)
                            {
                                break;
                            }
                        }
                        if (isWin)
                        {
                            continue;
                        }

                        if (!isWin)
                        {
                            isNeedContinue = true;
                        }
                        if (isNeedContinue)
                        {

                            if (!isNeedToSplit)
                            {
                                continue;
                            }
                            else
                            {
                                Debug.Log("equaels combinations in while");
                                break;
                            }
                        }
                    }
                    if (!isNeedContinue)
                    {
                        winnerPlayerId = CombinationValues[0].ownerId;
                        isWinnerFinding = true;
                    }

                }
                // A split returns every hand still in CombinationValues; otherwise the single
                // winnerPlayerId is returned.
                if (isNeedToSplit)
                {
                    winnerIds.AddRange(CombinationValues.Select(t => t.ownerId));
                    return;
                }
            }
            winnerIds.Add(winnerPlayerId);
        }
        /// <summary>
        /// Pays bank bankId to the winners from FindWinner. A single winner gets the full amount;
        /// several winners each get an integer share, so a bank of 101 split three ways pays 33
        /// each.
        /// </summary>
        private void GetRewards(int bankId, List<int> winnerIds)
        {
            if (winnerIds.Count == 1)
            {
                var reward = DeckPoker.GetBank(bankId);
                GetReward(winnerIds[0], reward);
               
            }
            else
            {
                var reward = DeckPoker.GetBank(bankId);
                foreach (var winnerId in winnerIds)
                {
                    GetReward(winnerId, reward / winnerIds.Count);
                }
            }
        }
        /// <summary>
        /// Credits one CurPlayers entry and shows its marker. For the human player only, it also
        /// counts the win in PlayerPokerData by CombinationValues[0].range, which after FindWinner
        /// belongs to a winning hand of this bank; ranges 0 and 3 add no statistic.
        /// </summary>
        private void GetReward(int winnerId, int rewardAmount)
        {
            PlayersController.CurPlayers[winnerId].AllMoney += rewardAmount;
            AddWinnerObject(winnerId);
            if (PlayersController.CurPlayers[winnerId] != PlayersController.Players[PlayerId])
            {
                return;
            }
            // Flush, full house and straight wins also run an achievement check when an
            // AchievementController exists.
            switch (CombinationValues[0].range)
            {
                case 1:
                    PlayerPokerData.Instance.WinPair += 1;
                    break;
                case 2:
                    PlayerPokerData.Instance.WinPair += 1;
                    break;
                case 5:
                    PlayerPokerData.Instance.WinFlush++;
				if (AchievementController.Instance) 
				{
					AchievementController.Instance.CheckAchiv (AchievementType.WinFlesh);
				}
                    break;
                case 9:
                    PlayerPokerData.Instance.WinFlushRoyal++;
                    break;
                case 6:
                    PlayerPokerData.Instance.WinFullHouse++;
				if (AchievementController.Instance) 
				{
					AchievementController.Instance.CheckAchiv (AchievementType.WinFulHouse);
				}
                    break;
                case 7:
                    PlayerPokerData.Instance.WinQuads++;
                    break;
                case 4:
                    PlayerPokerData.Instance.WinStraight++;
				if (AchievementController.Instance) 
				{
					AchievementController.Instance.CheckAchiv (AchievementType.WinStreet);
				}
                    break;
                case 8:
                    PlayerPokerData.Instance.WinStraightFlush++;
                    break;
            }
        }
        /// <summary>
        /// Spawns a copy of WinnerGo 70 units below the winner in world space and floats it 200
        /// units up over 4 seconds before destroying it; each bank won adds its own marker.
        /// </summary>
        private void AddWinnerObject(int winnerId)
        {
            GameObject winnerGo = Instantiate(WinnerGo, WinnerGo.transform.parent);
            Transform winnerTransform = winnerGo.transform;
            winnerTransform.position = PlayersController.CurPlayers[winnerId].transform.position - Vector3.up * 70f;
            winnerTransform.DOLocalMoveY(winnerTransform.localPosition.y + 200f, 4f).OnComplete(() =>
            {
                Destroy(winnerGo);
            });
        }

        public void ToMainMenu()
        {
            LoadScene("menu");
        }
        /// <summary>
        /// Restores Time.timeScale first because the help and exit menus set it to 0, then saves
        /// GameData and loads the named scene.
        /// </summary>
        void LoadScene(string name)
        {
            Time.timeScale = 1;
            GameData.Instance.Save();
            SceneManager.LoadScene(name);
        }
        /// <summary>
        /// ContextMenu lets this run from the component's menu in the editor. The restart check,
        /// the win menu and the achievement check all run before the table money is added to gold,
        /// which is why the check adds both amounts itself.
        /// </summary>
        [ContextMenu("WinGame")]
        public void WinGame()
        {
            if (!PlayerPokerData.Instance)
            {
                return;
            }
            // The restart button is hidden when the player's gold with the table money is below
            // this location's buy-in.
            if (PlayerPokerData.Instance.Gold + PlayersController.Players[PlayerId].AllMoney < GameData.Instance.LocationDataPoker.Locations[GameData.Instance.SelectedIdLocation].BuyIn)
            {
                RestartButtonGo.SetActive(false);
            }
            LoseWinController.ShowWinMenu();
            if (AchievementController.Instance)
            {
                AchievementController.Instance.CheckAchiv(AchievementType.GamesPoker);
            }
            PlayerPokerData.Instance.Gold += PlayersController.Players[PlayerId].AllMoney;
        }
        /// <summary>
        /// Only gold counts toward the buy-in here, since no table money is added on a loss; gold
        /// is left unchanged.
        /// </summary>
        [ContextMenu("LoseGame")]
        public void LoseGame()
        {
            if (!PlayerPokerData.Instance)
            {
                return;
            }
            if (PlayerPokerData.Instance.Gold < GameData.Instance.LocationDataPoker.Locations[GameData.Instance.SelectedIdLocation].BuyIn)
            {
                RestartButtonGo.SetActive(false);
            }
            LoseWinController.ShowLoseMenu();
        }
        public void ShowHelpMenu()
        {
            SetActiveHelpMenu(true);
        }
        public void HideHelpMenu()
        {
            SetActiveHelpMenu(false);
        }
        /// <summary>
        /// Time.timeScale 0 freezes scaled-time waits such as the deal coroutine's WaitForSeconds
        /// and the Invoke that starts the next deal; hiding sets it back to 1, whatever other panel
        /// is open.
        /// </summary>
        private void SetActiveHelpMenu(bool value)
        {
            Time.timeScale = value ? 0 : 1;
            HelpMenuGo.SetActive(value);
        }
        public void ShowExitMenu()
        {
            SetActiveExitMenu(true);

        }
        public void HideExitMenu()
        {
            SetActiveExitMenu(false);
        }
        /// <summary>
        /// Pauses and resumes exactly as the help menu does.
        /// </summary>
        private void SetActiveExitMenu(bool value)
        {
            Time.timeScale = value ? 0 : 1;
            ExitPanelGo.SetActive(value);
        }
        /// <summary>
        /// Confirming exit loads the menu scene, and LoadScene resets timeScale from the paused 0
        /// first.
        /// </summary>
        public void OnOkExitMenuButtonClick()
        {
            ToMainMenu();
        }
        public void ShowShopPanel()
        {
            SetActiveShopPanel(true);
        }
        public void HideShopPanel()
        {
            SetActiveShopPanel(false);
        }
        /// <summary>
        /// Unlike the help and exit menus, the shop panel leaves Time.timeScale alone, so the game
        /// keeps running behind it.
        /// </summary>
        private void SetActiveShopPanel(bool value)
        {
            ShopPanelGo.SetActive(value);
        }
    }
}
