/*
 * Creates the Level in code. Each top-level object is made inactive and recorded in TopLevel,
 * child objects hang beneath them, and the screens' public fields, the ScreenManager and the
 * detectors are wired to those objects. Only at the end are the recorded objects activated, in the
 * order they were created, and the list is then emptied. The object names are what other scripts
 * and GameHost look up with GameObject.Find, and a Button is just a named child with a Collider
 * and an Animator.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using JalvoTra.AdMob;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds in code, with no scene file, the objects that the Level scene holds: every object the scripts
    /// find by name and every public field they use. Objects are built inactive, wired, then activated in
    /// the order the Awakes need.
    /// </summary>
    public static class LevelScene
    {
        /// <summary>
        /// Holds the objects made by Add(name), in creation order, from their creation until the
        /// end of Build. Children made by Add&lt;T&gt; are never recorded here.
        /// </summary>
        private static readonly List<GameObject> TopLevel = new List<GameObject>();

        public static void Build()
        {
            // Created first, so it is also the first to be activated.
            var soundManager = Add("SoundManager").AddComponent<SoundManager>();
            // Each public AudioClip field gets a blank clip named after the field, so a field
            // called X holds a clip named X.
            foreach (var clip in typeof(SoundManager).GetFields().Where(field => field.FieldType == typeof(AudioClip)))
            {
                clip.SetValue(soundManager, new AudioClip { name = clip.Name });
            }
            var screenManager = Add("ScreenManager").AddComponent<ScreenManager>();
            // AdMobService and GameManager share one object named GameManager, with AdMobService
            // added first. GameHost.Start waits for this name.
            var gameManager = Add("GameManager").AddComponent<AdMobService>().gameObject.AddComponent<GameManager>();
            gameManager.GetComponent<AdMobService>().adPosition = AdPosition.Bottom;
            gameManager.jester = Add("Jester").AddComponent<Animator>().gameObject.AddComponent<Jester>();

            // NGUI's root scales pixels so that the screen spans -1 to 1 in height.
            var root = Add("UI Root");
            // Scales pixels so the height spans 2 units: a 960-pixel screen gives 2 / 960, so 480
            // pixels equal one unit.
            var scale = 2f / Screen.height;
            root.transform.localScale = new Vector3(scale, scale, scale);
            root.AddComponent<UITexture>();
            root.AddComponent<BackgroundSwitcher>();

            // The screens are children of UI Root and activate with it. Their names match
            // GameHost's screen list.
            var main = Add<MainScreen>("MainScreen", root);
            // Button names repeat across screens (Home, Play, Sound and others), so finding one by
            // name alone can return another screen's button.
            main.tutorialButton = Button("Tutorial", main);
            main.playButton = Button("Play", main);
            main.infoButton = Button("Info", main);
            main.soundButton = Button("Sound", main);
            main.leaderboardButton = Button("Leaderboard", main);
            main.achievementButton = Button("Achievements", main);
            // The sound icon is a child of the sound button, not of the screen.
            main.soundToggle = Add<UISprite>("SoundIcon", main.soundButton);

            var game = Add<GameScreen>("GameScreen", root);
            game.score = Add<UILabel>("Score", game.gameObject);
            game.gesture = Add<UILabel>("Gesture", game.gameObject);
            game.level = Add<UILabel>("LevelLabel", game.gameObject);
            game.hiscore = Add<UILabel>("Best", game.gameObject);
            game.timer = Add<UISprite>("Timer", game.gameObject);
            // The game screen and the GameManager share one Jester object.
            game.jester = gameManager.jester.gameObject;
            game.pauseButton = Button("Pause", game);
            // The scene wires the Pause button; it acts on release over the button, as the other buttons do.
            UIEventListener.Get(game.pauseButton).onPress += (go, isDown) =>
            {
                // GameHost's press sets lastHit to the button's collider, which makes this fire. A
                // drag clears lastHit before the release, so nothing happens.
                if (!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
                {
                    gameManager.Pause();
                }
            };
            // Each prompt is a bare sprite found by its name, with nothing else wired.
            foreach (var prompt in new[] { "Tap", "Up", "Down", "Left", "Right", "Shake", "Shake2" })
            {
                Add<UISprite>(prompt, game.gameObject);
            }

            var paused = Add<PausedScreen>("PausedScreen", root);
            paused.homeButton = Button("Home", paused);
            paused.resumeButton = Button("Resume", paused);
            paused.soundButton = Button("Sound", paused);
            paused.soundToggle = Add<UISprite>("SoundIcon", paused.soundButton);

            var gameOver = Add<GameOverScreen>("GameOverScreen", root);
            gameOver.scoreLabel = Add<UILabel>("Score", gameOver.gameObject);
            gameOver.highscoreLabel = Add<UILabel>("Best", gameOver.gameObject);
            gameOver.leaderboardButton = Button("Leaderboard", gameOver);
            gameOver.achievementButton = Button("Achievements", gameOver);
            gameOver.homeButton = Button("Home", gameOver);
            gameOver.playButton = Button("Play", gameOver);
            // Stores the star's GameObject, not the sprite, and gives it an Animator.
            gameOver.star = Add<UISprite>("Star", gameOver.gameObject).gameObject;
            gameOver.star.AddComponent<Animator>();

            var tutorial = Add<TutorialScreen>("TutorialScreen", root);
            // The tutorial gets the same Jester component as the GameManager.
            tutorial.jester = gameManager.jester;
            tutorial.homeButton = Button("Home", tutorial);

            var info = Add<InfoScreen>("InfoScreen", root);
            info.homeButton = Button("Home", info);
            info.version = Add<UILabel>("Version", info.gameObject);
            info.scrollView = Add<UIScrollView>("Credits", info.gameObject);
            info.creditContainer = Add<UIWidget>("CreditList", info.scrollView.gameObject);
            info.creditContainer.transform.localPosition = new Vector3(0, 480);
            info.copyright = Add<UILabel>("Copyright", info.scrollView.gameObject);
            info.copyright.text = "COPYRIGHT [YEAR]";
            info.copyright.transform.localPosition = new Vector3(0, -400);
            // Both fonts are blank objects that carry only a name.
            info.creditHeading = new Font { name = "Heading" };
            info.credit = new Font { name = "Credit" };
            info.scrollSpeed = 40f;

            // Set after every screen exists, so each field points at a fully wired screen.
            screenManager.mainScreen = main;
            screenManager.gameScreen = game;
            screenManager.pausedScreen = paused;
            screenManager.gameOverScreen = gameOver;
            screenManager.tutorialScreen = tutorial;
            screenManager.infoScreen = info;

            // Both detectors share this one array, so gestures and shakes go to the game and
            // tutorial screens alike.
            var receivers = new MonoBehaviour[] { game, tutorial };
            Add("GestureDetector").AddComponent<GestureDetector>().Receivers = receivers;
            Add("ShakeDetector").AddComponent<ShakeDetector>().Receivers = receivers;
            Add("QualityManager").AddComponent<QualityManager>();
            // Kept inactive and never recorded in TopLevel, so Build never activates it. Only its
            // UIAtlas component is referenced.
            var atlas = new GameObject("GameAtlas");
            atlas.SetActive(false);
            Add("AtlasManager").AddComponent<AtlasManager>().atlasReferences = new[] { atlas.AddComponent<UIAtlas>() };

            // Activation order is SoundManager, ScreenManager, GameManager, Jester, UI Root,
            // GestureDetector, ShakeDetector, QualityManager, then AtlasManager.
            foreach (var go in TopLevel)
            {
                go.SetActive(true);
            }
            // Emptied so a later Build, after a quit, starts with no leftover objects.
            TopLevel.Clear();
        }

        /// <summary>A top-level object, inactive until the scene is wired, then activated in the order of creation.</summary>
        private static GameObject Add(string name)
        {
            var go = new GameObject(name);
            // Deactivated before any component is added, so no Awake runs while the fields are
            // still unset.
            go.SetActive(false);
            TopLevel.Add(go);
            return go;
        }

        /// <summary>
        /// The child itself is active, but stays dormant while its top-level parent is inactive.
        /// </summary>
        private static T Add<T>(string name, GameObject parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }

        private static GameObject Button(string name, Component screen)
        {
            // The Collider is what GameHost's press puts into UICamera.lastHit.
            var button = Add<Collider>(name, screen.gameObject).gameObject;
            button.AddComponent<Animator>();
            return button;
        }
    }
}
