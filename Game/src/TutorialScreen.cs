/*
 * Runs the tutorial screen. Gestures and keyboard keys both go through the same Handle methods,
 * and each of those forwards one move to the jester. The home button goes back to the main screen.
 * Show and Hide switch this screen and the jester's object on or off together.
 */
using GoogleMobileAds.Api;
using JalvoTra.AdMob;
using UnityEngine;
using JalvoTra.Framework;

public class TutorialScreen : MonoBehaviour
{
    public Jester jester;
    public GameObject homeButton;

    private ScreenManager _screenManager;
    private SoundManager _soundManager;
    private UILabel _helpText;

    #region Unity Engine Events
    private void Awake ()
    {
        // The scene must contain objects named SoundManager and ScreenManager when this wakes,
        // because both are found by name.
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        _screenManager = GameObject.Find("ScreenManager").GetComponent<ScreenManager>();

        UIEventListener.Get(homeButton).onPress += OnPressHome;
    }
    #endregion


    #region UI Events
    private void OnPressHome(GameObject go, bool isDown)
    {

        // Reacts only to the release, so one tap changes the screen once rather than on both press
        // and release.
        if (isDown == false)
        {
            // Validate that the user didn't click path away from the object
            if (UICamera.lastHit.collider == go.GetComponent<Collider>())
            {
                // play sound
                _soundManager.PlayButtonPress();

                _screenManager.ShowMainScreen();
            }
        }
    }
    #endregion

    #region Game Events
    private void OnGesture(GestureDetector.Gesture gesture)
    {
        // Any gesture without a case here falls through the switch and is ignored.
        switch (gesture)
        {
            case GestureDetector.Gesture.Tap:
                HandleTap();
                break;
            case GestureDetector.Gesture.SwipeLeft:
                HandleLeft();
                break;
            case GestureDetector.Gesture.SwipeRight:
                HandleRight();
                break;
            case GestureDetector.Gesture.SwipeUp:
                HandleUp();
                break;
            case GestureDetector.Gesture.SwipeDown:
                HandleDown();
                break;
        }
    }

    private void OnShaked()
    {
        HandleShake();
    }

    #endregion

    #region Private Methods
    private void HandleUp()
    {
        jester.SwipeUp();
    }

    private void HandleDown()
    {
        jester.SwipeDown();
    }

    private void HandleLeft()
    {
        jester.SwipeLeft();
    }

    private void HandleRight()
    {
        jester.SwipeRight();
    }

    private void HandleTap()
    {
        jester.Tap();
    }

    private void HandleShake()
    {
        jester.Shake();
    }

    #endregion

    private void Update()
    {
        // The keys mirror the gestures: arrows for swipes, Space for tap, S for shake. GetKeyUp
        // fires once per release, so if several keys are released in the same frame, each move
        // runs in this order.
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            HandleLeft();
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            HandleRight();
        }

        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            HandleUp();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            HandleDown();
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            HandleTap();
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            HandleShake();
        }
    }

    #region Public Methods
    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
        // The jester lives on its own object, so it has to be activated separately from this
        // screen.
        NGUITools.SetActive(jester.gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(jester.gameObject, false);
    }
    #endregion
}
