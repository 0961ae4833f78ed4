// The boot chain through the host's scenes, scene changes, the no-ads purchase,
// localization, nicknames, fades and haptics.
using System.Linq;
using Host;
using MoreMountains.NiceVibrations;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The constructor resets static AB-test and haptic state that an earlier test may have
    /// changed: vibration is switched on and the last haptic time is set to -1.
    /// </summary>
    public class BootTests : EngineTest
    {
        public BootTests()
        {
            ABTestHandler.isInit = false;
            ABTestHandler.instance = null;
            HapticHelper.vibrationEnabled = true;
            HapticHelper.lastHaptic = -1f;
        }

        [Fact]
        public void BootSetsCohortAndFlagsThenHandsOverToTheLoadingScene()
        {
            // Scenes.Register sets up the host's scenes and returns the assets they use. One
            // running and one validated AB-test flag are handed to AAABTests, and the cohort is
            // set to B.
            var assets = Scenes.Register();
            var running = assets.Get<GlobalBool>("_ABT_130_FOV_BIGGER");
            var validated = assets.Get<GlobalBool>("_ABT_111_QUESTS");
            running.value = true;
            var ab = assets.Get<AAABTests>("AAABTests");
            ab.Set("RunningABTests", new[] { running }).Set("ValidatedABTests", new[] { validated });
            DalmevanSauce.SetPlayerCohort("B");

            SceneManager.LoadScene(0);
            // Boot runs in scene 0 until the handler reports it is set up. By then the cohort is
            // stored, the handler's name carries it, the running flag is cleared and the validated
            // one is set.
            Assert.True(Engine.RunUntil(() => ABTestHandler.isInit, 10));
            Assert.Equal("B", assets.Get<GlobalString>("COHORT").value);
            Assert.Equal("ABTEST HANDLER B", ABTestHandler.instance.name);
            Assert.False(running.value);
            Assert.True(validated.value);
            Assert.Same(ab, SOSingleton<AAABTests>.instance);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

            // FacebookInit waits nine frames, then the next scene; the handler is kept.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 20));
            // The check uses != rather than Assert.NotNull, so a handler that Unity has destroyed,
            // which its equality treats as null, fails it.
            Assert.True(ABTestHandler.instance != null);
            Assert.NotNull(Object.FindObjectOfType<FadeManager>());
            Engine.Run(2);
            Assert.Empty(Engine.exceptions);
            // The cohort is reset so that later tests do not start in B.
            DalmevanSauce.SetPlayerCohort("");
        }

        [Fact]
        public void OldDeviceGetsThirtyFpsAndNoVibration()
        {
            // SDK level 24 marks an old device. Boot must then pick the 30 fps settings and switch
            // vibration off, both in HapticHelper and in the saved setting.
            AndroidJavaObject.sdkInt = 24;
            var assets = Scenes.Register();
            var settings = assets.Get<QuadaNoSettings>("settings");
            SceneManager.LoadScene(0);
            Engine.Run(2);   // still the boot scene (SO hands over to the loading scene after that)
            // An Android 7 phone: an old device.
            Assert.True(assets.Get<GlobalBool>("isOldDevice").value);
            Assert.False(HapticHelper.vibrationEnabled);
            Assert.False(assets.Get<GlobalPlayerPrefsBool>("vibrationEnabled").value);
            Assert.Equal(settings._30fps.targetFrameRate, Application.targetFrameRate);
            Assert.Equal(settings._30fps.fixedDeltaTime, Time.fixedDeltaTime);
        }

        [Fact]
        public void ReloadButtonGoesBackToTheBootScene()
        {
            // Both scenes are empty. ReloadScene goes on an object with a Button in scene 1, and a
            // frame passes before the press.
            SceneManager.Register(0, "Boot", () => { });
            SceneManager.Register(1, "Loading", () => { });
            SceneManager.LoadScene(1);
            Engine.Step();
            var go = new GameObject("reload");
            var button = go.AddComponent<Button>();
            Engine.Build(() => go.AddComponent<ReloadScene>());
            Engine.Step();
            button.Press();
            Engine.Step();
            // The press and one frame bring back scene 0.
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void NoAdsPurchaseComesBackUnpaid()
        {
            var assets = Scenes.Register();
            var go = new GameObject("NoAdsManager");
            NoAdsManager noAds = null;
            // The listener on noAdsPurchasedCallBackSuccess writes the result into a nullable, so
            // Assert.False below also fails if no answer came.
            Engine.Build(() => noAds = assets.Add<NoAdsManager>(go));
            bool? result = null;
            var response = new UnityEvent<bool>();
            response.AddListener(b => result = b);
            var listener = new GameObject("listener");
            Engine.Build(() => listener.AddComponent<AAGameEventListenerBool>()
                .Set("soGameEvent", assets.Get<AAGameEventBool>("noAdsPurchasedCallBackSuccess")).Set("response", response));
            Engine.Step();
            Assert.True(assets.Get<GlobalBool>("noAdsIsInit").value);

            // The answer comes at once, without a frame. It is false, and neither the premium flag
            // nor DalmevanSauce reports premium.
            noAds.OnClickedNoAdsButton();
            Assert.False(result);
            Assert.False(assets.Get<GlobalBool>("isPremium").value);
            Assert.False(DalmevanSauce.IsPremium());
        }

        [Fact]
        public void LocalizeKeepsTheSourceTextWithItsCaseChange()
        {
            // Translation returns the source text unchanged. Each modification then works on the
            // label's own text: for example, "tap to PLAY" becomes "Tap to play" with
            // ToUpperFirst, which lowers the rest, and stays as it is with DontModify.
            Assert.Equal("Tap to play", AALocalizationManager.Translate("Tap to play"));
            foreach (var (mod, expected) in new[] {
                (I2.Loc.Localize.TermModification.ToUpper, "TAP TO PLAY"),
                (I2.Loc.Localize.TermModification.ToUpperFirst, "Tap to play"),
                (I2.Loc.Localize.TermModification.ToTitle, "Tap To Play"),
                (I2.Loc.Localize.TermModification.DontModify, "tap to PLAY") })
            {
                // Each case gets a fresh label and component, so each modification acts on the
                // original text.
                var go = new GameObject("label");
                var text = go.AddComponent<TextMeshProUGUI>();
                text.text = "tap to PLAY";
                Engine.Build(() => go.AddComponent<AALocalize>().Set("text", text).Set("termModification", mod));
                Engine.Step();
                Assert.Equal(expected, text.text);
            }
        }

        [Fact]
        public void RandomNicknameComesFromTheNicknameList()
        {
            var list = Inspector.Asset<GlobalListString>("nicknames");
            var go = new GameObject("NicknameManager");
            Engine.Build(() => go.AddComponent<NicknameManager>().Set("nicknames", list));
            Engine.Step();
            // After the manager's first frame, the static list is this same asset. It holds twice
            // as many entries as customs1, and its distinct names are exactly customs1's.
            Assert.Same(list, Nickname.nicknames);
            Assert.Equal(2 * Nickname.customs1.Length, list.value.Count);
            Assert.Equal(Nickname.customs1.OrderBy(s => s), list.value.Distinct().OrderBy(s => s));
            // With one name left, GetRandomName must return it, so it reads the list as it is at
            // call time.
            list.value = new System.Collections.Generic.List<string> { "Only" };
            Assert.Equal("Only", Nickname.GetRandomName());
        }

        [Fact]
        public void FadesRunOnUnscaledTimeAndTheLatestWins()
        {
            var assets = Scenes.Register();
            var fade = new GameObject("FadeManager");
            // The hider is a child of the fade object, with a CanvasGroup whose alpha the fades
            // drive. Both durations are half a second, and the group starts opaque.
            var hidder = new GameObject("hidder");
            hidder.transform.SetParent(fade.transform);
            var cg = hidder.AddComponent<CanvasGroup>();
            assets.Get<GlobalFloat>("durationIn").value = 0.5f;
            assets.Get<GlobalFloat>("durationOut").value = 0.5f;
            FadeManager fm = null;
            Engine.Build(() => fm = assets.Add<FadeManager>(fade).Set("canvasHidder", cg).Set("canvasImageHidder", hidder.AddComponent<Image>()));
            Assert.Equal(1f, cg.alpha);

            int outDone = 0, inDone = 0;
            // A time scale of 0 stops scaled time, so the fades can move only on unscaled time.
            // Halfway through the 0.5 s fade out, the alpha lies between 0.3 and 0.7.
            Time.timeScale = 0f;
            fm.DOFadeOut(() => outDone++);
            Engine.RunSeconds(0.25f);
            Assert.InRange(cg.alpha, 0.3f, 0.7f);
            fm.DOFadeIn(() => inDone++);   // kills the fade out: its callback never runs
            Engine.RunSeconds(0.6f);
            // Only the fade in finished: alpha is back to 1 and the hider blocks raycasts again.
            Assert.Equal((0, 1), (outDone, inDone));
            Assert.Equal(1f, cg.alpha);
            Assert.True(cg.blocksRaycasts);

            // Left alone, a fade out finishes: it calls back once, deactivates the hider and stops
            // it blocking raycasts.
            fm.DOFadeOut(() => outDone++);
            Engine.RunSeconds(0.6f);
            Assert.Equal(1, outDone);
            Assert.False(hidder.activeSelf);
            Assert.False(cg.blocksRaycasts);

            // With a zero duration the callback runs within the call, before any frame.
            assets.Get<GlobalFloat>("durationIn").value = 0f;
            fm.DOFadeIn(() => inDone++);   // no duration: at once
            Assert.Equal(2, inDone);
            // Restores the time scale for later tests.
            Time.timeScale = 1f;
        }

        [Fact]
        public void HapticsAreRateLimitedAndSwitchedOff()
        {
            // The record of played haptics is cleared, and one frame passes before the first call.
            MMVibrationManager.played.Clear();
            Engine.Step();
            HapticHelper.MediumImpact();
            HapticHelper.Selection();   // within 0.02 s: dropped
            HapticHelper.HeavyImpact(); // not limited
            // After two frames the limit has passed, so the light impact plays. Once vibration is
            // off, the failure is dropped.
            Engine.Run(2);
            HapticHelper.LightImpact();
            HapticHelper.vibrationEnabled = false;
            HapticHelper.Failure();
            // The keys are sorted by name so the order of play does not matter: heavy, light and
            // medium impacts, each played once.
            Assert.Equal(new[] { HapticTypes.HeavyImpact, HapticTypes.LightImpact, HapticTypes.MediumImpact },
                MMVibrationManager.played.Keys.OrderBy(k => k.ToString()));
            Assert.True(MMVibrationManager.played.Values.All(n => n == 1));
        }
    }
}
