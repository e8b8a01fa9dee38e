/*
 * Checks scene parts outside the game rules: looping tweens, text and progress display, the video
 * poker sprite fitting, the sliding chips panel, the blackjack sound controls and
 * MultiKeyDictionary. Each scene test starts a named scene, moves time with Engine.Run or a wait
 * command, and compares transforms found by path. Positions are compared within a tolerance
 * because time advances in frames, so tweens land near their marks rather than on them.
 */
using System.Collections.Generic;
using Assets.Games.BlackJackGame.Scripts;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    public class ComponentsTests : GameTest
    {
        private static Transform Find(string path)
        {
            return Example.Host.Find(path).transform;
        }

        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
        {
            Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void TweensMoveRotateAndScaleInLoops()
        {
            Start("Components");
            // Half a second in, both cubes and the target reach their first marks, and the target
            // has turned 135 degrees about y, checked to half a degree.
            Engine.Run(0.5f);
            Near(new Vector3(-3, 2, 0), Find("Basics/CubeA").position);
            Near(new Vector3(-1, 2, 0), Find("Basics/CubeB").position);
            Near(new Vector3(0, 135, 0), Find("Target").eulerAngles, 0.5f);
            // At 1.5 seconds the target is 0.2 high and at (4, 2, 0), and CubeA is checked to the
            // looser 0.3. By 7.6 seconds the loops have brought the target back to the origin at
            // full height.
            Engine.Run(1);
            Assert.Equal(0.2f, Find("Target").localScale.y, 2);
            Near(new Vector3(4, 2, 0), Find("Target").position);
            Near(new Vector3(-1, 0, 0), Find("Basics/CubeA").position, 0.3f);
            Engine.Run(6.1f);
            Near(Vector3.zero, Find("Target").position);
            Assert.Equal(1f, Find("Target").localScale.y, 2);
        }

        [Fact]
        public void ThePartsShowTheirTextsColoursAndProgress()
        {
            Start("Components");
            Assert.False(Shown("FakeUpdate"));
            Assert.Equal(new Color(1, 0.5f, 0, 0.25f), Find("Colors/Star3").GetComponent<SpriteRenderer>().color);
            Do("click SetTextButton");
            Assert.Equal("JACKPOT", Find("Indicator/_textM").GetComponent<TextMesh>().text);

            // By 2.5 seconds the bar reads tick 2 of 5 with a fill 40 wide, by 5.5 seconds tick 5,
            // and a second later Ended. ShowValueButton then sets the fill to 30.
            Do("click StartTimerButton", "wait 2.5");
            Assert.Equal("Tick 2 of 5", Text("ProgressBar/Ticks"));
            Assert.Equal(40, Find("ProgressBar/_Fill").GetComponent<SpriteRenderer>().sprite.rect.width, 2);
            Do("wait 3");
            Assert.Equal("Tick 5 of 5", Text("ProgressBar/Ticks"));
            Do("wait 1");
            Assert.Equal("Ended", Text("ProgressBar/Ticks"));
            Do("click ShowValueButton");
            Assert.Equal(30, Find("ProgressBar/_Fill").GetComponent<SpriteRenderer>().sprite.rect.width, 2);
        }

        [Fact]
        public void TheVideoPokerSpritesFitTheCamera()
        {
            Start("VideoPokerGame");
            // 160/9 is 10 × 16 / 9, the width of a 16:9 area 10 units tall. The felt first matches
            // only that width; Fill(false, true) stretches it to the background's full height.
            Near(new Vector3(160f / 9, 10, 1), Find("Background").localScale);
            Near(new Vector3(160f / 9, 1, 1), Find("Felt").localScale);
            Near(new Vector3(0, 4, 0), Find("Logo").position);
            Assert.Equal(2, Find("Logo").GetComponent<SpriteRenderer>().sortingOrder);

            var felt = Find("Felt").GetComponent<ScalerVideoPoker>();
            felt.Fill(false, true);
            Near(new Vector3(160f / 9, 10, 1), Find("Felt").localScale);
        }

        [Fact]
        public void TheChipsPanelsSlideBetweenTheirPlaces()
        {
            Start("BlackJackGame");
            var panel = Find("BetPanel").GetComponent<ChipsPanel>();
            // Setting Chip sends the panel to VDown and clearing it sends it back to VUp; three
            // seconds cover each slide.
            panel.Chip = true;
            Engine.Run(3);
            Near(panel.VDown, panel.transform.localPosition);
            panel.Chip = false;
            Engine.Run(3);
            Near(panel.VUp, panel.transform.localPosition);
        }

        [Fact]
        public void SoundsSetTheirVolumeStopPauseAndResume()
        {
            Start("BlackJackGame");
            // The static volume reaches each source. resumeAll restarts only the paused card sound
            // and leaves the stopped hit sound silent.
            MSoundBlackJack.volume = 0.5f;
            var card = Find("CardSnd").GetComponent<AudioSource>();
            var hit = Find("HitSnd").GetComponent<AudioSource>();
            Assert.Equal(0.5f, card.volume);
            card.Play();
            hit.Play();
            MSoundBlackJack.stop("HitSnd");
            Assert.False(hit.isPlaying);
            MSoundBlackJack.pauseAll();
            Assert.False(card.isPlaying);
            MSoundBlackJack.resumeAll();
            Assert.True(card.isPlaying);
            Assert.False(hit.isPlaying);
            MSoundBlackJack.stopAll();
            Assert.False(card.isPlaying);
        }

        [Fact]
        public void MultiKeyDictionaryLooksUpByTwoKeys()
        {
            var map = new MultiKeyDictionary<string, int, string>();
            Assert.False(map.ContainsKey("a", 1));
            // Reading a missing first key returns an empty inner map and adds it, so ContainsKey
            // on that key alone is true afterwards.
            Assert.Empty(map["a"]);
            Assert.True(map.ContainsKey("a"));
            map["a"][1] = "one";
            Assert.True(map.ContainsKey("a", 1));
            Assert.False(map.ContainsKey("a", 2));
        }
    }
}
