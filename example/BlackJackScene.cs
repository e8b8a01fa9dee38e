/*
 * Builds the blackjack table scene: the card deck, two seats, the chip buttons and the sounds.
 * Fields given by hand are set first and Fill runs afterwards. Fill only creates children for
 * fields that are still empty, so the hand-built deck, seats and bet panel survive it. Several
 * buttons and panels exist only once Fill has created them. That is why their click calls, the
 * move of BetText and the hiding of the result panels all come after Fill.
 */
using System.Linq;
using Assets.Games.BlackJackGame.Scripts;
using Assets.Games.BlackJackGame.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneBuilder;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The BlackJackGame scene: the dealer and you, the deck, the bet panel and the sounds.</summary>
        private static void BlackJackGame()
        {
            Add<DataBlackJack>("DataBlackJack");
            // Each sound object is named after its clip, so the CardSnd object plays
            // Sounds/CardSnd.
            foreach (var name in new[] { "CardSnd", "HitSnd", "DownSnd" })
            {
                var sound = Add<AudioSource>(name);
                sound.clip = Load<AudioClip>("Sounds/" + name);
                sound.gameObject.AddComponent<MSoundBlackJack>();
            }
            var winSounds = Add<AudioMySystBlackJack>("WinSounds");
            winSounds.gameObject.AddComponent<AudioSource>();
            winSounds.win = Load<AudioClip>("Sounds/win");
            winSounds.winPlayer = Load<AudioClip>("Sounds/winPlayer");

            // The card prefab is an asset, not part of the scene: it waits in an inactive holder.
            var card = Add<GameCard>("Card", Child("Prefabs", null, false).transform);
            card.gameObject.AddComponent<Image>();
            card.Back = Load<Sprite>("Cards/CardBack/Suit");

            var game = Add<GameBlackJack>("BlackJack");
            game.Deck = Add<DeckController>("Deck", game.transform);
            game.Deck.transform.localPosition = new Vector3(500, 300, 0);
            game.Deck.CardPrefabs = card;
            // Index 0 is the dealer at y 200 and index 1 is the player at y -200. The chip and
            // clear buttons below reach the player as Players[1].
            game.Players = new[] { Seat("Dealer", game.transform, 200), Seat("Player", game.transform, -200) };
            game.BetPanel = Sprite("BetPanel", game.transform, "Chips/panel").gameObject.AddComponent<ChipsPanel>();
            foreach (var chip in new[] { 5, 10, 25, 50, 100, 500 })
                OnClick(Add<Button>("Chip" + chip, game.BetPanel.transform), () => game.Players[1].AddBet(chip));
            game.CurrentBetGameObject = Child("CurrentBet", game.transform);
            Fill(game);
            // Fill created BetText directly under the game object; it is moved under CurrentBet
            // and keeps its local layout (false).
            game.BetText.transform.SetParent(game.CurrentBetGameObject.transform, false);
            foreach (var panel in new[] { game.NoMoneyPanel, game.StatePanelWin, game.StatePanelLose, game.StatePanelPush })
                panel.SetActive(false);
            OnClick(game.HitButton, game.Hit);
            OnClick(game.DoubleButton, game.Double);
            OnClick(game.StandButton, game.Stand);
            OnClick(game.SplitButton, game.Split);
            OnClick(game.DealButton, game.Deal);
            OnClick(game.ClearButton, game.Players[1].SetBet);
            OnClick(Add<Button>("ExitGameButton", game.transform), game.ExitGame);
        }

        /// <summary>A seat with two hands (children 0 and 1), each with its "Scores" holder first, then where its cards go.</summary>
        private static GamePlayer Seat(string name, Transform parent, float y)
        {
            var seat = Add<GamePlayer>(name, parent);
            seat.transform.localPosition = new Vector3(0, y, 0);
            // Each seat gets two hands, 300 units apart on x. Only the fields set here are given;
            // Fill(seat) then supplies the seat's other empty UI fields.
            seat.Hands = Enumerable.Range(0, 2).Select(i =>
            {
                var hand = Add<Hand>("Hand" + i, seat.transform);
                hand.transform.localPosition = new Vector3(i * 300, 0, 0);
                // Scores is added before Cards, so it becomes each hand's first child.
                hand.ScoreSprite = Add<Image>("Scores", hand.transform).transform;
                hand.Scores = Add<Text>("Score", hand.ScoreSprite);
                hand.CardSpown = Child("Cards", hand.transform).transform;
                return hand;
            }).ToList();
            return Fill(seat);
        }
    }
}
