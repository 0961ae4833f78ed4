// The gear menu and the platform services, through the host's menu canvas: sound,
// vibration, privacy, no ads, leaderboard, the cross-promo tile; the MoPub rewarded-video adapter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalmevan.Sauce.Internal.Ads.MopubMediation;
using Host;
using MoreMountains.NiceVibrations;
using Obdatec;
using Obdatec.Extend;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.UI;
using Wb.Extend;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the settings menu through real button presses on a booted race level and checks saved
    /// preferences, visible toggle states and the calls the menu makes to sound, haptics, the
    /// Android bridge, purchases, the social board and the cross-promo manager. Boot delegates to
    /// RaceTests.Boot and then opens the gear menu, so every later Tap finds the menu's buttons
    /// already shown. Unity log messages are gathered into log from construction until Dispose, and
    /// several assertions can only read an outcome from those messages. Dispose puts back the
    /// static GDPR flag and ad list path that some tests set, so the next test starts from
    /// defaults.
    /// </summary>
    public class SettingsMenuTests : EngineTest
    {
        Assets assets;
        /// <summary>
        /// Filled by Log with every Unity log message while the instance lives; assertions search
        /// it for substrings when there is no state to inspect.
        /// </summary>
        readonly List<string> log = new List<string>();

        public SettingsMenuTests() => Application.logMessageReceived += Log;

        void Log(string text, string stack, LogType type) => log.Add(text);

        public override void Dispose()
        {
            // Unsubscribing before anything else keeps later tests' messages out of this disposed
            // instance's list.
            Application.logMessageReceived -= Log;
            DalmevanSauce.gdprApplies = false;
            XyxManager.adListFile = null;
            base.Dispose();
        }

        GameManager Boot(int level = 1)
        {
            var gm = RaceTests.Boot(level, out assets);
            Tap("ButtonSettings");
            return gm;
        }

        /// <summary>
        /// Searches inactive objects too, so hidden objects can be checked with activeSelf; Single
        /// throws when the name is missing or appears twice.
        /// </summary>
        static GameObject Find(string name) => Resources.FindObjectsOfTypeAll<GameObject>().Single(g => g.name == name);

        static void Tap(string name)
        {
            Find(name).GetComponent<Button>().Press();
            // One engine step after the press gives frame-driven reactions a frame to run before
            // the caller asserts.
            Engine.Step();
        }

        [Fact]
        public void SoundToggleIsSavedAndOnlyAnOnSettingPlaysTheTapSound()
        {
            Boot();
            var played = SoundManager.instance.GetComponent<AudioSource>();
            Assert.False(SoundManager.isActivate);
            // No AudioSource exists before sound is first turned on, so sound starts off and
            // nothing has played.
            Assert.True(played == null);

            Tap("ButtonSounds");
            Assert.True(PlayerPrefsX.GetBool("SoundsIsOn", false));
            Assert.True(QuadaNo.SOUNDS_ON && SoundManager.isActivate);
            Assert.True(Find("buttonIsOn").activeSelf);
            played = SoundManager.instance.GetComponent<AudioSource>();
            // Turning sound on plays exactly one clip, the one named button.
            Assert.Equal(new[] { "button" }, played.played.Select(c => c.name));

            Tap("ButtonSounds");
            Assert.False(PlayerPrefsX.GetBool("SoundsIsOn", true));
            Assert.False(SoundManager.isActivate);
            Assert.True(Find("buttonIsOff").activeSelf);
            // Turning sound off plays nothing: the list still holds only the clip from the on tap.
            Assert.Single(played.played);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void VibrationToggleStopsAndResumesTheHaptics()
        {
            Boot();
            var setting = assets.Get<GlobalPlayerPrefsBool>("vibrationEnabled");
            // Two passes cover both directions, whichever state the saved setting starts in.
            for (int i = 0; i < 2; i++)
            {
                bool before = HapticHelper.vibrationEnabled;
                Tap("ButtonVibrate");
                Assert.Equal(!before, HapticHelper.vibrationEnabled);
                Assert.Equal(!before, setting.value);
                Assert.Equal(!before, Find("vibrateLeft").activeSelf);
                // TryGetValue leaves 0 when no HeavyImpact was recorded yet; the count after one
                // HeavyImpact call minus the count before is 1 when vibration was just turned on
                // (before false) and 0 when it was just turned off.
                MMVibrationManager.played.TryGetValue(HapticTypes.HeavyImpact, out int n);
                HapticHelper.HeavyImpact();
                MMVibrationManager.played.TryGetValue(HapticTypes.HeavyImpact, out int m);
                Assert.Equal(before ? 0 : 1, m - n);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PrivacyButtonShowsOnlyUnderGdprAndAsksTheChannelForThePolicy(bool applies)
        {
            DalmevanSauce.gdprApplies = applies;
            Boot();
            // The GDPR button is in the hierarchy exactly when gdprApplies is set before boot.
            Assert.Equal(applies, Find("ButtonGDPR").activeInHierarchy);
            // Without GDPR there is no button to tap, so the false case ends here.
            if (!applies) return;
            var calls = Singleton<AndroidBridge>.Instance.calls;
            int before = calls.Count(c => c == "openPrivacyPolicy");
            Tap("ButtonGDPR");
            // Comparing counts rather than checking presence means an earlier openPrivacyPolicy
            // call cannot satisfy the assertion.
            Assert.Equal(before + 1, calls.Count(c => c == "openPrivacyPolicy"));
            Assert.True(MonoSingleton<CoreManager, CoreBase>.Instance != null);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void NoAdsComesBackUnpaidTheButtonsStayAndRestoreFindsNothing()
        {
            Boot();
            Tap("ButtonNoAds");
            // The failed purchase is only visible as this logged error; both buttons stay and
            // premium stays off.
            Assert.Contains(log, l => l.Contains("Error while purchasing no-ads"));
            Assert.True(Find("ButtonNoAds").activeInHierarchy && Find("ButtonRestoreNoAds").activeInHierarchy);
            Assert.False(assets.Get<GlobalBool>("isPremium").value);
            Assert.False(DalmevanSauce.IsPremium());

            // The container destroyed the restore button's component at Start: its tap reaches nothing.
            int purchases = log.Count(l => l.Contains("IAP"));
            Tap("ButtonRestoreNoAds");
            Assert.Equal(purchases, log.Count(l => l.Contains("IAP")));
            // Raising the event bypasses the button and reaches the restore logic, which finds no
            // purchase on record and logs nothing bought.
            assets.Get<AAGameEvent>("onClickedRestoreButton").Raise();
            Assert.Contains(log, l => l.Contains("restore: nothing bought"));
            Assert.False(DalmevanSauce.IsPremium());
        }

        [Fact]
        public void AWonLevelIsPostedAndTheBoardKeepsTheBest()
        {
            var gm = Boot(3);
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(RaceTests.Curve);
            Engine.RunSeconds(2.5f);
            // Delivers the finishing-line trigger directly with the player's collider, so the win
            // does not depend on the physics run reaching the line.
            Engine.SendMessage(gm.level.finishingLine.gameObject, "OnTriggerEnter", gm.player.GetComponentInChildren<Collider>());
            Assert.True(gm.player.finishedFirst);
            // The win records the current level as the best on the levels board.
            Assert.Equal(gm.currentLevel, Social.best["levels"]);

            var post = new GameObject("PostScore");
            post.AddComponent<Button>();
            Engine.Build(() => post.AddComponent<PostScore>().score = 2);
            post.GetComponent<Button>().Press();
            // Pressing PostScore with a score of 2 leaves the board at the level posted by the
            // win, since it keeps the best rather than the latest.
            Assert.Equal(gm.currentLevel, Social.best["levels"]);

            assets.Get<AAGameEvent>("onGameManagerStarted").Raise();   // back on the menu: the gear shows again
            Tap("ButtonSettings");
            Tap("ButtonLeaderboard");
            // The leaderboard button reports the stored best through the log.
            Assert.Contains("[Social] levels: best " + gm.currentLevel, log);
        }

        [Fact]
        public void CrossPromoTileShowsItsEntriesInTurnAndReportsTheClick()
        {
            // A Guid-named temp folder keeps repeated or parallel runs from sharing icon files.
            string dir = Path.Combine(Path.GetTempPath(), "promo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var icons = new[] { "a.png", "b.png" }.Select(f => Path.Combine(dir, f)).ToArray();
            foreach (var f in icons) File.WriteAllBytes(f, new byte[] { 1, 2, 3 });
            XyxManager.adListFile = Path.Combine(dir, "ads.json");
            // Writes an ad list with one entry per icon, each pointing at a local file URL so the
            // tile loads without a network.
            File.WriteAllText(XyxManager.adListFile, "{\"adlist\": [" + string.Join(",", icons.Select(f => "{\"icon\": \"file://" + f + "\", \"adShowUrl\": \"show\"}")) + "]}");
            Boot();
            var tile = Find("ButtonCrossPromo");
            var xyx = XyxManager.Instance;
            var urls = icons.Select(f => "file://" + f).ToArray();
            // At boot only the first entry has been exposed, and the tile is at full scale with a
            // texture loaded.
            Assert.Equal(new[] { urls[0] }, xyx.exposures);
            Assert.Equal(Vector3.one, tile.transform.localScale);
            Assert.NotNull(tile.GetComponent<RawImage>().texture);

            Tap("ButtonCrossPromo");
            Tap("ButtonCrossPromo");
            Engine.Step();
            // Two clicks report both entries in order, and each click moves the tile to the next
            // entry, so exposures wrap around: a, b, then a again.
            Assert.Equal(urls.Take(2), xyx.clicks);
            Assert.Equal(new[] { urls[0], urls[1], urls[0] }, xyx.exposures);
            Assert.True(tile.activeSelf);
            Directory.Delete(dir, true);

            // With no ad list file the next boot hides the tile.
            XyxManager.adListFile = null;
            Boot();
            Assert.False(Find("ButtonCrossPromo").activeSelf);
        }

        [Fact]
        public void MoPubEventsOfItsOwnUnitReachTheRewardedVideoCallbacks()
        {
            string unit = "unit-" + Guid.NewGuid().ToString("N"), other = unit + "-other";
            // Constructing the adapter starts a fetch at once; one step completes it.
            var ad = new MopubRewardedVideo(unit, true);
            Assert.True((bool)ad.Get("IsFetching"));
            Engine.Step();
            Assert.True(ad.IsLoaded());
            Assert.False((bool)ad.Get("IsFetching"));

            // A request and show for a different unit must not reward this adapter.
            MoPub.RequestRewardedVideo(other);
            Engine.Step();
            MoPub.ShowRewardedVideo(other);
            Engine.Step();
            Assert.False(ad.Rewarded);

            // Showing its own unit rewards it.
            ad.Show();
            Engine.Step();
            Assert.True(ad.Rewarded);
            Assert.True((bool)ad.Get("IsFetching"));   // closed: it fetches the next one
            Engine.Step();
            Assert.True(ad.IsLoaded());
        }
    }
}
