/*
 * Builds the video poker scene in code with the static SceneBuilder helpers Add, Make, Load and
 * OnClick. It creates a camera, background, felt and logo sprites, a static-data object and three
 * sound sources, then the MainControllerVideoPoker with its cards, bet buttons, exit button and
 * chips panel. The controller's fields are filled here by direct assignment. Sprite is the local
 * helper behind every sprite object.
 */
using System.Linq;
using Assets.Games.VideoPokerGame.Scripts;
using Assets.Games.VideoPokerGame.Scripts.Data;
using Assets.Games.VideoPokerGame.Scripts.Interface;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneBuilder;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The VideoPokerGame scene: five cards, the bet and money, the sounds and the sprites laid out for the camera.</summary>
        private static void VideoPokerGame()
        {
            var camera = Add<Camera>("Main Camera");
            // Unity's Camera.main only finds an enabled camera tagged "MainCamera".
            camera.tag = "MainCamera";
            Sprite("Background", null, "VideoPoker/background").gameObject.AddComponent<BackgroundScalerVideoPoker>();
            var felt = Sprite("Felt", null, "VideoPoker/felt").gameObject.AddComponent<ScalerVideoPoker>();
            felt.FillWidth = true;
            var logo = Sprite("Logo", null, "VideoPoker/logo");
            var align = logo.gameObject.AddComponent<AlignScriptVideoPoker>();
            align.VerticalAnchor = AlignScriptVideoPoker.VerticalAlign.Top;
            align.Offset = new Vector2(0, -1);
            logo.gameObject.AddComponent<OrderAndLayerVideoPoker>().Order = 2;

            Add<StaticDataVideoPoker>("StaticData");
            foreach (var name in new[] { "Money", "Bet", "Card" })
            {
                var sound = Add<AudioSource>(name);
                // The clip path comes from the lowered name: "Money" loads
                // "Sounds/video_poker_money".
                sound.clip = Load<AudioClip>("Sounds/video_poker_" + name.ToLowerInvariant());
                sound.gameObject.AddComponent<MSoundVideoPoker>();
            }

            var game = Make<MainControllerVideoPoker>("VideoPoker", null, "Cards", "ChipsPanelVideoPoker");
            game.gameObject.AddComponent<AudioSource>();
            game.ButtonSound = Load<AudioClip>("Sounds/button");
            // Passing false keeps the text's local layout inside the panel. Parenting happens
            // before the panel is deactivated, so the text is hidden along with it.
            game.ComboText.transform.SetParent(game.ComboPanel.transform, false);
            game.ComboPanel.SetActive(false);
            game.PanelLose.SetActive(false);
            game.Cards = Enumerable.Range(1, 5).Select(i =>
            {
                var card = Add<GameCardVideoPoker>("Card" + i, game.transform);
                // For i = 1 to 5 the cards sit 150 units apart, at local x -150, 0, 150, 300 and
                // 450.
                card.transform.localPosition = new Vector3(-300 + 150 * i, 0, 0);
                card.gameObject.AddComponent<Button>();
                card.gameObject.AddComponent<Image>();
                card.gameObject.AddComponent<AudioSource>();
                card.CardHold = Load<AudioClip>("Sounds/hold");
                Add<Text>("Hold", card.transform).text = "HOLD";
                return card;
            }).ToArray();
            foreach (var amount in new[] { 100, 500, 1000 })
                OnClick(Add<Button>("Bet" + amount, game.transform), () => game.bet_incr(amount));
            OnClick(Add<Button>("ExitToMenuButton", game.transform), game.ExitToMenu);
            game.ChipsPanelVideoPoker = Sprite("ChipsPanel", game.transform, "VideoPoker/chips").gameObject.AddComponent<ChipsPanelVideoPoker>();
        }

        private static SpriteRenderer Sprite(string name, Transform parent, string sprite)
        {
            var renderer = Add<SpriteRenderer>(name, parent);
            // A null path leaves the renderer with no sprite; every call in this scene passes one.
            if (sprite != null) renderer.sprite = Load<Sprite>(sprite);
            return renderer;
        }
    }
}
