using JalvoTra.Framework;
using System;
using System.IO;
using UnityEngine;

public class InfoScreen : MonoBehaviour
{
	public GameObject homeButton;
	public UIScrollView scrollView;
	public UIWidget creditContainer;
	public Font creditHeading;
	public Font credit;
	public UILabel copyright;
	public UILabel version;
	
	private ILog _logger;
	
	private GameManager _gameManager;
	private ScreenManager _screenManager;
	private SoundManager _soundManager;
	
	private UILabel _lastLabel;
	
	public float scrollSpeed = 1f;
	public float spacing = 25f;
	
	public bool CanAutoScroll { get; set; }
	
	private void Awake()
	{
		_logger = LogManager.GetLogger(typeof(InfoScreen));
		_logger.Debug("Awake");
		
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_screenManager = GameObject.Find("ScreenManager").GetComponent<ScreenManager>();

		version.text = string.Format("VERSION {0}", _gameManager.GameVersion);
		// The "[YEAR]" marker in the label's text is replaced with the current year from the
		// device clock.
		copyright.text = copyright.text.Replace("[YEAR]", DateTime.Now.Year.ToString());

		var creditFile = Resources.Load("CREDITS") as TextAsset;
		var creditReader = new StringReader(creditFile.text);

		// The first line is placed at y -125, and each line goes spacing further down: with the
		// default 25, the third line sits at -175.
		float yPos = 125f;

		try
		{
			while(creditReader.Peek() > -1)
			{
				var line = creditReader.ReadLine().ToUpper();

				if(line.StartsWith("#"))
				{
					var label = NGUITools.AddChild<UILabel>(creditContainer.gameObject);
					label.trueTypeFont = creditHeading;
					label.effectStyle = UILabel.Effect.None;
					label.overflowMethod = UILabel.Overflow.ResizeFreely;
					label.fontSize = 16;
					label.text = line.TrimStart(new []{'#'});
					label.transform.localPosition = new Vector3(0, yPos * -1);
					label.effectStyle = UILabel.Effect.Shadow;
					label.effectDistance = new Vector2(0.5f, 0.5f);
					label.keepCrispWhenShrunk = UILabel.Crispness.Always;
				}
				else
				{
					var label = NGUITools.AddChild<UILabel>(creditContainer.gameObject);
					label.trueTypeFont = credit;
					label.effectStyle = UILabel.Effect.None;
					label.overflowMethod = UILabel.Overflow.ResizeFreely;
					label.fontSize = 18;
					label.fontStyle = FontStyle.Bold;
					label.text = line;
					label.transform.localPosition = new Vector3(0, yPos * -1);
					label.effectStyle = UILabel.Effect.Shadow;
					label.effectDistance = new Vector2(0.5f, 0.5f);
					label.keepCrispWhenShrunk = UILabel.Crispness.Always;

					// Only non-heading lines update this, so a heading after the last credit line
					// does not affect the height or the scroll reset below.
					_lastLabel = label;
				}

				yPos += spacing;
			}
		}
		finally
		{
		   	creditReader.Dispose();
		}

		// The container is made twice as tall as the distance down to the last line plus one
		// screen height. For example, a last line at -400 on an 800-pixel screen gives (400 + 800)
		// * 2 = 2400.
		creditContainer.height = (int)(_lastLabel.transform.localPosition.y * -1f + Screen.height) * 2;

		UIEventListener.Get(homeButton).onPress += OnPressHome;
	}
	
	private void OnPressHome(GameObject go, bool isDown)
	{
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			_soundManager.PlayButtonPress();
			_screenManager.ShowMainScreen();
		}
	}
	
	/// <summary>
	/// Returns false while any touch is still active, so a finger on the screen pauses
	/// auto-scrolling and leaves the scroll view to the player's drag.
	/// </summary>
	private bool CanScroll()
	{
		var touchCount = 0;
		
		foreach (var touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				touchCount++;
			}
		}
		
		if(touchCount > 0)
		{
			return false;
		}
		
		return true;
	}
	
	private void Update()
	{
		if(CanScroll())
		{
			if(copyright.transform.position.y < -1.5f)
			{
				scrollView.MoveRelative(Vector3.up * (Time.deltaTime * 100f));
			}
			else
			{
				scrollView.MoveRelative(Vector3.up * Time.deltaTime * scrollSpeed);
			}
			
			// Once the last credit line is above 1 in world space, the view jumps back to its
			// start, so the credits loop.
			if(_lastLabel.transform.position.y > 1)
			{
				scrollView.ResetPosition();
			}
		}
	}
	
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
		// Each time the screen is shown, the credits start again from the top.
		scrollView.ResetPosition();
	}
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
