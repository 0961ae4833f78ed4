// Issue 7: the menus around a level - the progress bar that decides the win and the start button.
using Host;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : EngineTest
    {
        readonly Assets assets = new Assets();

        static T UI<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent) go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        /// <summary>Counts the raises of a void SO event, through a listener as a scene holds one.</summary>
        internal static int[] Count(AAGameEvent ev)
        {
            var n = new int[1];
            var response = new UnityEvent();
            response.AddListener(() => n[0]++);
            Engine.Build(() => new GameObject("listener").AddComponent<AAGameEventListener>().Set("soGameEvent", ev).Set("response", response));
            return n;
        }

        [Fact]
        public void ProgressionFillsTheBarAndAFullBarRaisesCompletedOnce()
        {
            var settings = assets.Get<MenuManagerSettings>("");
            settings.PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.BAR;
            settings.INIT();
            var barSettings = assets.Get<ProgressBarSettings>("");
            barSettings.useDotweenToAnimProgressionBar = true;
            barSettings.INIT();
            FillImage bar = null;
            Engine.Build(() =>
            {
                bar = UI<FillImage>("FillImage");
                bar.fillImage = UI<Image>("fill", bar.transform);
                foreach (var f in new[] { "imageRoundLeft", "imageRoundLeftBorder", "imageRoundRight", "imageRoundRightBorder", "imageFillBorder" })
                    bar.Set(f, UI<Image>(f, bar.transform));
                foreach (var f in new[] { "textCurrentLevel", "textNextLevel", "textLevel" })
                    bar.Set(f, UI<TextMeshProUGUI>(f, bar.transform));
                bar.Set("containerBar", bar.transform);
                assets.Wire(bar).InitTransform();
            });
            var completed = Count(bar.progressionCompletedEvent);
            Engine.Step();

            bar.Init(3, 2);
            Assert.Equal("LEVEL 3", ((TMP_Text)bar.Get("textLevel")).text);
            Assert.Equal("4", ((TMP_Text)bar.Get("textNextLevel")).text);
            bar.Increment();
            Engine.RunSeconds(1f);
            Assert.Equal(0.5f, bar.fillImage.fillAmount, 3);
            Assert.Equal(0, completed[0]);

            bar.Increment();
            Engine.RunSeconds(1f);
            Assert.Equal(1f, bar.fillImage.fillAmount, 3);
            Assert.Equal(1, completed[0]);
            Assert.Equal(barSettings.colorCircle, ((Image)bar.Get("imageRoundRight")).color);

            bar.Increment();
            bar.ForceProgression(1f);
            Engine.RunSeconds(1f);
            Assert.Equal(1, completed[0]);
        }

        [Fact]
        public void StartButtonShowsInItsColoursAndItsClickRaisesTheStartEvent()
        {
            var buttonSettings = assets.Get<ButtonStartSettings>("");
            buttonSettings.buttonStartMainColor = Color.red;
            buttonSettings.INIT();
            UIButtonStart start = null;
            Engine.Build(() =>
            {
                start = UI<UIButtonStart>("ButtonStart");
                start.Set("canvasGroup", start.gameObject.AddComponent<CanvasGroup>());
                start.Set("imageOutline", UI<Image>("outline", start.transform)).Set("imageMain", UI<Image>("main", start.transform));
                start.Set("text", UI<TextMeshProUGUI>("text", start.transform));
                assets.Wire(start);
                start.gameObject.SetActive(false);
            });
            var started = Count(assets.Get<AAGameEvent>("onClickedStartButton"));

            start.Show();
            Engine.RunSeconds(0.6f);
            Assert.True(start.gameObject.activeSelf);
            Assert.Equal(Color.red, ((Image)start.Get("imageMain")).color);
            Assert.Equal(1f, ((CanvasGroup)start.Get("canvasGroup")).alpha, 3);

            start.OnClicked();
            Engine.RunSeconds(0.4f);
            Assert.Equal(1, started[0]);
            Assert.False(start.gameObject.activeSelf);
        }
    }
}
