/*
 * Places one of each standalone component on hand-made objects, so it can be run and inspected
 * through the host's commands. Each block builds one component with the children and assets it
 * reads, and its buttons call the component's methods directly. For example, StartTimerButton
 * calls StartTimer(5) on the bar, and the Tick and Ended handlers write into the Ticks text.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneBuilder;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// One of each component script that no game scene holds, on the objects it needs
        /// (dotnet run --project example -- Components).
        /// </summary>
        private static void Components()
        {
            var basics = Add<Basics>("Basics");
            basics.cubeA = Sprite("CubeA", basics.transform, "Shapes/cube").transform;
            basics.cubeA.localPosition = new Vector3(-1, 0, 0);
            basics.cubeB = Sprite("CubeB", basics.transform, "Shapes/cube").transform;
            basics.cubeB.localPosition = new Vector3(1, 0, 0);
            // The target is a root object of its own, not a child of Sequences.
            Add<Sequences>("Sequences").target = Sprite("Target", null, "Shapes/cube").transform;

            var bar = Add<PBarVideoPoker>("ProgressBar");
            bar.Fill = Load<Sprite>("Bar/fill");
            bar.Back = Load<Sprite>("Bar/back");
            // The _Fill and _Back children are made with no sprite; the bar's own Fill and Back
            // fields hold the loaded sprites.
            Sprite("_Fill", bar.transform, null);
            Sprite("_Back", bar.transform, null);
            var ticks = Add<Text>("Ticks", bar.transform);
            // The handler reads CurrentTime and TotalTime at each event, so with 2 and 5 it shows
            // "Tick 2 of 5".
            bar.Tick += () => ticks.text = "Tick " + bar.CurrentTime + " of " + bar.TotalTime;
            bar.Ended += () => ticks.text = "Ended";
            OnClick(Add<Button>("StartTimerButton", bar.transform), () => bar.StartTimer(5));
            OnClick(Add<Button>("ShowValueButton", bar.transform), () => bar.ShowValue(3, 10));

            var indicator = Add<IndicatorVideoPoker>("Indicator");
            foreach (var part in new[] { "_left", "_mid", "_right" }) Sprite(part, indicator.transform, "Indicator/" + part);
            Add<TextMesh>("_textM", indicator.transform);
            OnClick(Add<Button>("SetTextButton", indicator.transform), () => indicator.SetText("JACKPOT"));

            var colors = Add<SetColor>("Colors");
            colors.sprite = Load<Sprite>("Shapes/star");
            colors.color = new Color(1, 0.5f, 0);
            // The three alpha values pair with the three star objects below, in order.
            colors.alpha = new[] { 1f, 0.5f, 0.25f };
            colors.sprits = new[] { Sprite("Star1", colors.transform, null), Sprite("Star2", colors.transform, null), Sprite("Star3", colors.transform, null) };

            Add<FakeUpdate>("FakeUpdate");
        }
    }
}
