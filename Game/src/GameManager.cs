/*
 * Unity entry point that wires the game together. Awake sets the SecurePlayerPrefs password,
 * registers four awards, builds GameLogic around the award service, loads the saved score, gold
 * and purchase state, and starts ads unless purchased. Each frame it ticks the game and handles a
 * finished round once. Public methods are called by the UI and input code; each gesture goes to
 * the game logic first and then to the jester animation. Saving happens on pause, quit, purchase
 * or an explicit Save.
 */
using UnityEngine;
using JalvoTra.Framework.Awards;
using JalvoTra.Framework;
using JalvoTra.AdMob;

public class GameManager : MonoBehaviour
{
	public const string EncryptionKey = "YOUR_ENCRYPTION_KEY";

	private static ILog _logger;
	private IAwardService _awardService;
	private ScreenManager _screenManager;
	private SoundManager _soundManager;
	private AdMobService _adMobService;

	public Jester jester;

	public string GameVersion { get; private set; }
	public int HighScore { get; private set; }
	public int LastHighScore { get; private set; }
	public bool IsPurchased { get; private set; }
	public int TotalGold { get; private set; }
	public GameLogic Game { get; private set; }

	private void Awake()
	{
		_logger = LogManager.GetLogger( typeof( GameManager ) );
		_logger.Info( "Started" );

		// Must run before any SecurePlayerPrefs read below, and the same key is given to the award
		// service.
		SecurePlayerPrefs.SetPassword( EncryptionKey );

		var versionText = Resources.Load( "VERSION" ) as TextAsset;
		if ( versionText != null )
		{
			GameVersion = versionText.text;
		}

		_screenManager = GameObject.Find( "ScreenManager" ).GetComponent<ScreenManager>();
		_soundManager = GameObject.Find( "SoundManager" ).GetComponent<SoundManager>();

		_adMobService = GetComponent< AdMobService >();

		_awardService = new AwardService( Application.persistentDataPath, EncryptionKey, JalvoTra.Framework.Security.EncryptionType.AES256 );
        _awardService.Add(Award.NewAward("ShakeIt", string.Empty));
        _awardService.Add(Award.NewAward("Century", string.Empty));
        _awardService.Add(Award.NewAward("UnluckyForSome", string.Empty));
        _awardService.Add(Award.NewAward("GoldenCup", string.Empty));
        // Every award progress update, including those raised inside GameLogic, is forwarded to
        // the leaderboard.
        _awardService.ProgressUpdated += (award) => Leaderboard.ReportProgress( award );

		Game = new GameLogic( _awardService );
		Game.LevelUp += ( level ) => { };

		HighScore = SecurePlayerPrefs.GetInt("HighScore");
		TotalGold = SecurePlayerPrefs.GetInt("TotalGold");
		IsPurchased = SecurePlayerPrefs.GetBoolean("IsPurchased");

		// Ads are set up only when not purchased; Purchased later removes the banner.
		if ( !IsPurchased)
		{
			_adMobService.CreateBanner();
			_adMobService.ShowBanner();
			_adMobService.RequestAd();
		}

		Leaderboard.Authenticate();
	}

	private void SaveGame()
	{
		SecurePlayerPrefs.SetInt( "HighScore", HighScore );
		SecurePlayerPrefs.SetInt( "TotalGold", TotalGold );
		SecurePlayerPrefs.SetBoolean( "IsPurchased", IsPurchased );
		SecurePlayerPrefs.Save();
        _awardService.Save();
	}

	private void Update()
	{
		Game.Update();

		if ( Game.GameState == GameState.GameOver )
		{
			HandleGameOver();
		}
	}

	private void OnApplicationPause( bool pauseStatus )
	{
		if ( pauseStatus )
		{
			// Only a round in progress is paused here; saving happens whatever the state.
			if ( Game.GameState == GameState.InProgress )
			{
				Pause();
			}
			SaveGame();
		}
		else
		{
			// On return, a round paused above shows the pause screen again.
			if ( Game.GameState == GameState.Paused )
			{
				_screenManager.ShowPauseScreen();
			}
		}
	}

	private void OnApplicationQuit()
	{
		SaveGame();
	}

    private void HandleGameOver()
    {
        // LastHighScore keeps the best score from before this round.
        LastHighScore = HighScore;
        if ( Game.Score > HighScore )
        {
            HighScore = Game.Score;
        }
        TotalGold += Game.Score;

        // Example: a score of 120 grants Century but not GoldenCup; 250 or more grants both.
        if ( Game.Score >= 100 )
        {
            _awardService.UpdateProgress( "Century", 100 );
        }
        if ( Game.Score >= 250 )
        {
            _awardService.UpdateProgress( "GoldenCup", 100 );
        }

	    Leaderboard.ReportScore( HighScore, "HighScore" );
	    
        // Stopping moves the state off GameOver, so the next Update does not handle this round
        // again.
        Game.Stop();
        _screenManager.ShowGameOverScreen();
        _soundManager.FadeGameMusicOut();
    }

    public void Purchased()
    {
        IsPurchased = true;
        SaveGame();
        _adMobService.DestroyBanner();
    }

	public void Pause()
	{
		Game.Pause();
		_screenManager.ShowPauseScreen();
	}

	public void Resume()
	{
		_screenManager.ShowGameScreen();
		// UnPause only returns to GetReady; the timer and next gesture start later, when the game
		// logic's Resume is called.
		Game.UnPause();
	}

	public void Save()
	{
		SaveGame();
	}

	public void Play()
	{
		_screenManager.ShowGameScreen();
		Game.Start();
	}

	public void Quit()
	{
		Game.Stop();
		_screenManager.ShowMainScreen();
	}

	public void SwipeLeft()
	{
		Game.GestureDetected( GestureType.SwipeLeft );

		jester.SwipeLeft();
	}

	public void SwipeUp()
	{
		Game.GestureDetected( GestureType.SwipeUp );

		jester.SwipeUp();
	}

	public void SwipeRight()
	{
		Game.GestureDetected( GestureType.SwipeRight );

		jester.SwipeRight();
	}

	public void SwipeDown()
	{
		Game.GestureDetected( GestureType.SwipeDown );

		jester.SwipeDown();
	}

	public void Tap()
	{
		Game.GestureDetected( GestureType.Tap );

		jester.Tap();
	}

	public void Shake()
	{
		Game.GestureDetected( GestureType.Shake );

		jester.Shake();
	}
}
