/*
 * Runs the in-game screen: it shows the sprite for each gesture the game asks for, forwards player
 * input to GameManager and mirrors the game's timer, score, level and best score every fixed step.
 * Show starts a chain of coroutines that shows a greeting, plays the get-ready sound, counts down
 * 3, 2, 1 and then resumes the game and starts the game music. Input comes either from gesture
 * callbacks or from arrow keys, space and S, and every route ends in the same GameManager calls.
 */
using System.Collections;
using UnityEngine;

public class GameScreen : MonoBehaviour 
{
	private GameManager _gameManager;
	private SoundManager _soundManager;
	
	public UILabel score;
	public UILabel gesture;
	public UISprite timer;
	public UILabel level;
	public UILabel hiscore;
	public GameObject jester;
	
	private UISprite _tap;
	private UISprite _up;
	private UISprite _down;
	private UISprite _left;
	private UISprite _right;
	private UISprite _shake;
	private UISprite _shake2;
	public GameObject pauseButton;
	
	private void Awake()
	{
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		
		// The sprites are found by scene object name at Awake, so each named object must exist and
		// be active when this runs.
		_tap = GameObject.Find("Tap").GetComponent<UISprite>();
		_up = GameObject.Find("Up").GetComponent<UISprite>();
		_down = GameObject.Find("Down").GetComponent<UISprite>();
		_left = GameObject.Find("Left").GetComponent<UISprite>();
		_right = GameObject.Find("Right").GetComponent<UISprite>();
		_shake = GameObject.Find("Shake").GetComponent<UISprite>();
		_shake2 = GameObject.Find("Shake2").GetComponent<UISprite>();
		
		HideGestureSprites();
	}
	
	private void Start()
	{
		// Subscribed in Start rather than Awake, so GameManager.Game is read only after every
		// object's Awake has run.
		_gameManager.Game.NextGesture += OnGestureRequested;
	}
	
	private void OnGestureRequested(GestureType gestureRequested)
	{
		// Clears any countdown or "GAME OVER" text so only the gesture sprite is visible.
		gesture.text = string.Empty;
		
		switch(gestureRequested)
		{
			case GestureType.Tap:
				DisplayTap();
				break;
			case GestureType.SwipeLeft:
				DisplaySwipeLeft();
				break;
			case GestureType.SwipeRight:
				DisplaySwipeRight();
				break;
			case GestureType.SwipeUp:
				DisplaySwipeUp();
				break;
			case GestureType.SwipeDown:
				DisplaySwipeDown();
				break;
			case GestureType.Shake:
				DisplayShake();
				break;
		}
	}
	
	/// <summary>
	/// Maps detector gestures onto the matching GameManager calls; a gesture with no case is
	/// ignored.
	/// </summary>
	private void OnGesture(GestureDetector.Gesture gesture)
	{
		switch (gesture)
		{
			case GestureDetector.Gesture.Tap:
				_gameManager.Tap();
				break;
			case GestureDetector.Gesture.SwipeLeft:
				_gameManager.SwipeLeft();
				break;
			case GestureDetector.Gesture.SwipeRight:
				_gameManager.SwipeRight();
				break;
			case GestureDetector.Gesture.SwipeUp:
				_gameManager.SwipeUp();
				break;
			case GestureDetector.Gesture.SwipeDown:
				_gameManager.SwipeDown();
				break;
		}
	}
	
	private void OnShaked()
	{
		_gameManager.Shake();
	}
	
	private void FixedUpdate()
	{
		switch(_gameManager.Game.GameState)
		{
			case GameState.GameOver:
				// While the state stays GameOver, the empty bar and the text are rewritten every
				// fixed step.
				timer.fillAmount = 0;
				gesture.text = "GAME OVER";
				break;
			case GameState.InProgress:
				// The game reports a percentage, while fillAmount takes 0 to 1; 40 percent
				// remaining gives a fill of 0.4.
				timer.fillAmount = _gameManager.Game.GetPercentageTimeRemaining() / 100f;
				break;
			case GameState.Paused:
				timer.fillAmount = 1;
				break;
			case GameState.GetReady:
				timer.fillAmount = 1;
				break;
			case GameState.Stopped:
				timer.fillAmount = 1;
				break;
		}
		
		score.text = string.Format("SCORE: {0}", _gameManager.Game.Score);
		level.text = string.Format("LEVEL: {0}", _gameManager.Game.Level);
		hiscore.text = string.Format("BEST: {0}", _gameManager.HighScore);
		
		if (_gameManager.IsPurchased)
		{
			// The pause button sits at y 5 when IsPurchased is true and at y 55 otherwise; this is
			// re-applied every fixed step, so it follows changes to that flag.
			pauseButton.transform.localPosition = new Vector3(5, 5, 0);
		}
		else
		{
			pauseButton.transform.localPosition = new Vector3(5, 55, 0);
		}
	}
	
	/// <summary>
	/// Keyboard fallback: each key acts once, when it is released, and maps to the same call as its
	/// gesture; S stands for shake.
	/// </summary>
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			_gameManager.SwipeLeft();
		}
		
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			_gameManager.SwipeRight();
		}
		
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			_gameManager.SwipeUp();
		}
		
		if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			_gameManager.SwipeDown();
		}
		
		if(Input.GetKeyUp(KeyCode.Space))
		{
			_gameManager.Tap();
		}
		
		if(Input.GetKeyUp(KeyCode.S))
		{
			_gameManager.Shake();
		}
	}
	
	private void DisplayTap()
	{
		HideGestureSprites();

		NGUITools.SetActive(_tap.gameObject, true);
	}
	
	private void DisplaySwipeLeft()
	{
		HideGestureSprites();
		
		NGUITools.SetActive(_left.gameObject, true);
	}
	
	private void DisplaySwipeRight()
	{
		HideGestureSprites();
		
		NGUITools.SetActive(_right.gameObject, true);
	}
	
	private void DisplaySwipeUp()
	{
		HideGestureSprites();
		
		NGUITools.SetActive(_up.gameObject, true);
	}
	
	private void DisplaySwipeDown()
	{
		HideGestureSprites();
		
		NGUITools.SetActive(_down.gameObject, true);
	}
	
	/// <summary>
	/// Shake is the only gesture that uses two sprites.
	/// </summary>
	private void DisplayShake()
	{
		HideGestureSprites();
		
		NGUITools.SetActive(_shake.gameObject, true);
		NGUITools.SetActive(_shake2.gameObject, true);
	}
	
	/// <summary>
	/// Every Display method calls this first, so only one gesture's sprites are visible at a time.
	/// </summary>
	private void HideGestureSprites()
	{
		NGUITools.SetActive(_tap.gameObject, false);
		NGUITools.SetActive(_up.gameObject, false);
		NGUITools.SetActive(_down.gameObject, false);
		NGUITools.SetActive(_left.gameObject, false);
		NGUITools.SetActive(_right.gameObject, false);
		NGUITools.SetActive(_shake.gameObject, false);
		NGUITools.SetActive(_shake2.gameObject, false);
	}
	
	/// <summary>
	/// Pause and first start share this countdown; only the greeting depends on whether the state
	/// is Paused.
	/// </summary>
	private IEnumerator StartResume()
	{
		if(_gameManager.Game.GameState == GameState.Paused)
		{
			gesture.text = "WELCOME BACK";
		}
		else
		{
			gesture.text = "GET READY";
		}
		
		// Timing: 0.6 s greeting, 0.1 s after the sound, then 0.6 s for each of 3, 2 and 1, so the
		// game resumes about 2.5 seconds after Show.
		yield return new WaitForSeconds(0.6f);
		
		_soundManager.PlayGetReady();
		
		yield return new WaitForSeconds(0.1f);
		
		// The next steps are started by method name as a string, so renaming one of these
		// coroutines breaks the chain with no compile error.
		StartCoroutine("StartResume3");
	}
	
	private IEnumerator StartResume3()
	{
		gesture.text = "3";
		
		yield return new WaitForSeconds(0.6f);
		
		StartCoroutine("StartResume2");
	}
	
	private IEnumerator StartResume2()
	{
		gesture.text = "2";
		
		yield return new WaitForSeconds(0.6f);
		
		StartCoroutine("StartResume1");
	}
	
	private IEnumerator StartResume1()
	{
		gesture.text = "1";
		
		yield return new WaitForSeconds(0.6f);
		
		// Resume runs only at the end of the countdown, so input before then reaches a game that
		// is not yet in progress.
		_gameManager.Game.Resume();
		_soundManager.PlayGameMusic();
	}
	
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(jester, true);
		
		HideGestureSprites();

		StartCoroutine("StartResume");
	}
	
	public void Hide()
	{
		NGUITools.SetActive(jester, false);
		NGUITools.SetActive(gameObject, false);
	}
}
