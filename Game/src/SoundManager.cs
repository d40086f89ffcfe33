/*
 * Owns all game audio: one AudioSource for one-shot effects and one looping source shared by menu
 * and game music. The on/off choice is stored in PlayerPrefs; turning sound off zeroes both
 * volumes, stops the music and clears the playing flags, so the next play request starts the music
 * again. Effect methods set the stereo pan before each shot because the effect source is shared.
 * Game music fades in during FixedUpdate up to the music cap, and PlayGameMusic or
 * FadeGameMusicOut can drop it to a low level first.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	private const float MaxMusicVolume = 0.07f;
	private const float MaxSFXVolume = 0.29f;
	/// <summary>
	/// Volume gained per second: fading from 0 to 0.07 takes 1.4 seconds, and from 0.03 takes 0.8
	/// seconds.
	/// </summary>
	private const float FadeInSpeed = 0.05f;
	private const float FadeOutVolume = 0.03f;
	
	public AudioClip swipeLeft;
	public AudioClip swipeRight;
	public AudioClip swipeUp;
	public AudioClip swipeDown;
	public AudioClip tap;
	public AudioClip shake;
	public AudioClip getReady;
	public AudioClip gameOver;
	public AudioClip buttonPress;
	public AudioClip highScore;
	public AudioClip gameMusic;
	public AudioClip menuMusic;
	
	private AudioSource _music;
	private AudioSource _sfx;
	private bool _gameMusicPlaying;
	private bool _gameMusicFadingIn;
	private bool _menuMusicPlaying;
	
	public bool IsSoundOn { get; private set; }
	
	private void Awake()
	{
		// Stored as 1 or 0; sound is on when nothing has been saved.
		IsSoundOn = Convert.ToBoolean(PlayerPrefs.GetInt("IsSoundOn", 1));
		
		_sfx = gameObject.AddComponent<AudioSource>();
		// Only the music source loops; one-shot effects go through the other source.
		_music = gameObject.AddComponent<AudioSource>();
		
		_music.loop = true;
		
		// Adjust volume to saved settings
		SetVolume();
	}
	
	private void SetVolume()
	{
		if(IsSoundOn)
		{
			// Uses any saved volume, falling back to the maximum constants.
			_sfx.volume = PlayerPrefs.GetFloat("SFXVolume", MaxSFXVolume);
			_music.volume = PlayerPrefs.GetFloat("MusicVolume", MaxMusicVolume);
		}
		else
		{
			_sfx.volume = 0f;
			_music.volume = 0f;
			_music.Stop();
			// The flags are cleared so the next PlayMenuMusic or PlayGameMusic restarts the clip
			// instead of treating it as still playing.
			_gameMusicPlaying = false;
			_menuMusicPlaying = false;
			_gameMusicFadingIn = false;
		}
	}
	
	public void SoundOff()
	{
		IsSoundOn = false;
		
		PlayerPrefs.SetInt("IsSoundOn", Convert.ToInt32(IsSoundOn));
		
		SetVolume();
	}
	
	public void SoundOn()
	{
		IsSoundOn = true;
		
		PlayerPrefs.SetInt("IsSoundOn", Convert.ToInt32(IsSoundOn));
		
		SetVolume();
	}
	
	public void PlaySwipeLeft()
	{
		if(swipeLeft != null && IsSoundOn)
		{
			// Left swipes pan fully left and right swipes fully right; every other effect resets
			// the pan to centre.
			_sfx.panStereo = -1;
			_sfx.PlayOneShot(swipeLeft);
		}
	}
	
	public void PlaySwipeRight()
	{
		if(swipeRight != null && IsSoundOn)
		{
			_sfx.panStereo = 1;
			_sfx.PlayOneShot(swipeRight);
		}
	}
	
	public void PlaySwipeUp()
	{
		if(swipeUp != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(swipeUp);
		}
	}
	
	public void PlaySwipeDown()
	{
		if(swipeDown != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(swipeDown);
		}
	}
	
	public void PlayTap()
	{
		if(tap != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(tap);
		}
	}
	
	public void PlayShake()
	{
		if(shake != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(shake);
		}
	}
	
	public void PlayGetReady()
	{
		if(getReady != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(getReady);
		}
	}
	
	public void PlayGameOver()
	{
		if(gameOver != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(gameOver);
		}
	}
	
	public void PlayButtonPress()
	{
		if(buttonPress != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(buttonPress);
		}
	}
	
	public void PlayHighScore()
	{
		if(highScore != null && IsSoundOn)
		{
			_sfx.panStereo = 0;
			_sfx.PlayOneShot(highScore);
		}
	}
	
	public void PlayGameMusic()
	{
		if(gameMusic != null && IsSoundOn)
		{
			if(!_gameMusicPlaying)
			{
				// A fresh start begins silent; FixedUpdate then raises the volume.
				_music.volume = 0;
				_music.clip = gameMusic;
				_music.Play();
				_gameMusicPlaying = true;
				_menuMusicPlaying = false;
				_gameMusicFadingIn = true;
			}
			else
			{
				// If the game music is already running, for example on resume, it restarts its
				// fade from the low level instead of restarting the clip.
				_music.volume = FadeOutVolume;
				_gameMusicFadingIn = true;
			}
		}
	}
	
	private void FixedUpdate()
	{
		if(_gameMusicFadingIn && IsSoundOn)
		{
			// The volume is raised by FadeInSpeed times the fixed step time; inside FixedUpdate
			// Time.deltaTime gives that fixed step.
			float volume = _music.volume += FadeInSpeed * Time.deltaTime;
			
			if(volume < MaxMusicVolume)
			{
				_music.volume = volume;
			}
			else
			{
				// Clamped to the cap, so the equality check below can end the fade exactly.
				_music.volume = MaxMusicVolume;
			}
			
			if(_music.volume == MaxMusicVolume)
			{
				_gameMusicFadingIn = false;
			}
		}
	}
	
	public void FadeGameMusicOut()
	{
		if(IsSoundOn)
		{	
			_gameMusicFadingIn = false;
			// Drops the volume straight to the low level and stops any fade-in; the music keeps
			// playing.
			_music.volume = FadeOutVolume;
		}
	}
	
	public void StopGameMusic()
	{
		_music.Stop();
		_gameMusicPlaying = false;
		_gameMusicFadingIn = false;
	}
	
	public void PlayMenuMusic()
	{
		// Does nothing while the menu music is already playing, so repeated Show calls do not
		// restart it.
		if(menuMusic != null && IsSoundOn && !_menuMusicPlaying)
		{
			_music.volume = MaxMusicVolume;
			_music.clip = menuMusic;
			_music.Play();
			_menuMusicPlaying = true;
			_gameMusicPlaying = false;
		}
	}
	
	public void StopMenuMusic()
	{
		// Stops the shared music source, so it also stops whatever clip that source is playing.
		_music.Stop();
		_menuMusicPlaying = false;
	}
}
