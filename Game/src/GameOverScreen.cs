/*
 * Drives the end-of-game panel: Show records the game over, sends an analytics event, plays the
 * game-over sound and fills the score labels, and starts a delayed high-score reveal when the
 * score beat the previous best. The button handlers share one release check, so a press only
 * counts when it ends over the same button. Pressing play either restarts right away or, once
 * enough game overs have built up, first shows a video ad whose result callback restarts play. A
 * restart is requested by setting a flag that Update turns into GameManager.Play calls each frame
 * until Show clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class GameOverScreen : MonoBehaviour
{
	/// <summary>
	/// With 3, the first and second game overs restart straight away, and pressing play after the
	/// third shows an ad.
	/// </summary>
	private const int ShowAdAfterGameOvers = 3;
	
	public UILabel scoreLabel;
	public UILabel highscoreLabel;
	public GameObject leaderboardButton;
	public GameObject achievementButton;
	public GameObject homeButton;
	public GameObject playButton;
	public GameObject star;
	
	private GameManager _gameManager;
	private SoundManager _soundManager;
	private Animator _starAnimator;
	private Animator _playAnimator;
	
	/// <summary>
	/// Only counted up, for the analytics event; it is never reset.
	/// </summary>
	private int _totalGameOvers;
	/// <summary>
	/// Incremented in Show and reset to 0 only in the ad result callbacks.
	/// </summary>
	private int _gameOversSinceLastAd;
	/// <summary>
	/// Cleared only in Show, so Play keeps being called every frame from the moment the flag is set
	/// until this screen is shown again.
	/// </summary>
	private bool _play;
	
	private void Awake()
	{
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		
		_starAnimator = star.GetComponent<Animator>();
		_playAnimator = playButton.GetComponent<Animator>();
		
		UIEventListener.Get(homeButton).onPress += OnHomePressed;
		UIEventListener.Get(playButton).onPress += OnPlayPressed;
		UIEventListener.Get(leaderboardButton).onPress += OnLeaderboardPressed; 
		UIEventListener.Get(achievementButton).onPress += OnAchievementPressed;
		
		scoreLabel.text = "0";
		highscoreLabel.text = _gameManager.HighScore.ToString();
		
		// The leaderboard and achievement buttons are hidden on the Windows player.
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			NGUITools.SetActive(leaderboardButton, false);
			NGUITools.SetActive(achievementButton, false);
		}
	}
	
	private void Update()
	{
		if(_play)
			_gameManager.Play();
	}
	
	/// <summary>
	/// Waits 1.5 seconds after the game-over sound before showing the star, playing the high-score
	/// sound and switching the label from the old best to the current HighScore.
	/// </summary>
	private IEnumerator NewHighscore()
	{
		yield return new WaitForSeconds(1.5f);
		
		NGUITools.SetActive(star, true);
		
		_soundManager.PlayHighScore();
		_starAnimator.SetTrigger("Grow");
		
		highscoreLabel.text = _gameManager.HighScore.ToString();
	}
	
	private void OnHomePressed(GameObject go, bool isDown)
	{
		// The release must land on this button's own collider, so dragging off the button cancels
		// the press.
		if(!isDown && UICamera.lastHit.collider == go.GetComponent<Collider>())
		{
			_soundManager.PlayButtonPress();
			_gameManager.Quit();
		}
	}
	
	private void OnPlayPressed(GameObject go, bool isDown)
	{
		if(isDown)
		{
			// The play button's animation is stopped while it is held and restarted on release,
			// whether or not the release counts as a press.
			_playAnimator.SetTrigger("Stop");
		}
		else
		{
			_playAnimator.SetTrigger("Start");
			
			if(UICamera.lastHit.collider == go.GetComponent<Collider>())
			{
				_soundManager.PlayButtonPress();
				
				// For example, after three game overs the counter is 3, so the ad path runs and
				// playing resumes only from the ad callback.
				if(_gameOversSinceLastAd >= ShowAdAfterGameOvers)
				{
					ShowDefaultAd();
				}
				else
				{
					_play = true;
				}
			}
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
	
	public void Show()
	{
		_play = false;
		
		NGUITools.SetActive(star, false);
		NGUITools.SetActive(gameObject, true);
		
		_totalGameOvers++;
		_gameOversSinceLastAd++;
		
		var insights = new Dictionary<string, object>();
		// Read before the labels are set; FailedOnGesture takes the text of the gesture the game
		// was waiting for when it ended.
		insights.Add("Score", _gameManager.Game.Score);
		insights.Add("HighScore", _gameManager.HighScore);
		insights.Add("Level", _gameManager.Game.Level);
		insights.Add("TotalGameOvers", _totalGameOvers);
		insights.Add("FailedOnGesture", _gameManager.Game.GetNextGestureText());
		
		// Logs the value returned by the analytics call, so each event's result appears in the
		// console.
		Debug.Log(Analytics.CustomEvent("GameOver", insights));
		
		_soundManager.PlayGameOver();
		
		scoreLabel.text = _gameManager.Game.Score.ToString();
		// Shows the previous best first; NewHighscore replaces it after its delay. For example,
		// with LastHighScore 10 and a score of 12, the label reads 10 and then changes after 1.5
		// seconds.
		highscoreLabel.text = _gameManager.LastHighScore.ToString();
		
		if(_gameManager.Game.Score > _gameManager.LastHighScore)
		{
			StartCoroutine(NewHighscore());
		}
	}
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	public void ShowDefaultAd()
	{	
		// When no ad is ready, play resumes without resetting the counter, so the next play press
		// after a game over tries an ad again.
		if (!Advertisement.IsReady())
		{
			Debug.Log("Ads not ready for default zone");
			_play = true;
			return;
		}
		
		var options = new ShowOptions { resultCallback = ShowAdResult };
		Advertisement.Show("video", options);
	}
	
	private void ShowAdResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		
		// Play resumes and the ad counter restarts whatever the ad result was, including Failed.
		_play = true;
		_gameOversSinceLastAd = 0;
	}
	
	public void ShowRewardedAd()
	{	
		if (!Advertisement.IsReady("rewardedVideo"))
		{
			Debug.Log(string.Format("Ads not ready for zone '{0}'", "rewardedVideo"));
			return;
		}
		
		var options = new ShowOptions { resultCallback = ShowRewardedAdResult };
		Advertisement.Show("rewardedVideo", options);
	}
	
	private void ShowRewardedAdResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		
		// Uses the same resume-and-reset rule as the default ad.
		_play = true;
		_gameOversSinceLastAd = 0;
	}
}
