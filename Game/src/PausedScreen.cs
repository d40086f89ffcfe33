using UnityEngine;
using JalvoTra.Framework;

/// <summary>
/// Pause overlay. Awake looks up GameManager and SoundManager by exact object name. If either
/// object is missing, GetComponent is called on null and Awake throws.
/// </summary>
public class PausedScreen : MonoBehaviour
{
    public GameObject homeButton;
    public GameObject resumeButton;
    public GameObject soundButton;
    public UISprite soundToggle;

    private GameManager _gameManager;
    private SoundManager _soundManager;

    #region Unity Engine Events
    private void Awake()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Set sound button off if sound is off
        if (_soundManager.IsSoundOn)
        {
            soundToggle.spriteName = "ButtonIconSoundOn";
        }
        else
        {
            soundToggle.spriteName = "ButtonIconSoundOff";
        }

        // Subscribed once in Awake, so hiding and showing the screen again does not add duplicate
        // handlers.
        UIEventListener.Get(homeButton).onPress += OnHomePressed;
        UIEventListener.Get(resumeButton).onPress += OnResumePressed;
        UIEventListener.Get(soundButton).onPress += OnPressSound;
    }
    #endregion

    #region Button Events
    private void OnHomePressed(GameObject go, bool isDown)
    {
        // onPress fires on both down and up. Acting only on release, and only when the last hit is
        // this button, lets the user cancel by dragging off before letting go.
        if (isDown == false)
        {
            // Validate that the user didn't click path away from the object
            if (UICamera.lastHit.collider == go.GetComponent<Collider>())
            {
                // play sound
                _soundManager.PlayButtonPress();

                _gameManager.Quit();
            }
        }
    }

    private void OnResumePressed(GameObject go, bool isDown)
    {
        if (isDown == false)
        {
            // Validate that the user didn't click path away from the object
            if (UICamera.lastHit.collider == go.GetComponent<Collider>())
            {
                _soundManager.PlayButtonPress();
                _gameManager.Resume();
            }
        }
    }

    private void OnPressSound(GameObject go, bool isDown)
    {
        if (isDown == false)
        {
            // Validate that the user didn't click path away from the object
            if (UICamera.lastHit.collider == go.GetComponent<Collider>())
            {
                if (_soundManager.IsSoundOn)
                {
                    // Sound is on, turn it off
                    _soundManager.SoundOff();
                    soundToggle.spriteName = "ButtonIconSoundOff";
                }
                else
                {
                    // Sound off, turn it on
                    _soundManager.SoundOn();
                    // Played after SoundOn so the click can be heard. Turning sound off plays
                    // nothing.
                    _soundManager.PlayButtonPress();
                    soundToggle.spriteName = "ButtonIconSoundOn";
                }
            }
        }
    }
    #endregion

    #region Public Methods
    public void Show()
    {
        // The icon is set again on every show, so it matches the current sound state even if that
        // changed while the screen was hidden.
        NGUITools.SetActive(gameObject, true);

        // Set sound button off if sound is off
        if (_soundManager.IsSoundOn)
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
    #endregion
}
