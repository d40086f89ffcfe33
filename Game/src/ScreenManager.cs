/*
 * Switches the interface between six screen components and logs ad open and close events with the
 * screen shown at that moment. Each Show method calls HideAll, shows one screen, then stores that
 * screen's name in _currentScreen for the ad handlers to read. Ad events arrive through
 * EventAggregator while the component is enabled, and Handle routes them.
 */
using UnityEngine;
using JalvoTra.AdMob;
using JalvoTra.Framework;
using JalvoTra.Framework.Events;

/// <summary>
/// Every Show method hides all six screens first, so exactly one is visible. All six references
/// must be assigned.
/// </summary>
public class ScreenManager : MonoBehaviour, IHandle<AdMobEvent>
{
	private static ILog _logger;

	public GameObject game;
	public MainScreen mainScreen;
	public GameScreen gameScreen;
	public PausedScreen pausedScreen;
	public GameOverScreen gameOverScreen;
	public TutorialScreen tutorialScreen;
	public InfoScreen infoScreen;

	/// <summary>
	/// Used only by the ad handlers' log lines.
	/// </summary>
	private string _currentScreen;
	
	private void Awake()
	{
		_logger = LogManager.GetLogger( typeof( ScreenManager ) );
	}

	private void Start()
	{
		// The main screen is the first one shown, and _currentScreen is null until this call, so
		// an ad event logged before it prints no screen name.
		ShowMainScreen();
	}

	private void OnEnable()
	{
		// Paired with Unsubscribe in OnDisable, so ad events reach Handle only while this
		// component is enabled.
		EventAggregator.Subscribe( this );
	}

	private void OnDisable()
	{
		EventAggregator.Unsubscribe( this );
	}

	public void Handle( AdMobEvent message )
	{
		// Event types other than AdOpened and AdClosed match no case and are ignored.
		switch ( message.EventType )
		{
			case AdMobEventType.AdOpened:
				HandleAdOpened();
				break;
			case AdMobEventType.AdClosed:
				HandleAdClosed();
				break;
		}
	}

	private void HandleAdClosed()
	{
		_logger.Info( "AdClosed: S:{0}", _currentScreen );
	}

	private void HandleAdOpened()
	{
		_logger.Info( "AdOpened: S:{0}", _currentScreen );
	}

	public void ShowPauseScreen()
	{
		HideAll();
		pausedScreen.Show();
		_currentScreen = "PausedScreen";
	}

	public void ShowGameScreen()
	{
		HideAll();
		gameScreen.Show();
		_currentScreen = "GameScreen";
	}

	public void ShowMainScreen()
	{
		HideAll();
		mainScreen.Show();
		_currentScreen = "MainScreen";
	}

	public void ShowGameOverScreen()
	{
		HideAll();
		gameOverScreen.Show();
		_currentScreen = "GameOverScreen";
	}

	public void ShowTutorialScreen()
	{
		HideAll();
		tutorialScreen.Show();
		_currentScreen = "TutorialScreen";
	}

	public void ShowInfoScreen()
	{
		HideAll();
		infoScreen.Show();
		_currentScreen = "InfoScreen";
	}

	private void HideAll()
	{
		mainScreen.Hide();
		gameScreen.Hide();
		pausedScreen.Hide();
		tutorialScreen.Hide();
		gameOverScreen.Hide();
		infoScreen.Hide();
	}
}
