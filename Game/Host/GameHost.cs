/*
 * Runs the game without Unity: the constructor points the framework's loggers and every scene load
 * at this host, Start creates the Launcher and runs frames until the Level exists, and then
 * Command turns each text command into engine input for one or more frames and reports the screen.
 * Input goes through static state (Input.keysUp, Input.touches, Input.acceleration,
 * UICamera.lastHit), which each command sets, runs frames over, and then clears. Every frame is
 * Engine.Frame followed by a fixed sleep, so game time follows the wall clock.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using JalvoTra.Framework;
using JalvoTra.Framework.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Plays Unity's part for the game: starts the Launcher, builds the Level when it is asked for, runs the
    /// frames at a real pace and turns each command into the player's input.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Screen() lists, in this order, those of these names whose object GameObject.Find
        /// returns.
        /// </summary>
        private static readonly string[] Screens = { "MainScreen", "GameScreen", "PausedScreen", "GameOverScreen", "TutorialScreen", "InfoScreen" };
        /// <summary>
        /// Sleep after each frame. It caps the pace at about 62 frames a second (1 / 0.016 = 62.5),
        /// and the frame's own work slows it further.
        /// </summary>
        private const float FrameSeconds = 0.016f;

        public GameHost()
        {
            // Set before Start creates the Launcher, so every logger the framework asks for from
            // then on is a UnityLogger at Debug level.
            LogManager.GetLogger = type => new UnityLogger(type, LogLevel.Debug);
            // The requested scene name is ignored: any load builds the Level.
            SceneManager.sceneBuilder = scene => LevelScene.Build();
        }

        /// <summary>Starts the Launcher and runs frames until the Level is up.</summary>
        public void Start()
        {
            new GameObject("Launcher").AddComponent<Launcher>();
            // The Level is built at the end of the frame that asked for it, and its GameManager
            // object is what this loop waits for.
            while (GameObject.Find("GameManager") == null)
            {
                Frame();
            }
            // One more frame, so the behaviours built with the Level get their Start.
            Frame();
        }

        /// <summary>Carries out one command and returns what the screen shows in the frame after it.</summary>
        public string Command(string line)
        {
            // Splits the line into the command word and the rest, e.g. "press Play Button" gives
            // "press" and "Play Button". A blank line gives no words and falls to the help text.
            var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var argument = words.Length > 1 ? words[1] : string.Empty;
            switch (words.Length > 0 ? words[0] : string.Empty)
            {
                case "wait":
                    // Invariant culture, so "0.5" parses in any locale. Text that is not a number
                    // throws FormatException out of Command.
                    Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "key":
                    // Case is ignored and a number such as "32" also parses. An unknown name
                    // throws ArgumentException. The key counts as released for this one frame
                    // only.
                    Input.keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                    Frame();
                    Input.keysUp.Clear();
                    break;
                case "press":
                case "drag":
                    var button = GameObject.Find(argument);
                    if (button == null)
                    {
                        return string.Format("No visible button named {0}", argument);
                    }
                    // NGUI's camera notifies only the objects that listen for presses.
                    if (button.GetComponent<UIEventListener>() != null)
                    {
                        // The release counts as over the button only while lastHit holds the
                        // button's own collider, which is what the Pause handler in LevelScene
                        // checks.
                        UICamera.lastHit = new RaycastHit { collider = button.GetComponent<Collider>() };
                        button.SendMessage("OnPress", true);
                        if (words[0] == "drag")
                        {
                            // Clearing the hit makes the release land off the button, so
                            // release-over-button handlers do nothing.
                            UICamera.lastHit = new RaycastHit();
                        }
                        button.SendMessage("OnPress", false);
                    }
                    break;
                case "swipe":
                    // An unknown direction gives -1, and the array lookups below then throw
                    // IndexOutOfRangeException.
                    var direction = new[] { "left", "right", "up", "down" }.ToList().IndexOf(argument);
                    // Start is (320, 480) and each move is 100 pixels: "up" (index 2) ends at
                    // (320, 580), "left" at (220, 480).
                    var end = new Vector2(320 + new[] { -100, 100, 0, 0 }[direction], 480 + new[] { 0, 0, 100, -100 }[direction]);
                    // Each phase lasts one frame, so a swipe takes three frames before the closing
                    // frame.
                    Touch(TouchPhase.Began, new Vector2(320, 480), 1);
                    Touch(TouchPhase.Moved, end, 1);
                    Touch(TouchPhase.Ended, end, 1);
                    break;
                case "tap":
                    Touch(TouchPhase.Began, new Vector2(320, 480), 1);
                    // The finger rests for four frames, so a tap spans 1 + 4 + 1 = 6 frames.
                    Touch(TouchPhase.Stationary, new Vector2(320, 480), 4);
                    Touch(TouchPhase.Ended, new Vector2(320, 480), 1);
                    break;
                case "shake":
                    // A jolt of 3 along z for exactly one frame, then no acceleration at all.
                    Input.acceleration = new Vector3(0, 0, 3);
                    Frame();
                    Input.acceleration = new Vector3();
                    break;
                case "background":
                    Engine.Pause(true);
                    break;
                case "foreground":
                    Engine.Pause(false);
                    break;
                case "quit":
                    // Returns without the closing frame or Screen, because Quit unloads every
                    // object.
                    Engine.Quit();
                    return "Quit";
                default:
                    // Any other word, or none, gets this help text and runs no frame.
                    return "Commands: wait SECONDS, key KEYCODE, press BUTTON, drag BUTTON, swipe left|right|up|down, tap, shake, background, foreground, quit";
            }
            // The screen shows what the frame after the input drew.
            Frame();
            return Screen();
        }

        /// <summary>The screen that is active, the visible labels' text, the visible sprites and the timer's fill.</summary>
        public string Screen()
        {
            // One line for each of the active screens, the label texts and the sprites. Empty or
            // null label texts are dropped, and a sprite with no spriteName is shown by its
            // object's name.
            var lines = new[]
            {
                "== " + string.Join(", ", Screens.Where(screen => GameObject.Find(screen) != null)),
                "labels: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<UILabel>().Select(label => label.text).Where(text => !string.IsNullOrEmpty(text))),
                "sprites: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<UISprite>().Select(sprite => sprite.spriteName ?? sprite.name)),
            };
            var timer = GameObject.Find("Timer");
            // The timer line appears only while a Timer object is found, with its fill at two
            // decimals, e.g. 0.5 prints "timer: 0.50".
            return string.Join(Environment.NewLine, lines) + (timer == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0}timer: {1:0.00}", Environment.NewLine, timer.GetComponent<UISprite>().fillAmount));
        }

        /// <summary>
        /// Runs frames until the wall clock passes the deadline, so the frame count depends on the
        /// pace. A zero or negative wait runs none.
        /// </summary>
        private static void Wait(float seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            Engine.Frame();
            Thread.Sleep(TimeSpan.FromSeconds(FrameSeconds));
        }

        /// <summary>
        /// The touch holds for the given number of frames. Afterwards there are no touches at all,
        /// not an Ended one.
        /// </summary>
        private static void Touch(TouchPhase phase, Vector2 position, int frames)
        {
            Input.touches = new[] { new Touch { phase = phase, position = position } };
            for (var i = 0; i < frames; i++)
            {
                Frame();
            }
            Input.touches = new Touch[0];
        }
    }
}
