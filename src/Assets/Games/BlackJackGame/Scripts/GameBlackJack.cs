/*
 * Runs a blackjack table in Unity, with the seat Player (Players[1]) playing against the dealer
 * Players[0] through UI buttons and coroutines. A round runs InitGame and SetABet, then Deal and
 * PostBet take the stake and AddFirstCards deals two cards to each entry. Next, StartTurn and the
 * Hit, Stand, Split and Double handlers play the seat's hands, EndTurn passes play to the dealer's
 * AiCoroutine, and FinalTimer settles and calls RestartGame, which loops back to InitGame. Turn
 * order is kept in _units, with _queueIterator as its index read through ActivePlayer, and taking
 * a seat out of _units is how its turn ends. Every card drawn from the deck goes through AddCard,
 * which animates it and adds it to ActivePlayer's current hand.
 */
using System.Collections;
using System.Collections.Generic;

using Assets.MainScripts;
using Assets.Games.BlackJackGame.Scripts.Data;
using Assets.MainScripts.Data;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Games.BlackJackGame.Scripts {
    public class GameBlackJack : MonoBehaviour {
        /// <summary>
        /// Static handle to the most recently awoken table; each Awake overwrites it.
        /// </summary>
        public static GameBlackJack Instanse;
        public DeckController Deck;
        /// <summary>
        /// Turn queue: it starts as a copy of Players in order, so index 0 is the dealer. Seats are
        /// removed as they finish, and EndTurn adds the dealer back for its own turn.
        /// </summary>
        List<GamePlayer> _units;
        /// <summary>
        /// Set by PostBet so that Deal takes the stake only once per round, and cleared by
        /// InitGame. AddCard also requires it before it shows Hit and Stand again.
        /// </summary>
        public bool IsBet;
        /// <summary>
        /// Turns true when the dealer's turn starts in StartTurn; from then on AddCard opens every
        /// card, including the dealer's.
        /// </summary>
        bool _isDistrubutionEnd;
        /// <summary>
        /// Index 0 is treated as the dealer throughout, and index 1 as the seat Player.
        /// </summary>
        public GamePlayer[] Players;
        public GameObject NoMoneyPanel; //панель нет денег
        public ChipsPanel BetPanel; // панель ставок
        public Text BetText; //текст сумма на столе
        public Text Money; //сумма на сетторе игрока
        public GamePlayer Player; //игрок
        public GameObject CurrentBetGameObject; //сумма денег выбранных на ставку
        public GameObject StatePanelWin; // выиграли
        public GameObject StatePanelLose; //проиграли
        public GameObject StatePanelPush; //ничья
        public GameObject TopPanel; //panel with Home, mute and add credits
        [Header("Button")]
        public Button HitButton;
        [Header("Button")]
        public Button DoubleButton;
        [Header("Button")]
        public Button StandButton;
        [Header("Button")]
        public Button SplitButton;
        [Header("Button")]
        public Button DealButton;
        [Header("Button")]
        public Button ClearButton;
        /// <summary>
        /// Index into _units for the entry whose turn it is. After removals it can fall outside the
        /// list at either end, and ActivePlayer clamps it back to 0.
        /// </summary>
        int _queueIterator;
        /// <summary>
        /// Counts the rounds finished since load; RestartGame increments it and resets it at five.
        /// </summary>
        int _countGame;


        void Awake() {
            Instanse = this;
        }

        void OnDestroy() {
            if (GameData.Instance) {
                // When GameData exists, registers a handler on GameManager's AddMoneyAction that
                // copies GameData.Instance.Gold into DataBlackJack.Money; each destroy of a table
                // adds another handler.
                GameManager.Instance.AddMoneyAction += () => {
                    DataBlackJack.Instance.Money = GameData.Instance.Gold;
                };
            }
        }


        /// <summary>
        /// Hides the four in-round action buttons; Deal and Clear are switched by the betting code
        /// instead.
        /// </summary>
        void BtnGameOff() {
            HitButton.gameObject.SetActive(false);
            StandButton.gameObject.SetActive(false);
            SplitButton.gameObject.SetActive(false);
            DoubleButton.gameObject.SetActive(false);
        }

        // Use this for initialization
        void Start() {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            DataBlackJack.Instance.Init();
            // Players[1] is the seat whose hands every button check and settlement below reads.
            Player = Players[1];
            Money.text = DataBlackJack.Instance.Money.ToString();
            BetText.text = string.Empty;
            _units = new List<GamePlayer>(Players);
            BtnGameOff();
            // Hides every seat until a round starts. The loop leaves _queueIterator at
            // _units.Count, which ActivePlayer later wraps to 0.
            while (_queueIterator < _units.Count) {
                Players[_queueIterator].gameObject.SetActive(false);
                ++_queueIterator;
            }
            // A round starts only if the balance covers MinBet, because SetABet places MinBet at
            // once; otherwise the bet display is hidden and the out-of-money panel is shown.
            if (DataBlackJack.Instance.Money >= DataBlackJack.Instance.MinBet) {
                NoMoneyPanel.SetActive(false);
                InitGame();
            }
            else {
                CurrentBetGameObject.SetActive(false);
                NoMoneyPanel.SetActive(true);
            }
            if (GameData.Instance) {
                TopPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Persists the balance before loading the Menu scene.
        /// </summary>
        public void ExitGame() {
            DataBlackJack.Instance.Save();
            SceneManager.LoadSceneAsync("Menu");
        }

        void LoadGame(string levelToLoad) {
            SceneManager.LoadSceneAsync(levelToLoad);
        }
        /// <summary> инициализация доски игры </summary>
        void InitGame() {
            BetText.text = string.Empty;
            Deck.gameObject.SetActive(true);
            // A fresh deck is built each round; RestartGame destroys the old card objects and
            // calls Deck.Clear before this runs.
            Deck.CreateDeck();
            BtnGameOff();
            BetPanel.Chip = false;
            DealButton.gameObject.SetActive(false);
            ClearButton.gameObject.SetActive(false);
            // Rebuilds the turn queue in Players order, so the dealer is dealt first in
            // AddFirstCards.
            _units = new List<GamePlayer>(Players);
            IsBet = false;
            _isDistrubutionEnd = false;
            foreach (var player in Players) {
                player.gameObject.SetActive(true);
                foreach (var hand in player.Hands) {
                    hand.ScoreSprite.gameObject.SetActive(false);
                }
            }
            // Ends by placing the minimum stake, so every round opens with MinBet already on the
            // table.
            SetABet();
        }

        ///Рестарт игры с проверкой на деньги больше минимальной ставки
        public void RestartGame() {
            // Saves the balance that FinalTimer settled before anything is reset.
            DataBlackJack.Instance.Save();
            ++_countGame;
            if (GameManager.Instance) {
                GameManager.Instance.AddExp(40);
                GameManager.Instance.AddPts(3);
            }
            if (AchievementController.Instance) {
                AchievementController.Instance.CheckAchiv(AchievementType.GamesBlackJAck);
            }
            // Every fifth restart calls MIBEVO_Show.ShowNow and resets the counter.
            if (_countGame >= 5) {
                MIBEVO_Show.Instance.ShowNow();
                _countGame = 0;
            }
            BtnGameOff();
            // Each seat's hands are reset, its split state cleared and CurrentHand set back to 0,
            // and the seat is hidden; InitGame shows it again.
            foreach (var player in Players) {
                player.ResetGame();
                player.gameObject.SetActive(false);
            }
            // Card objects live under the Deck transform, so destroying its children removes every
            // card left on the table.
            foreach (Transform child in Deck.transform) {
                Destroy(child.gameObject);
            }
            Deck.Clear();
            if (DataBlackJack.Instance.Money >= DataBlackJack.Instance.MinBet) {
                NoMoneyPanel.SetActive(false);
                InitGame();
                if (CurrentBetGameObject && !CurrentBetGameObject.activeSelf) {
                    CurrentBetGameObject.SetActive(true);
                }
            }
            else {
                // Finds the bet display by the name CurrentBet and hides it, as Start does with
                // CurrentBetGameObject when money runs short.
                GameObject.Find("CurrentBet").SetActive(false);
                NoMoneyPanel.SetActive(true);
            }
        }

        // Отыгровка одного круга для ВСЕХ игроков, шляется по игроку из списка
        public GamePlayer ActivePlayer {
            get {
                // Example: Stand removes the seat at index 0 and decrements the index to -1;
                // EndTurn then appends the dealer, and this read clamps -1 to 0 and returns the
                // dealer. An index equal to Count after a removal also wraps to 0.
                if (_queueIterator >= _units.Count) {
                    _queueIterator = 0;
                }
                if (_queueIterator < 0) {
                    _queueIterator = 0;
                }
                return _units[_queueIterator];
            }
        }
        ///Кнопка хит, доп карта
        public void Hit() {
            // A card is drawn only while the deck holds any; with an empty deck the press does
            // nothing.
            if (Deck.Count() > 0) {
                StartCoroutine("HitCoroutine");
            }
        }
        ///Кнопка Стэнд, отказ от добавления карты, переход хода
        public void Stand() {
            GameObject.Find("DownSnd").GetComponent<AudioSource>().Play();
            StopAllCoroutines();
            // With a split, the first Stand moves play to hand 1 and keeps the turn; the second
            // Stand (CurrentHand 2) ends the turn like an unsplit stand.
            if (Player.IsSplit) {
                ++Player.CurrentHand;
                if (Player.CurrentHand == 1) {
                    StartTurn();
                }
                else {
                    // Leaving _units ends this seat's turn. The decrement keeps _queueIterator on
                    // the same slot after the removal, so EndTurn's increment lands on the next
                    // seat.
                    _units.Remove(Player);
                    --_queueIterator;
                    EndTurn();
                }
            }
            else {
                _units.Remove(Player);
                --_queueIterator;
                EndTurn();
            }
        }
        ///Кнопка сплит c вычетом из дежег ставки
        public void Split() {
            GameObject.Find("DownSnd").GetComponent<AudioSource>().Play();
            StartCoroutine("SplitCoroutine");
        }
        /// Кнопка дабл c вычетом из дежег ставки
        public void Double() {
            GameObject.Find("DownSnd").GetComponent<AudioSource>().Play();
            StartCoroutine("DoubleCoroutine");
        }
        /// <summary> не релевантная кнопка, была от прошлого разработчика</summary>
        public void Sorento() {
            GameObject.Find("DownSnd").GetComponent<AudioSource>().Play();
            StartCoroutine("SorentoCoroutine");
        }
        /// <summary> установка ставки, с проверкой на минимальную.. денг наявность</summary>
        void SetABet() {
            // Opens the chip panel and the Deal and Clear buttons so the stake can be raised
            // before dealing, then seeds it with MinBet.
            BetPanel.Chip = true;
            DealButton.gameObject.SetActive(true);
            ClearButton.gameObject.SetActive(true);
            Player.AddBet(DataBlackJack.Instance.MinBet);
        }
        /// <summary> Проверяет каждый раз состояние счета</summary>
        void PostBet() {
            IsBet = true;
            // Takes hand 0's stake from the balance and writes the result to PlayerPrefs Credits
            // and to DataBlackJack at once, so the stake is deducted in storage before any card is
            // dealt.
            DataBlackJack.Instance.Money -= Player.Hands[0].Bet;
            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
            DataBlackJack.Instance.Save();
            PlayerPrefs.Save();
            // Betting controls close before the deal, so the stake cannot change once cards are
            // coming.
            BetPanel.Chip = false;
            DealButton.gameObject.SetActive(false);
            ClearButton.gameObject.SetActive(false);
            GameObject.Find("HitSnd").GetComponent<AudioSource>().Play();
            StartCoroutine("AddFirstCards");
        }
        ///Диллер
        public void Deal() {
            // IsBet makes repeated presses of Deal in the same round do nothing.
            if (!IsBet) {
                PostBet();
            }
        }

        ///Смена хода
        void StartTurn() {
            StopAllCoroutines();
            // Any entry other than Players[0] gets buttons; the dealer's turn is played by
            // AiCoroutine instead.
            if (ActivePlayer != Players[0]) {
                BtnGameOff();
                HitButton.gameObject.SetActive(true);
                StandButton.gameObject.SetActive(true);
                // The second split hand starts with one card, so it gets a card at once, as a hit
                // that stands on 21 once the card is in.
                if (ActivePlayer.IsSplit && ActivePlayer.CurrentHand == 1) {
                    StartCoroutine("HitCoroutine");
                }
                // Split is offered only on an unsplit hand whose two cards have equal Value, and
                // only when the balance covers a second equal stake. Values are compared raw, so a
                // 10 and a card of Value 12 do not pair.
                if (!ActivePlayer.IsSplit && ActivePlayer.Hands[0].Cards[0].Value ==
                    ActivePlayer.Hands[0].Cards[1].Value) {
                    if (DataBlackJack.Instance.Money >= ActivePlayer.Hands[0].Bet) {
                        SplitButton.gameObject.SetActive(true);
                    }
                    else {
                        SplitButton.gameObject.SetActive(false);
                    }
                }
                // Double is offered on an unsplit two-card hand totalling 10 or 11, when the
                // balance covers the same stake again.
                if (!ActivePlayer.IsSplit && ActivePlayer.Hands[0].Cards.Count == 2) {
                    if (Player.Hands[0].Sum == 10 || Player.Hands[0].Sum == 11) {
                        if (DataBlackJack.Instance.Money >= ActivePlayer.Hands[0].Bet) {
                            DoubleButton.gameObject.SetActive(true);
                        }
                        else {
                            DoubleButton.gameObject.SetActive(false);
                        }
                    }
                }
            }
            else {
                // Dealer turn: from here on, every card that AddCard deals is opened.
                _isDistrubutionEnd = true;
                StartCoroutine("AiCoroutine");
            }
        }

        // конец хода
        void EndTurn() {
            // There are three cases, by queue. If seats are still waiting and the dealer is
            // absent, the next seat plays. If the queue is empty, the dealer is added and
            // revealed. If the dealer is already in the queue, its turn has just ended and
            // FinalTimer settles.
            BtnGameOff();
            if (_units.Count != 0 && !_units.Contains(Players[0])) {
                StopAllCoroutines();
                ++_queueIterator;
                StartTurn();
            }
            else if (_units.Count == 0) {
                StopAllCoroutines();
                // The dealer is now the only entry, so ActivePlayer resolves to it whatever the
                // index holds.
                _units.Add(Players[0]);
                ActivePlayer.transform.GetChild(0).Find("Scores").gameObject.SetActive(true);
                // Opens the dealer's face-down second card along with the rest of its hand.
                foreach (GameCard card in ActivePlayer.Hands[0].Cards) {
                    card.IsOpen = true;
                }
                // With a dealer 21 there is no drawing: the recursive EndTurn finds the dealer in
                // the queue and goes to FinalTimer.
                if (ActivePlayer.Hands[0].Sum == 21) {
                    EndTurn();
                }
                else {
                    StartTurn();
                }
            }
            else {
                StartCoroutine("FinalTimer");
            }
        }
        //проигрыш, выигрыш, ничья 
        void PrepareFinishPanel(int money) {
            StatePanelWin.SetActive(false);
            StatePanelLose.SetActive(false);
            StatePanelPush.SetActive(false);
            // The sign of the round's net result picks the panel: below zero means lose, zero
            // means push and above zero means win, so exactly one panel is shown.
            if (money < 0) {
                AudioMySystBlackJack.PlayOneS("win");
                StatePanelLose.SetActive(true);
            }
            if (money == 0) {
                AudioMySystBlackJack.PlayOneS("win");
                StatePanelPush.SetActive(true);
            }
            if (money > 0) {
                AudioMySystBlackJack.PlayOneS("winPlayer");
                StatePanelWin.SetActive(true);
            }
        }
        /// <summary> 
        /// /// Добавляем по две карты каждому игроку и дилеру
        //  Цикл начинается с игрока
        //  Первая карта дилера закрыта в цикле не обрабатывается
        // Далее отыгровка по каждой карте для всех сразу
        // </summary>
        IEnumerator AddFirstCards() {
            // инициализация
            for (var i = 0; i < 2; ++i) {
                // Each of the two rounds deals one card to every entry of _units in order, dealer
                // first; the index restarts for each round.
                _queueIterator = 0;
                while (_queueIterator < _units.Count) {
                    yield return StartCoroutine("AddCard");
                    // Index 0 is the dealer, whose score stays hidden during the deal.
                    if (_queueIterator != 0) {
                        ActivePlayer.transform.GetChild(0).Find("Scores").gameObject.SetActive(true);
                    }
                    if (_queueIterator != 0 || _queueIterator == 0 && i == 0) {
                        // Opens card i for every seat, but opens only the dealer's first card; the
                        // dealer's second card stays face-down until EndTurn.
                        ActivePlayer.Hands[0].Cards[i].IsOpen = true;
                    }
                    ++_queueIterator;
                }
            }
            // проверка игрока
            if (Player.Hands[0].Sum == 21) {
                // A seat dealt 21 leaves the queue, so it gets no turn.
                _units.Remove(Player);
                --_queueIterator;
            }
            // The dealer leaves the queue during the seats' turns, and its presence in _units
            // later marks that its own turn is over. If no seat is left, EndTurn brings it
            // straight back.
            _units.Remove(Players[0]);
            if (_units.Count != 0) {
                StartTurn();
            }
            else {
                EndTurn();
            }
        }

        ///хит, но два раза вдруг нужно сделать хит, но запрещаем другие кнопки, для исключения ошибки
        IEnumerator HitCoroutine() {
            SplitButton.gameObject.SetActive(false);
            DoubleButton.gameObject.SetActive(false);
            yield return StartCoroutine("AddCard");
            // When the current hand reaches or passes 21, Stand is called automatically, which
            // moves play to the split hand or ends the turn.
            if (ActivePlayer.Hands[ActivePlayer.CurrentHand].Sum >= 21) {
                Stand();
            }
        }
        //Дабл, удвоение, только после первой карты
        //после еще одну карту с выкладкой
        IEnumerator DoubleCoroutine() {
            // Doubling takes and adds the current hand's bet again, deals exactly one card, then stands.
            DataBlackJack.Instance.Money -= ActivePlayer.Hands[ActivePlayer.CurrentHand].Bet;
            ActivePlayer.Double();
            // Refreshes the shown balance; the deduction reaches PlayerPrefs when FinalTimer saves
            // the settled balance.
            Money.text = DataBlackJack.Instance.Money.ToString();
            yield return StartCoroutine("AddCard");
            // Stands right after the single card, whatever its value.
            Stand();
        }

        /// <summary>
        /// Redraws the balance, shows the bet display again if it was hidden when money ran short,
        /// and starts a new betting round through InitGame.
        /// </summary>
        public void UpdateMoneyInfo() {
            Money.text = DataBlackJack.Instance.Money.ToString();
            if (CurrentBetGameObject && !CurrentBetGameObject.activeSelf) {
                CurrentBetGameObject.SetActive(true);
            }
            InitGame();
        }

        /// <summary>
        /// Сплит, разбивка руки на две карты.
        /// Позывается корутина анимации перелетания карт, в правую руку
        /// </summary>
        IEnumerator SplitCoroutine() {
            SplitButton.gameObject.SetActive(false);
            DoubleButton.gameObject.SetActive(false);
            // The second hand's stake equals hand 0's and is taken now; StartTurn already checked
            // that the balance covers it.
            DataBlackJack.Instance.Money -= ActivePlayer.Hands[0].Bet;
            // Shows both stakes together; for example, 10 per hand shows 20.
            BetText.text = (ActivePlayer.Hands[0].Bet * 2).ToString();
            // The target is the next slot of hand 1: its x plus PrevPosition plus the 0.8 card
            // spacing, at its CardSpown height.
            float playerX = Player.Hands[1].transform.position.x + Player.Hands[1].PrevPosition + 0.8f;
            float playerY = Player.Hands[1].CardSpown.transform.position.y;
            var playerVector = new Vector3(playerX, playerY);
            // Slides hand 0's second card toward hand 1 at 150 units per second; the loop also
            // ends as soon as a step leaves the card where it was.
            while (Vector3.Distance(Player.Hands[ActivePlayer.CurrentHand].Cards[1].transform.position,
                        playerVector) > 0) {
                var prev = Player.Hands[ActivePlayer.CurrentHand].Cards[1].transform.position;
                Player.Hands[ActivePlayer.CurrentHand].Cards[1].transform.position =
                    Vector3.MoveTowards(
                        Player.Hands[ActivePlayer.CurrentHand].Cards[1].transform.position, playerVector,
                        150 * Time.deltaTime);
                if (prev.Equals(Player.Hands[ActivePlayer.CurrentHand].Cards[1].transform.position)) {
                    break;
                }
                yield return new WaitForSeconds(0.001f);
            }
            // Only after the animation does Split move the card into hand 1, copy the stake and
            // rescore hand 0 from its single card (an ace counts 11, and Values 11 to 13 count
            // 10).
            ActivePlayer.Split();
            // CurrentHand is still 0, so this card goes to the first split hand.
            yield return StartCoroutine("AddCard");
            // A first hand at 21 or more stands at once and passes to hand 1. Otherwise StartTurn
            // shows only Hit and Stand, because split and double need an unsplit hand.
            if (ActivePlayer.Hands[0].Sum >= 21) {
                Stand();
            }
            else {
                StartTurn();
            }
        }
        //никчемная
        IEnumerator SorentoCoroutine() {
            yield return new WaitForSeconds(1);
        }

        /*===============================ИИ************************************
|| например дилер набирает минимум 17					  ||
|| *  она  ничего не знает об игроке, она дерьмо;  ||
||                                                 ||
*************************************************************************
*/
        IEnumerator AiCoroutine() {
            BtnGameOff();
            // The dealer skips drawing in three cases: an unsplit two-card 21, an unsplit bust, or
            // both split hands bust. A Hands[1].Sum of 0 is read as no split.
            bool isOver = false;
            if (Player.Hands[0].Sum == 21 && Player.Hands[1].Sum == 0 && Player.Hands[0].Cards.Count == 2) {
                isOver = true;
            }
            else if (Player.Hands[0].Sum > 21 && Player.Hands[1].Sum == 0) {
                isOver = true;
            }
            else if (Player.Hands[0].Sum > 21 && Player.Hands[1].Sum > 21) {
                isOver = true;
            }
            if (!isOver) {
                // The dealer, the only entry in _units, draws until its total is at least 17; for
                // example, 12 and then a 4 gives 16, so it draws again.
                while (ActivePlayer.Hands[0].Sum < 17) {
                    yield return StartCoroutine("AddCard");
                }
            }
            // The dealer is in _units, so EndTurn goes on to FinalTimer.
            EndTurn();
        }

        IEnumerator AddCard() {
            // Buttons stay hidden for the whole animation; only the check at the end brings Hit
            // and Stand back.
            BtnGameOff();
            GameCard card = Deck.Pop();
            GameObject.Find("CardSnd").GetComponent<AudioSource>().Play();
            // The destination is the current hand's next card slot: its x plus PrevPosition plus
            // the 0.8 spacing, at CardSpown height.
            float playerX = ActivePlayer.Hands[ActivePlayer.CurrentHand].transform.position.x +
                    ActivePlayer.Hands[ActivePlayer.CurrentHand].PrevPosition + 0.8f;
            float playerY = ActivePlayer.Hands[ActivePlayer.CurrentHand].CardSpown.transform.position.y;
            var playerVector = new Vector3(playerX, playerY);
            // Moves the card at 750 units per second, about 12.5 units in a 1/60 s frame, with a
            // wait between steps; a step that leaves the card unmoved ends the loop.
            while (Vector3.Distance(card.transform.position, playerVector) > 0) {
                var prev = card.transform.position;
                card.transform.position =
                    Vector3.MoveTowards(card.transform.position, playerVector, 750 * Time.deltaTime);
                if (prev.Equals(card.transform.position)) {
                    break;
                }
                yield return new WaitForSeconds(0.001f);
            }
            // The card joins the hand only after it lands.
            ActivePlayer.AddCardToHand(card, false);
            // Seat cards are opened as they arrive; dealer cards are opened only once the dealer's
            // turn has begun.
            if (ActivePlayer != Players[0]) {
                card.IsOpen = true;
            }
            if (_isDistrubutionEnd) {
                card.IsOpen = true;
            }
            // The dealer stays in the queue until the opening deal ends, so only a hit re-enables
            // the controls.
            if (IsBet && !_isDistrubutionEnd && ActivePlayer == Player && !_units.Contains(Players[0])) {
                HitButton.gameObject.SetActive(true);
                StandButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Settles each of the seat's two hands against dealer hand 0. Stakes were already taken,
        /// so a payout returns the stake plus any winnings, and a loss credits nothing. A dealer
        /// two-card 21 pushes a seat two-card 21 and beats everything else. A dealer bust pays 3x
        /// the stake on a two-card 21 and 2x on any unbusted hand.
        /// </summary>
        IEnumerator FinalTimer() {
            yield return new WaitForSeconds(1);
            // cash is the net result used only for the panel, counted in stakes without GetChips;
            // for example, with a stake of 10, dealer 18 and seat 20, 20 is credited and cash goes
            // up by 10.
            int cash = 0;
            for (int i = 0; i < 2; ++i) {
                // A hand whose Sum is 0 is left out.
                if (Player.Hands[i].Sum != 0) {
                    if (Players[0].Hands[0].Sum == 21 && Players[0].Hands[0].Cards.Count == 2) {
                        if (Player.Hands[i].Sum == 21 && Player.Hands[i].Cards.Count == 2) {
                            long payout = Player.Hands[i].Bet;
                            if (GameManager.Instance) {
                                // Each credited amount goes through GameManager.GetChips when a
                                // GameManager exists, and its return value is what gets credited.
                                payout = GameManager.Instance.GetChips(payout);
                            }
                            DataBlackJack.Instance.Money += payout;
                            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
                            PlayerPrefs.Save();
                        }
                        else {
                            cash -= Player.Hands[i].Bet;
                        }
                    }
                    else if (Players[0].Hands[0].Sum > 21) {
                        if (Player.Hands[i].Sum == 21 && Player.Hands[i].Cards.Count == 2) {
                            long payout = Player.Hands[i].Bet * 3;
                            if (GameManager.Instance) {
                                payout = GameManager.Instance.GetChips(payout);
                            }
                            DataBlackJack.Instance.Money += payout;
                            cash += Player.Hands[i].Bet * 2;
                            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
                            PlayerPrefs.Save();
                        }
                        else if (Player.Hands[i].Sum <= 21) {
                            long payout = Player.Hands[i].Bet * 2;
                            if (GameManager.Instance) {
                                payout = GameManager.Instance.GetChips(payout);
                            }
                            DataBlackJack.Instance.Money += payout;
                            cash += Player.Hands[i].Bet;
                            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
                            PlayerPrefs.Save();
                        }
                        else {
                            cash -= Player.Hands[i].Bet;
                        }
                    }
                    else if (Players[0].Hands[0].Sum <= 21) {
                        // Equal totals are checked first, so a seat two-card 21 against a dealer
                        // three-card 21 is a push, not a 3x payout.
                        if (Player.Hands[i].Sum == Players[0].Hands[0].Sum) {
                            long payout = Player.Hands[i].Bet;
                            if (GameManager.Instance) {
                                payout = GameManager.Instance.GetChips(payout);
                            }
                            DataBlackJack.Instance.Money += payout;
                            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
                            PlayerPrefs.Save();
                        }
                        else if (Player.Hands[i].Sum == 21 && Player.Hands[i].Cards.Count == 2) {
                            long payout = Player.Hands[i].Bet * 3;
                            if (GameManager.Instance) {
                                payout = GameManager.Instance.GetChips(payout);
                            }
                            DataBlackJack.Instance.Money += payout;
                            cash += Player.Hands[i].Bet * 2;
                            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
                            PlayerPrefs.Save();
                        }
                        else if (Player.Hands[i].Sum <= 21 && Player.Hands[i].Sum >= Players[0].Hands[0].Sum) {
                            long payout = Player.Hands[i].Bet * 2;
                            if (GameManager.Instance) {
                                payout = GameManager.Instance.GetChips(payout);
                            }
                            DataBlackJack.Instance.Money += payout;
                            cash += Player.Hands[i].Bet;
                            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
                            PlayerPrefs.Save();
                        }
                        else {
                            cash -= Player.Hands[i].Bet;
                        }
                    }
                }
            }
            PrepareFinishPanel(cash);
            Debug.Log(cash);
            Money.text = DataBlackJack.Instance.Money.ToString();
            // The settled balance is persisted before the panel closes.
            PlayerPrefs.SetFloat("Credits", System.Convert.ToSingle(DataBlackJack.Instance.Money));
            PlayerPrefs.Save();
            // The result panel stays up for one second, then all panels are hidden and RestartGame
            // starts the next round.
            yield return new WaitForSeconds(1);
            StatePanelLose.gameObject.SetActive(false);
            StatePanelWin.gameObject.SetActive(false);
            StatePanelPush.gameObject.SetActive(false);
            RestartGame();
        }
    }
}
