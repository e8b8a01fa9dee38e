/*
 * Builds the poker scene: gift data, the table controller with its card, sound and board helpers,
 * and eight seats laid out on an ellipse. It also builds the betting controls and the help, exit
 * and shop panels. Sprites and clips are loaded from resource paths built from names, enum values
 * or indexes, so each array's order follows the order the code builds it in. Panels start hidden;
 * each has an open button on the table and a close or cancel button inside it, wired as persistent
 * calls. The Button helper adds a named Button with one click call and returns its object.
 */
using System;
using System.Linq;
using Assets.Games.Poker.Game;
using Assets.MainScripts;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneBuilder;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The PokerGame scene: a table of eight seats, the controls, the board and the panels.</summary>
        private static void PokerGame()
        {
            var data = Add<PlayerPokerData>("PlayerPokerData");
            data.Gifts = new[] { "rose", "champagne", "cigar", "diamond" }
                .Select((name, i) => new Gift { GiftSprite = Load<Sprite>("Gifts/" + name), Cost = new[] { 100, 500, 1000, 5000 }[i] }).ToList();
            // GiftImages and GiftCosts run parallel to Gifts, so index i refers to the same gift
            // in each.
            data.GiftImages = data.Gifts.Select(g => g.GiftSprite).ToList();
            data.GiftCosts = data.Gifts.Select(g => g.Cost).ToArray();

            var game = Add<GamePokerController>("PokerGame");
            var t = game.transform;
            var back = Make<BackController>("Background", t);
            // There are three table and three background sprites, indexes 0 to 2.
            back.TableSprites = Enumerable.Range(0, 3).Select(i => Load<Sprite>("Tables/table_" + i)).ToArray();
            back.BackSprites = Enumerable.Range(0, 3).Select(i => Load<Sprite>("Tables/background_" + i)).ToArray();
            game.CardsController = Add<CardsController>("Cards", t);
            // The 52 sprites are in suit-major order, so suit s with value v sits at s * 13 + v;
            // for example, suit 1 with value 0 is at index 13. Folder and file names are the enum
            // members' names.
            game.CardsController.cardsSprites = (from suit in Enumerable.Range(0, 4)
                                                 from value in Enumerable.Range(0, 13)
                                                 select Load<Sprite>("Cards/" + (Suit)suit + "/" + (CardValue)value)).ToArray();
            game.CombinationsController = Add<CombinationsController>("Combinations", t);
            game.PossibleCombinationsController = Add<PossibleCombinationsController>("PossibleCombinations", t);
            game.StepTimer = Add<StepTimer>("StepTimer", t);
            game.Diller = Make<Diller>("Dealer", t);
            game.audioController = Add<AudioControllerPoker>("Sounds", t);
            game.audioController.otherAudioSource = game.audioController.gameObject.AddComponent<AudioSource>();
            game.audioController.clips = new[] { "caps", "player_move", "bet", "check", "fold" }.Select(n => Load<AudioClip>("Sounds/" + n)).ToArray();

            game.DeckPoker = Add<DeckPoker>("Board", t);
            game.DeckPoker.CardsImages = Enumerable.Range(1, 5).Select(i => Add<Image>("BoardCard" + i, game.DeckPoker.transform)).ToArray();
            // There are eight pots, each a Text with an inactive Chips child for its chip image.
            game.DeckPoker.Banks = Enumerable.Range(0, 8).Select(i =>
            {
                var pot = Add<Text>("Pot" + i, game.DeckPoker.transform);
                return new Bank { bankMoneyText = pot, chipImageGO = Child("Chips", pot.transform, false) };
            }).ToArray();
            game.InvertedCardGo = Add<Image>("DeckCard", t).gameObject;
            game.InvertedCardGo.GetComponent<Image>().sprite = Load<Sprite>("Cards/Back");
            game.WinnerGo = Add<Text>("Winner", t).gameObject;
            game.WinnerGo.GetComponent<Text>().text = "WINNER";
            // The winner label starts far below the table, at y -2000.
            game.WinnerGo.transform.localPosition = new Vector3(0, -2000, 0);

            game.PlayersController = Seats(t);
            game.LoseWinController = Make<LoseWinController>("GameOver", t);
            // Make has created both menus. They stay hidden until shown, and each gets a button
            // back to the main menu.
            game.LoseWinController.WinMenuGO.SetActive(false);
            game.LoseWinController.LoseMenuGO.SetActive(false);
            OnClick(Add<Button>("MenuButton", game.LoseWinController.WinMenuGO.transform), game.ToMainMenu);
            OnClick(Add<Button>("MenuButton", game.LoseWinController.LoseMenuGO.transform), game.ToMainMenu);
            game.RestartButtonGo = Child("Restart", game.LoseWinController.LoseMenuGO.transform);

            game.HelpMenuGo = Child("HelpMenu", t, false);
            OnClick(Add<Button>("CloseButton", game.HelpMenuGo.transform), game.HideHelpMenu);
            OnClick(Add<Button>("HelpButton", t), game.ShowHelpMenu);
            game.ExitPanelGo = Child("ExitMenu", t, false);
            OnClick(Add<Button>("OkButton", game.ExitPanelGo.transform), game.OnOkExitMenuButtonClick);
            OnClick(Add<Button>("CancelButton", game.ExitPanelGo.transform), game.HideExitMenu);
            OnClick(Add<Button>("ExitTableButton", t), game.ShowExitMenu);
            game.ShopPanelGo = Child("ShopPanel", t, false);
            var shop = game.ShopPanelGo.AddComponent<ShopMenu>();
            // i is copied into gift because one for variable is shared by all passes. Without the
            // copy, each button would pass the final value, 4.
            for (var i = 0; i < data.Gifts.Count; i++)
            {
                var gift = i;
                OnClick(Add<Button>("Gift" + i, game.ShopPanelGo.transform), () => shop.BuyGift(gift));
            }
            OnClick(Add<Button>("CloseButton", game.ShopPanelGo.transform), game.HideShopPanel);
            OnClick(Add<Button>("ShopButton", t), game.ShowShopPanel);
        }

        /// <summary>Eight seats round the table (the first is yours), the controls and the bots' names and faces.</summary>
        private static PlayersPokerController Seats(Transform parent)
        {
            var players = Add<PlayersPokerController>("Players", parent);
            players.BotsPokerInfos = Add<BotsPokerInfos>("BotsInfos", parent);
            // Ten male and ten female avatar sprites, numbered 0 to 9.
            players.BotsPokerInfos.MaleAvatars = Enumerable.Range(0, 10).Select(i => Load<Sprite>("Avatars/male_" + i)).ToList();
            players.BotsPokerInfos.FemaleAvatars = Enumerable.Range(0, 10).Select(i => Load<Sprite>("Avatars/female_" + i)).ToList();
            for (var i = 0; i < 8; i++)
            {
                // The three fields set by hand below are skipped, so Make does not create
                // placeholder children for them first.
                var seat = Make<PlayerPoker>("Seat" + i, players.transform, "CardsImages", "GiftImage", "DillerPointRecTransform");
                // Seats step 45 degrees from straight down, on an ellipse with radius 400 on x and
                // 250 on y. Seat 0 is at (0, -250), seat 2 at (400, 0) and seat 4 at (0, 250).
                var angle = -Math.PI / 2 + i * Math.PI / 4;
                seat.transform.localPosition = new Vector3((float)Math.Cos(angle) * 400, (float)Math.Sin(angle) * 250, 0);
                seat.CardsImages = new[] { Add<Image>("Card1", seat.transform), Add<Image>("Card2", seat.transform) };
                seat.DillerPointRecTransform = (RectTransform)Child("DealerPoint", seat.transform).transform;
                seat.GiftImage = Add<Image>("Gift", seat.transform);
                seat.GiftImage.gameObject.AddComponent<Button>();
                seat.GiftImage.gameObject.AddComponent<GiftButton>();
                // Seats are appended in build order, so seat 0 is first in the controller's list.
                players.Players.Add(seat);
            }

            var control = Add<ControlPanel>("ControlPanel", parent);
            players.ControlPanel = control;
            // The action buttons sit in a container that starts hidden.
            control.ControllsContainerGo = Child("Controls", control.transform, false);
            var controls = control.ControllsContainerGo.transform;
            control.CheckButtonGo = Button("CheckButton", controls, players.Check);
            control.CallButtonGo = Button("CallButton", controls, players.Call);
            control.RaiseButtonGo = Button("RaiseButton", controls, players.Raise);
            control.AllInButtonGo = Button("AllInButton", controls, players.AllIn);
            control.FoldButtonGo = Button("FoldButton", controls, players.Fold);

            // FastBetPanel is skipped and set to a hand-built panel below. RaiseSlider comes from
            // Make and is limited to whole numbers.
            var raise = Make<RaisePanel>("RaisePanel", controls, "FastBetPanel");
            players.RaisePanel = raise;
            raise.RaiseSlider.wholeNumbers = true;
            var bets = raise.FastBetPanel = Add<FastBetPanel>("FastBetPanel", raise.transform);
            // Each bet button holds a Value text, and the array keeps the texts. The wiring below
            // climbs from each text to its button with GetComponentInParent.
            bets.BetTexts = new[] { "Bet25", "Bet50", "Bet75" }.Select(name => Add<Text>("Value", Add<Button>(name, bets.transform).transform)).ToArray();
            OnClick(bets.BetTexts[0].GetComponentInParent<Button>(), bets.SetBet25);
            OnClick(bets.BetTexts[1].GetComponentInParent<Button>(), bets.SetBet50);
            OnClick(bets.BetTexts[2].GetComponentInParent<Button>(), bets.SetBet75);
            // The quick-bets button lives under the raise panel and calls bets.SetActive(true);
            // the bets panel itself starts hidden.
            Button("QuickBetsButton", raise.transform, () => bets.SetActive(true));
            bets.gameObject.SetActive(false);
            return players;
        }

        private static GameObject Button(string name, Transform parent, UnityEngine.Events.UnityAction call)
        {
            var button = Add<Button>(name, parent);
            OnClick(button, call);
            return button.gameObject;
        }
    }
}
