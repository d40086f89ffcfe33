/*
 * Runs the main menu: it wires the tutorial, play, info, sound, leaderboard and achievement
 * buttons, starting menu music and showing the matching sound icon both at Awake and on each later
 * Show. Navigation goes through ScreenManager, and play goes to GameManager.Play after the menu
 * music stops. Every button handler acts only when the press is released over the button's own
 * collider.
 */
using UnityEngine;

public class MainScreen : MonoBehaviour
{
	public GameObject tutorialButton;
	public GameObject playButton;
	public GameObject infoButton;
	public GameObject soundButton;
	public GameObject leaderboardButton;
	public GameObject achievementButton;
	public UISprite soundToggle;
	
	private GameManager _gameManager;
	private ScreenManager _screenManager;
	private SoundManager _soundManager;
	private Animator _playAnimator;
	
	private void Awake()
	{
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_screenManager = GameObject.Find("ScreenManager").GetComponent<ScreenManager>();
		_playAnimator = playButton.GetComponent<Animator>();
		
		// Awake runs only once, so Show repeats the music and icon setup for later visits to the
		// menu.
		_soundManager.PlayMenuMusic();
		
		if(_soundManager.IsSoundOn)
		{
			soundToggle.spriteName = "ButtonIconSoundOn";
		}
		else
		{
			soundToggle.spriteName = "ButtonIconSoundOff";
		}
		
		UIEventListener.Get(tutorialButton).onPress += OnPressTutorial;
		UIEventListener.Get(playButton).onPress += OnPressPlay;
		UIEventListener.Get(infoButton).onPress += OnPressInfo;
		UIEventListener.Get(soundButton).onPress += OnPressSound;
		UIEventListener.Get(leaderboardButton).onPress += OnLeaderboardPressed; 
		UIEventListener.Get(achievementButton).onPress += OnAchievementPressed;
		
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			NGUITools.SetActive(leaderboardButton, false);
			NGUITools.SetActive(achievementButton, false);
		}
	}
	
	private void OnLeaderboardPressed(GameObject go, bool isDown)
	{
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			_soundManager.PlayButtonPress();
			
			Leaderboard.ShowLeaderboard();
		}
	}
	
	private void OnAchievementPressed(GameObject go, bool isDown)
	{
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			_soundManager.PlayButtonPress();
			
			Leaderboard.ShowAchievements();
		}
	}
	
	private void OnPressTutorial(GameObject go, bool isDown)
	{
		// Ignores the press-down half and any release that lands outside this button.
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			_soundManager.PlayButtonPress();
			_screenManager.ShowTutorialScreen();
		}
	}
	
	private void OnPressPlay(GameObject go, bool isDown)
	{
		if(isDown)
		{
			// The play button's animation pauses while it is held and resumes on release, whatever
			// the release hits.
			_playAnimator.SetTrigger("Stop");
		}
		else
		{
			_playAnimator.SetTrigger("Start");
			
			if(UICamera.lastHit.collider == go.GetComponent<Collider>())
			{
				// The menu music is stopped before Play, so the game's music can take over the
				// shared music source.
				_soundManager.StopMenuMusic();
				_soundManager.PlayButtonPress();
				_gameManager.Play();
			}
		}
	}
	
	private void OnPressInfo(GameObject go, bool isDown)
	{
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			_soundManager.PlayButtonPress();
			_screenManager.ShowInfoScreen();
		}
	}
	
	private void OnPressSound(GameObject go, bool isDown)
	{
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			if(_soundManager.IsSoundOn)
			{
				// No click sound when turning sound off: the SoundManager has already muted it.
				_soundManager.SoundOff();
				
				soundToggle.spriteName = "ButtonIconSoundOff";
			}
			else
			{
				_soundManager.SoundOn();
				// Sound is turned on first, so this click sound is heard.
				_soundManager.PlayButtonPress();
				
				soundToggle.spriteName = "ButtonIconSoundOn";
			}
		}
	}
	
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
		
		_soundManager.PlayMenuMusic();
		
		if(_soundManager.IsSoundOn)
		{
			soundToggle.spriteName = "ButtonIconSoundOn";
		}
		else
		{
			soundToggle.spriteName = "ButtonIconSoundOff";
		}
	}
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
