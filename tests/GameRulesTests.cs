/*
 * Tests the game's pieces directly, without the host: message delivery by type on the event
 * aggregator, the rules in GameLogic, how a Level splits its gesture flags, and encrypted player
 * prefs. xUnit builds a new test-class instance for each test, so every GameLogicTests test gets
 * its own temporary award folder and a fresh GameLogic. Its NextGesture and LevelUp handlers
 * record into lists. StartRun and Answer drive a run by replaying the newest recorded prompt, so
 * the asserts read those lists and the game's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JalvoTra.AdMob;
using JalvoTra.Framework.Awards;
using JalvoTra.Framework.Events;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EventAggregatorTests
    {
        /// <summary>
        /// Records only the event type of each AdMobEvent it is handed, so the test can compare the
        /// order of arrival.
        /// </summary>
        private class AdListener : IHandle<AdMobEvent>
        {
            public readonly List<AdMobEventType> Received = new List<AdMobEventType>();

            public void Handle(AdMobEvent message)
            {
                Received.Add(message.EventType);
            }
        }

        private class TextListener : IHandle<string>
        {
            public readonly List<string> Received = new List<string>();

            public void Handle(string message)
            {
                Received.Add(message);
            }
        }

        [Fact]
        public void MessagesReachTheSubscribersOfTheirTypeUntilUnsubscribed()
        {
            var ads = new AdListener();
            var texts = new TextListener();
            EventAggregator.Subscribe(ads);
            EventAggregator.Subscribe(texts);
            // A plain object implements no IHandle, so the test also requires that subscribing it
            // and then publishing to the aggregator do not throw.
            EventAggregator.Subscribe(new object());

            EventAggregator.Publish(AdMobEvent.Opened());
            EventAggregator.Publish("hello");
            // Unsubscribing before Closed is published is why the ads listener ends with AdOpened
            // alone. The aggregator is static, so the text listener is removed too before the test
            // ends, keeping it out of later tests.
            EventAggregator.Unsubscribe(ads);
            EventAggregator.Publish(AdMobEvent.Closed());
            EventAggregator.Unsubscribe(texts);

            Assert.Equal(new[] { AdMobEventType.AdOpened }, ads.Received.ToArray());
            Assert.Equal(new[] { "hello" }, texts.Received);
        }
    }

    public class GameLogicTests
    {
        private readonly AwardService _awards;
        private readonly GameLogic _game;
        private readonly List<GestureType> _prompts = new List<GestureType>();
        private readonly List<int> _levelUps = new List<int>();

        public GameLogicTests()
        {
            // A GUID folder under the temp path per instance keeps award files from different
            // tests apart.
            var folder = Path.Combine(Path.GetTempPath(), "logic-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            _awards = new AwardService(folder, "secret");
            // The ShakeIt and UnluckyForSome test reads progress by these names, so the set must
            // include them.
            foreach (var name in new[] { "ShakeIt", "Century", "UnluckyForSome", "GoldenCup" })
            {
                _awards.Add(Award.NewAward(name));
            }
            _game = new GameLogic(_awards);
            // Every prompt is appended, so the last entry is always the prompt currently on show.
            _game.NextGesture += gesture => _prompts.Add(gesture);
            _game.LevelUp += level => _levelUps.Add(level);
        }

        private void StartRun()
        {
            // After Start alone the game sits in GetReady and ignores gestures, as
            // GesturesOutsideARunAreIgnored checks. Resume is what moves it to InProgress and
            // raises the first prompt.
            _game.Start();
            _game.Resume();
        }

        private void Answer()
        {
            // Answers with the newest prompt, which is the right gesture. It throws if no prompt
            // has been raised yet.
            _game.GestureDetected(_prompts.Last());
        }

        [Fact]
        public void RightGesturesScoreAndLevelUpByTheTableWithNoPromptTwiceInARow()
        {
            StartRun();
            for (var i = 0; i < 10; i++)
            {
                Answer();
            }

            Assert.Equal(GameState.InProgress, _game.GameState);
            // This matches a level every five points: the level-ups fire at scores 5 and 10,
            // giving level 3. The same rule puts level 14 at 5 × 13 = 65, as the last test
            // expects.
            Assert.Equal(10, _game.Score);
            Assert.Equal(3, _game.Level);
            Assert.Equal(new[] { 2, 3 }, _levelUps);
            for (var i = 1; i < _prompts.Count; i++)
            {
                Assert.NotEqual(_prompts[i - 1], _prompts[i]);
            }
            // The first five prompts come before the first level-up, so they are drawn from level
            // 1's gestures.
            Assert.All(_prompts.Take(5), prompt => Assert.Contains(prompt, new[] { GestureType.SwipeLeft, GestureType.SwipeRight, GestureType.Tap }));
        }

        [Fact]
        public void AWrongGestureEndsTheRun()
        {
            StartRun();
            // Picks a gesture that cannot match the prompt: SwipeLeft if the prompt is Tap, Tap
            // otherwise.
            _game.GestureDetected(_prompts.Last() == GestureType.Tap ? GestureType.SwipeLeft : GestureType.Tap);
            Assert.Equal(GameState.GameOver, _game.GameState);
            Assert.Equal(0, _game.Score);
        }

        [Fact]
        public void RunningOutOfTimeEndsTheRun()
        {
            StartRun();
            _game.Update();
            Assert.Equal(GameState.InProgress, _game.GameState);
            // Update ends the run once this real-time sleep outlasts the time allowed for the
            // first prompt. The next test's 300 ms pause stays well inside that time.
            Thread.Sleep(3000);
            _game.Update();
            Assert.Equal(GameState.GameOver, _game.GameState);
        }

        [Fact]
        public void GesturesOutsideARunAreIgnored()
        {
            _game.GestureDetected(GestureType.Tap);
            Assert.Equal(GameState.Stopped, _game.GameState);

            _game.Start();
            // In GetReady a gesture neither scores nor ends the run, and Start itself raises no
            // prompt.
            _game.GestureDetected(GestureType.Tap);
            Assert.Equal(GameState.GetReady, _game.GameState);
            Assert.Empty(_prompts);
        }

        [Fact]
        public void PauseUnPauseAndResumeGiveAFreshPrompt()
        {
            StartRun();
            _game.Pause();
            Assert.Equal(GameState.Paused, _game.GameState);
            // The gesture is the correct one, yet it scores nothing while the game is paused.
            _game.GestureDetected(_prompts.Last());
            Assert.Equal(0, _game.Score);
            // Resume has no effect from Paused. UnPause must come first to return to GetReady.
            _game.Resume();
            Assert.Equal(GameState.Paused, _game.GameState);

            Thread.Sleep(300);
            _game.UnPause();
            Assert.Equal(GameState.GetReady, _game.GameState);
            _game.Resume();
            Assert.Equal(GameState.InProgress, _game.GameState);
            // Two prompts: one from the first Resume and a fresh one from the Resume after
            // UnPause.
            Assert.Equal(2, _prompts.Count);
            // Even after a 300 ms pause the timer reads 95–100 %, so paused time is not charged
            // and the fresh prompt starts a full timer.
            Assert.InRange(_game.GetPercentageTimeRemaining(), 95, 100);
        }

        [Fact]
        public void ShakeItWhenShakeIsPromptedAndUnluckyForSomePastLevelThirteen()
        {
            StartRun();
            // The loop stops as soon as Shake is prompted, without answering it, so ShakeIt is
            // expected complete on the prompt itself.
            while (_prompts.Last() != GestureType.Shake)
            {
                Assert.Equal(0, _awards.GetAward("ShakeIt").Progress);
                Answer();
            }
            Assert.Equal(100, _awards.GetAward("ShakeIt").Progress);

            // Answers until the level passes 13. UnluckyForSome stays at 0 until then and is
            // complete at level 14, score 65.
            while (_game.Level <= 13)
            {
                Assert.Equal(0, _awards.GetAward("UnluckyForSome").Progress);
                Answer();
            }
            Assert.Equal(65, _game.Score);
            Assert.Equal(100, _awards.GetAward("UnluckyForSome").Progress);
        }
    }

    public class LevelTests
    {
        [Fact]
        public void TheFlagSetSplitsIntoItsGestures()
        {
            // The three flags are OR-ed into one GestureType value that Gestures splits apart.
            var level = new Level(GestureType.SwipeLeft | GestureType.Tap | GestureType.Shake, 5, 2900);
            Assert.Equal(new[] { GestureType.SwipeLeft, GestureType.Tap, GestureType.Shake }, level.Gestures.ToArray());

            var drawn = Enumerable.Range(0, 200).Select(i => level.GetRandomGesture()).Distinct().OrderBy(g => g);
            // Sorting the distinct draws by enum value must equal Gestures, so Gestures is in
            // ascending enum order. 200 draws are expected to hit all three gestures.
            Assert.Equal(level.Gestures.ToArray(), drawn.ToArray());
        }
    }

    public class SecurePlayerPrefsTests
    {
        [Fact]
        public void ValuesRoundTripUnderHashedKeysAndAFailedDecryptReadsAsTheDefault()
        {
            // The prefs file goes to a fresh folder. The variable is set before Engine.Quit, the
            // same order HostTest's constructor uses.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
            Engine.Quit();
            SecurePlayerPrefs.SetPassword("first");
            SecurePlayerPrefs.SetInt("HighScore", 42);
            SecurePlayerPrefs.SetBoolean("IsPurchased", true);

            // The raw PlayerPrefs has no "HighScore" key, so the secure value is stored under a
            // different key.
            Assert.False(PlayerPrefs.HasKey("HighScore"));
            Assert.True(SecurePlayerPrefs.HasKey("HighScore"));
            Assert.Equal(42, SecurePlayerPrefs.GetInt("HighScore"));
            Assert.True(SecurePlayerPrefs.GetBoolean("IsPurchased"));
            // A key that was never set reads as the supplied default.
            Assert.Equal(7, SecurePlayerPrefs.GetInt("TotalGold", 7));

            // Under a new password the stored values no longer decrypt. They read as 0 and false
            // even when a default is passed, so the default only applies to a missing key.
            SecurePlayerPrefs.SetPassword("second");
            Assert.Equal(0, SecurePlayerPrefs.GetInt("HighScore"));
            Assert.Equal(0, SecurePlayerPrefs.GetInt("HighScore", 5));
            Assert.False(SecurePlayerPrefs.GetBoolean("IsPurchased", true));
        }
    }
}
