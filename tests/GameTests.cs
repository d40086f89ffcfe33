/*
 * Plays the whole game end to end through GameHost, a text front end. Commands such as "press
 * Play", "wait 0.5", "tap", "key LeftArrow" and "background" each return a dump of the current
 * screen. The console is captured, so tests assert on the Audio, AdMob, Analytics and Animator
 * lines written there. HostTest's constructor points the persistent data path at a new folder,
 * captures the console and starts a host. Dispose quits the engine, restores the console and
 * clears the device variables. Prompt finds the prompt on screen by object name, Answer sends its
 * gesture, WaitFor polls frame by frame, and PlayRun plays a run to game over.
 * LanguageSelectionTests builds its scene by hand, without the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using JalvoTra.AdMob;
using JalvoTra.Framework.Awards;
using JalvoTra.Framework.Events;
using JalvoTra.Framework.Security;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Runs the game through the host's Level, on a data folder of its own, with the console captured.</summary>
    public abstract class HostTest : IDisposable
    {
        /// <summary>
        /// Device variables that individual tests set; Dispose clears each of them so later tests
        /// start from the defaults.
        /// </summary>
        private static readonly string[] Variables = { "UNITY_PLATFORM", "UNITY_DEVICE_MODEL", "UNITY_SCREEN_WIDTH", "UNITY_SCREEN_HEIGHT" };
        /// <summary>
        /// Maps each prompt object's name to the host command that answers it. The keys are also
        /// the names Prompt searches for.
        /// </summary>
        private static readonly Dictionary<string, string> Answers = new Dictionary<string, string>
        {
            { "Tap", "tap" }, { "Left", "swipe left" }, { "Right", "swipe right" }, { "Up", "swipe up" }, { "Down", "swipe down" }, { "Shake", "shake" }
        };
        /// <summary>
        /// Holds the real console writer so Dispose can restore it.
        /// </summary>
        private readonly TextWriter _console = Console.Out;
        private GameHost _host;
        /// <summary>
        /// Not readonly because Restart replaces it, so after a restart only the new session's
        /// output is searched. The purchase test relies on this when it expects no AdMob lines.
        /// </summary>
        protected StringWriter Output = new StringWriter();
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "jester-" + Guid.NewGuid().ToString("N"));

        protected HostTest()
        {
            // The variable must be set before StartGame so the host saves into this test's folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
            Console.SetOut(Output);
            // Quitting first clears any scene left over from an earlier test in the same process.
            Engine.Quit();
            StartGame();
        }

        protected GameManager Game
        {
            // Looked up on every use, because Restart builds a new scene with a new GameManager.
            get { return GameObject.Find("GameManager").GetComponent<GameManager>(); }
        }

        protected void StartGame()
        {
            _host = new GameHost();
            _host.Start();
        }

        protected void Restart()
        {
            // Quits the running host, then swaps in a new writer before starting another host.
            // Saved data in DataPath carries over; captured output does not.
            Do("quit");
            Output = new StringWriter();
            Console.SetOut(Output);
            StartGame();
        }

        protected string Do(params string[] commands)
        {
            // Returns the screen of the last command, or an empty string when no command is given.
            var screen = string.Empty;
            foreach (var command in commands)
            {
                screen = _host.Command(command);
            }
            return screen;
        }

        protected string Prompt()
        {
            // Returns the first name, in dictionary order, whose object exists in the scene, or
            // null when no prompt is showing.
            return Answers.Keys.FirstOrDefault(name => GameObject.Find(name) != null);
        }

        /// <summary>Runs frames until the condition holds, for ten seconds at most.</summary>
        protected string WaitFor(Func<bool> condition)
        {
            // At least one 0.02 s frame always runs. When the ten-second deadline passes, the last
            // screen is returned even if the condition never held, and the caller's asserts
            // decide.
            var until = DateTime.UtcNow.AddSeconds(10);
            var screen = Do("wait 0.02");
            while (!condition() && DateTime.UtcNow < until)
            {
                screen = Do("wait 0.02");
            }
            return screen;
        }

        /// <summary>Answers the prompt on screen with its gesture.</summary>
        protected string Answer()
        {
            // With no prompt on screen, Prompt returns null and indexing Answers throws. The
            // half-second wait runs after each answer, before the screen is read.
            return Do(Answers[Prompt()], "wait 0.5");
        }

        /// <summary>Plays a run from the Play button to game over, scoring the given number of points.</summary>
        protected string PlayRun(int points)
        {
            Do("press Play");
            WaitFor(() => Prompt() != null);
            for (var i = 0; i < points; i++)
            {
                Answer();
            }
            // Sends a gesture that cannot match the prompt, to end the run on purpose.
            Do(Prompt() == "Tap" ? "swipe left" : "tap");
            return WaitFor(() => GameObject.Find("GameOverScreen") != null);
        }

        public void Dispose()
        {
            // The engine is quit again so the next test's scene starts empty.
            Engine.Quit();
            Console.SetOut(_console);
            foreach (var variable in Variables)
            {
                Environment.SetEnvironmentVariable(variable, null);
            }
        }
    }

    public class GameTests : HostTest
    {
        [Fact]
        public void LaunchShowsTheMainScreenWithMusicAndABanner()
        {
            // A 0.1 s wait runs the first frames before the screen is read.
            var screen = Do("wait 0.1");
            Assert.StartsWith("== MainScreen" + Environment.NewLine, screen);
            Assert.Contains("sprites: ButtonIconSoundOn", screen);
            var output = Output.ToString();
            Assert.Contains("Audio: play menuMusic (loop)", output);
            // The banner must be created, then loaded, then shown, in that order in the log.
            Assert.True(output.IndexOf("AdMob: banner created") < output.IndexOf("AdMob: banner ad loaded"));
            Assert.True(output.IndexOf("AdMob: banner ad loaded") < output.IndexOf("AdMob: banner shown"));
        }

        [Fact]
        public void SoundChoiceFlipsTheIconStopsTheMusicAndIsKept()
        {
            Assert.Contains("ButtonIconSoundOff", Do("press Sound"));
            Assert.Contains("Audio: stop menuMusic", Output.ToString());
            // Remembers how much output came before, so the next check only looks at what follows.
            var heard = Output.ToString().Length;
            // The second press turns sound back on. Going to Info and back Home must start the
            // menu music again.
            Do("press Sound", "press Info", "press Home");
            Assert.Contains("Audio: play menuMusic", Output.ToString().Substring(heard));
            // Sound is turned off again just before the restart, so the restart shows whether that
            // choice was saved.
            Do("press Sound");

            Restart();
            Assert.Contains("ButtonIconSoundOff", Do("wait 0.1"));
            // With sound off, neither the tutorial nor a gesture may write any Audio line, checked
            // in both the screen and the captured output.
            Assert.DoesNotContain("Audio:", Do("press Tutorial", "key LeftArrow") + Output);

            Assert.Contains("ButtonIconSoundOn", Do("press Home", "press Sound"));
            Assert.Contains("Audio: one shot buttonPress", Output.ToString());
        }

        [Fact]
        public void ARunPromptsScoresAndLevelsUp()
        {
            var screen = Do("press Play");
            Assert.Contains("GET READY", screen);
            Assert.Contains("| 3 |", Do("wait 1"));
            Assert.Contains("SCORE: 0 | LEVEL: 1 | BEST: 0", WaitFor(() => Prompt() != null));
            // The last space-separated token of the screen is the timer fill, parsed with the
            // invariant culture. One second into the prompt it must be strictly between empty and
            // full.
            var fill = float.Parse(Do("wait 1").Split(' ').Last(), System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(fill > 0f && fill < 1f, "timer fill " + fill);

            var prompts = new List<string>();
            // Each right answer adds one point. After the fifth, level 2 is shown, matching a
            // level every five points.
            for (var i = 1; i <= 5; i++)
            {
                prompts.Add(Prompt());
                screen = Answer();
                Assert.Contains(string.Format("SCORE: {0}", i), screen);
            }
            Assert.Contains("LEVEL: 2", screen);
            Assert.Contains(Prompt(), screen);
            for (var i = 1; i < prompts.Count; i++)
            {
                Assert.NotEqual(prompts[i - 1], prompts[i]);
            }
            var output = Output.ToString();
            Assert.Contains("Audio: play gameMusic", output);
            Assert.Contains("Animator Jester:", output);
            // Shake has no entry, so the test expects none of the first five prompts to be Shake.
            var sounds = new Dictionary<string, string> { { "Tap", "tap" }, { "Left", "swipeLeft" }, { "Right", "swipeRight" }, { "Up", "swipeUp" }, { "Down", "swipeDown" } };
            Assert.All(prompts, prompt => Assert.Contains("Audio: one shot " + sounds[prompt], output));
        }

        [Fact]
        public void GameOverShowsTheScoreTheOldBestAndAStarForANewBest()
        {
            var screen = PlayRun(2);
            Assert.StartsWith("== GameOverScreen", screen);
            // The game-over labels read the run's score and the best from before the run: 2 | 0.
            Assert.Contains("labels: 2 | 0", screen);
            Assert.Contains("Analytics: GameOver Score=2, HighScore=2, Level=1, TotalGameOvers=1", Output.ToString());
            Assert.Equal(2, Game.HighScore);
            // Gold adds up each run's points, so 2 now and 2 + 1 = 3 after the next run.
            Assert.Equal(2, Game.TotalGold);

            // After 1.8 s the best label catches up to 2, a star appears, and the high-score sound
            // and Grow trigger are logged.
            screen = Do("wait 1.8");
            Assert.Contains("labels: 2 | 2", screen);
            Assert.Contains("sprites: Star", screen);
            Assert.Contains("Audio: one shot highScore", Output.ToString());
            Assert.Contains("Animator Star: trigger Grow", Output.ToString());

            PlayRun(1);
            // One point does not beat the best of 2, so the labels read 1 | 2.
            Assert.Contains("labels: 1 | 2", Do("wait 1.8"));
            Assert.Equal(3, Game.TotalGold);
        }

        [Fact]
        public void RunningOutOfTimeEndsTheRun()
        {
            Do("press Play");
            WaitFor(() => Prompt() != null);
            // Still on the game screen 2.4 s after the first prompt, and on game over by 3.2 s.
            // The first prompt's time limit lies between the two.
            Assert.StartsWith("== GameScreen", Do("wait 2.4"));
            Assert.StartsWith("== GameOverScreen", Do("wait 0.8"));
        }

        [Fact]
        public void AwardsAreWonReachTheLeaderboardAndSurviveARestart()
        {
            Do("press Play");
            WaitFor(() => Prompt() != null);
            // Calls GameManager's gesture methods directly, without host commands or waits between
            // them, so 250 points come quickly.
            var gestures = new Dictionary<string, Action>
            {
                { "Tap", Game.Tap }, { "Left", Game.SwipeLeft }, { "Right", Game.SwipeRight }, { "Up", Game.SwipeUp }, { "Down", Game.SwipeDown }, { "Shake", Game.Shake }
            };
            // The loop stops at 250 points. The four awards checked below are expected complete by
            // then.
            while (Game.Game.Score < 250)
            {
                gestures[Prompt()]();
            }
            Do(Prompt() == "Tap" ? "swipe left" : "tap", "wait 0.1");
            // The game tries to report progress to the leaderboard, which is skipped off an
            // iPhone.
            Assert.Contains("Called ReportProgress but not running because not an iPhone", Output.ToString());
            // Restarting and quitting ends the session, so the awards are read back from the data
            // folder rather than from the running game.
            Restart();
            Do("quit");

            // Opens the same folder with GameManager's key and AES256 to read the saved awards.
            var awards = new AwardService(DataPath, GameManager.EncryptionKey, EncryptionType.AES256);
            foreach (var name in new[] { "Century", "GoldenCup", "UnluckyForSome", "ShakeIt" })
            {
                Assert.Equal(100, awards.GetAward(name).Progress);
            }
        }

        [Fact]
        public void FromGameOverPlayStartsARunAfterAVideoAdOnTheThirdAndHomeGoesToTheMainScreen()
        {
            PlayRun(0);
            PlayRun(0);
            PlayRun(0);
            // Starting three runs shows no video ad.
            Assert.DoesNotContain("Unity Ads", Output.ToString());
            // The third press of Play on a game-over screen shows a video before GET READY.
            Assert.Contains("GET READY", Do("press Play", "wait 0.1"));
            Assert.Contains("Unity Ads: video shown (video)", Output.ToString());

            WaitFor(() => Prompt() != null);
            Do(Prompt() == "Tap" ? "swipe left" : "tap");
            WaitFor(() => GameObject.Find("GameOverScreen") != null);
            Assert.StartsWith("== MainScreen", Do("press Home"));
            PlayRun(0);
            // The rewarded ad is started directly. After it the game goes straight into a run.
            GameObject.Find("GameOverScreen").GetComponent<GameOverScreen>().ShowRewardedAd();
            Assert.Contains("Unity Ads: video shown (rewardedVideo)", Output.ToString());
            Assert.StartsWith("== GameScreen", Do("wait 0.1"));
        }

        [Fact]
        public void BackgroundPausesAndSavesAndResumeCountsDownToAFreshTimer()
        {
            Do("press Play");
            WaitFor(() => Prompt() != null);
            Answer();
            // Going to the background mid-run pauses the game and writes PlayerPrefs.txt to the
            // data folder.
            Do("background");
            Assert.Equal(GameState.Paused, Game.Game.GameState);
            Assert.True(File.Exists(Path.Combine(DataPath, "PlayerPrefs.txt")));
            Assert.StartsWith("== PausedScreen", Do("wait 3.5", "foreground"));

            // Resuming shows WELCOME BACK and a fresh countdown. Once the run is back in progress,
            // the timer reads 80–100 %, so the time spent away is not charged.
            Assert.Contains("WELCOME BACK", Do("press Resume"));
            Assert.Contains("| 3 |", Do("wait 1"));
            WaitFor(() => Game.Game.GameState == GameState.InProgress);
            Assert.InRange(Game.Game.GetPercentageTimeRemaining(), 80, 100);
            // The answer before the pause scored 1, so this one makes 2.
            Assert.Contains("SCORE: 2", Answer());

            // The Pause button leads to the same paused screen and resume path as going to the
            // background.
            Assert.StartsWith("== PausedScreen", Do("press Pause"));
            Assert.Contains("WELCOME BACK", Do("press Resume"));
            WaitFor(() => Game.Game.GameState == GameState.InProgress);
            // After a background and foreground in mid-run, Home must return to the main screen.
            Do("background", "foreground");
            Assert.StartsWith("== MainScreen", Do("press Home"));
        }

        [Fact]
        public void TheTutorialsJesterActsOutGesturesAndKeys()
        {
            Do("press Tutorial");
            // Keys and host gestures both drive the tutorial's jester, spaced 0.6 s apart.
            Do("key LeftArrow", "wait 0.6", "swipe up", "wait 0.6", "tap", "wait 0.6", "shake");
            var output = Output.ToString();
            foreach (var gesture in new[] { "SwipeLeft", "SwipeUp", "Tap", "Shake" })
            {
                Assert.Matches("Animator Jester: (trigger|crossfade to) " + gesture + "\\b", output);
                // The sound name is the gesture name with its first letter lower-cased, for
                // example SwipeLeft gives swipeLeft.
                Assert.Contains("Audio: one shot " + char.ToLower(gesture[0]) + gesture.Substring(1), output);
            }
            Assert.StartsWith("== MainScreen", Do("press Home"));
        }

        [Fact]
        public void ASwipeWhoseTouchIsCanceledIsDroppedAndTheNextTouchIsATap()
        {
            Do("press Tutorial");
            // Feeds raw touches frame by frame: one begins at x 320, moves 100 px right to 420,
            // then is canceled.
            foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Canceled })
            {
                Input.touches = new[] { new Touch { phase = phase, position = new Vector2(phase == TouchPhase.Began ? 320 : 420, 480) } };
                Engine.Frame();
            }
            // Touches are cleared before the host's tap so the canceled touch cannot mix with it.
            Input.touches = new Touch[0];
            Do("tap");
            Assert.DoesNotContain("one shot swipeRight", Output.ToString());
            Assert.Contains("Audio: one shot tap", Output.ToString());
        }

        [Fact]
        public void AGestureFromIdleFiresTheTriggerAndOneDuringAGestureAnimationCrossfades()
        {
            // LeftArrow fires from idle and UpArrow follows at once, while the SwipeLeft animation
            // still plays.
            Do("press Tutorial", "key LeftArrow", "key UpArrow");
            var output = Output.ToString();
            Assert.Contains("Animator Jester: trigger SwipeLeft", output);
            Assert.Contains("Animator Jester: crossfade to SwipeUp", output);
        }

        [Fact]
        public void InfoShowsTheCreditsVersionAndYearAndScrollsAndStartsOver()
        {
            var screen = Do("press Info");
            Assert.Contains("VERSION 1.0.0", screen);
            // The year is read from the local clock at test time.
            Assert.Contains("COPYRIGHT " + DateTime.Now.Year, screen);
            Assert.Contains("GAME DESIGN | THE JESTER TEAM | PROGRAMMING", screen);
            Assert.DoesNotContain("#", screen);

            var credits = GameObject.Find("Credits").GetComponent<UIScrollView>();
            // The credits are expected to scroll upward by themselves.
            var start = credits.transform.localPosition.y;
            Do("wait 0.5");
            Assert.True(credits.transform.localPosition.y > start);
            // Pushing the credits 2000 units up, past their end, must put them back near their
            // start after one frame.
            credits.MoveRelative(Vector3.up * 2000);
            Do("wait 0.02");
            Assert.InRange(credits.transform.localPosition.y, 0f, start + 10);
            Assert.StartsWith("== MainScreen", Do("press Home"));
        }

        [Fact]
        public void SavedProgressSurvivesARestartEncrypted()
        {
            PlayRun(3);
            Restart();
            Assert.Equal(3, Game.HighScore);
            Assert.Equal(3, Game.TotalGold);

            // Neither key name appears in clear text in the saved prefs file.
            var prefs = File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.txt"));
            Assert.DoesNotContain("HighScore", prefs);
            Assert.DoesNotContain("TotalGold", prefs);
        }

        [Fact]
        public void BannerEventsReachTheScreenManagerAndAPurchaseRemovesTheBanner()
        {
            // A banner event published on the aggregator reaches ScreenManager, which logs the
            // screen shown at the time: MainScreen, then InfoScreen after Info is pressed.
            EventAggregator.Publish(AdMobEvent.Opened());
            Do("press Info");
            EventAggregator.Publish(AdMobEvent.Closed());
            Assert.Contains("|ScreenManager|AdOpened: S:MainScreen", Output.ToString());
            Assert.Contains("|ScreenManager|AdClosed: S:InfoScreen", Output.ToString());

            // The purchase destroys the banner at once and is saved. After a restart no AdMob line
            // is written at all.
            Game.Purchased();
            Assert.Contains("AdMob: banner destroyed", Output.ToString());
            Restart();
            Assert.True(Game.IsPurchased);
            Assert.DoesNotContain("AdMob:", Output.ToString());
        }

        [Fact]
        public void DeviceSettingsChooseQualityAtlasBackgroundAndButtons()
        {
            // An older iPhone reported on WindowsPlayer at 320×480 must get Fast quality, the 1x
            // atlas, the 640×960 background and no Leaderboard button.
            Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", "iPhone3,1");
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WindowsPlayer");
            Environment.SetEnvironmentVariable("UNITY_SCREEN_WIDTH", "320");
            Environment.SetEnvironmentVariable("UNITY_SCREEN_HEIGHT", "480");
            Restart();
            Assert.Equal("Fast", QualitySettings.names[QualitySettings.GetQualityLevel()]);
            Assert.Equal("GameAtlas@1x", GameObject.Find("AtlasManager").GetComponent<AtlasManager>().atlasReferences[0].replacement.name);
            Assert.Equal("UIBackground640x960", GameObject.Find("UI Root").GetComponent<UITexture>().mainTexture.name);
            Assert.Null(GameObject.Find("Leaderboard"));

            // Clearing the platform and raising the height to 960 must give the 2x atlas, a logged
            // minimum swipe distance of 15 and the Leaderboard button. The width stays at 320 from
            // before.
            Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", "iPhone2,1");
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
            Environment.SetEnvironmentVariable("UNITY_SCREEN_HEIGHT", "960");
            Restart();
            Assert.Equal("GameAtlas@2x", GameObject.Find("AtlasManager").GetComponent<AtlasManager>().atlasReferences[0].replacement.name);
            Assert.Contains("Minimum Swipe Distance 15", Output.ToString());
            Assert.NotNull(GameObject.Find("Leaderboard"));
        }

        [Fact]
        public void LeaderboardAndAchievementButtonsPlayTheSoundAndCallTheLeaderboard()
        {
            Do("press Leaderboard", "press Achievements");
            var output = Output.ToString();
            Assert.Contains("Called ShowLeaderboard but not running because not an iPhone", output);
            Assert.Contains("Called ShowAchievements but not running because not an iPhone", output);
            // The button sound must be logged before the leaderboard call.
            Assert.True(output.IndexOf("Audio: one shot buttonPress") < output.IndexOf("Called ShowLeaderboard"));
        }

        [Fact]
        public void ADragOffAButtonDoesNothing()
        {
            // A drag that starts on Play does not press it: the screen stays put and no button
            // sound is played.
            Assert.StartsWith("== MainScreen", Do("drag Play"));
            Assert.DoesNotContain("buttonPress", Output.ToString());
        }
    }

    public class LanguageSelectionTests
    {
        [Fact]
        public void ThePopupListsTheLanguagesAndAChangeSetsTheCurrentOne()
        {
            // Builds the scene by hand with no host, so the engine is quit first to start from an
            // empty scene.
            Engine.Quit();
            var localization = new GameObject("Localization").AddComponent<Localization>();
            // The null entry must be skipped, leaving only the two named languages.
            localization.languages = new[] { new TextAsset("") { name = "English" }, null, new TextAsset("") { name = "Deutsch" } };
            localization.currentLanguage = "English";
            var popup = new GameObject("Languages").AddComponent<UIPopupList>();
            // The placeholder must be replaced, since the popup ends up listing exactly the two
            // languages.
            popup.items.Add("placeholder");
            popup.gameObject.AddComponent<LanguageSelection>();
            // One frame lets LanguageSelection fill the popup and select the current language.
            Engine.Frame();

            Assert.Equal(new[] { "English", "Deutsch" }, popup.items.ToArray());
            Assert.Equal("English", popup.value);
            // Changing the popup's value switches Localization's current language.
            popup.value = "Deutsch";
            Assert.Equal("Deutsch", Localization.instance.currentLanguage);
            // Quits again so these hand-built objects do not reach the next test.
            Engine.Quit();
        }
    }
}
