/*
 * Turns the first touch on screen into a tap or one of four swipes and sends it to every receiver
 * as an OnGesture message. Began stores the start position and time, Moved may record a swipe if
 * the finger travels far enough quickly enough, and Ended sends either that swipe or a tap.
 * _gestureDetected carries the recorded swipe between these phases and is cleared once something
 * is sent.
 */
using UnityEngine;
using JalvoTra.Framework;

public class GestureDetector : MonoBehaviour
{
    private ILog _logger;

    public MonoBehaviour[] Receivers;

    private float startTime;
    private Vector2 startPos;
    private Gesture _gestureDetected;

    /// <summary>
    /// Distances are in screen pixels as reported by touch positions, and the time limit is in
    /// seconds of Time.time.
    /// </summary>
    private float _minSwipeDist = 30.0f;
    private float _maxSwipeTime = 0.5f;

    public enum Gesture
    {
        None,
        Tap,
        SwipeUp,
        SwipeDown,
        SwipeLeft,
        SwipeRight
    }

    private void Awake()
    {
        _logger = LogManager.GetLogger( typeof( GestureDetector ) );
        // On this one device model the swipe distance threshold is halved to 15.
        if ( SystemInfo.deviceModel == "iPhone2,1" )
        {
            _minSwipeDist = 15.0f;
        }
        _logger.Info( "Minimum Swipe Distance {0}", _minSwipeDist );
    }

    private void Update()
    {
        if ( Input.touchCount > 0 )
        {
            var touch = Input.touches[ 0 ];
            switch ( touch.phase )
            {
                case TouchPhase.Began:
                {
                    startPos = touch.position;
                    startTime = Time.time;
                    break;
                }
                case TouchPhase.Moved:
                {
                    // Once a swipe is recorded for this touch, later movement cannot change it.
                    if ( _gestureDetected != Gesture.None &&
                        _gestureDetected != Gesture.Tap )
                    {
                        break;
                    }

                    var deltaTime = Time.time - startTime;

                    // Each distance is the absolute difference along one axis.
                    var verticalSwipeDist = ( new Vector3( 0, touch.position.y, 0 ) - new Vector3( 0, startPos.y, 0 ) ).magnitude;
                    var horizontalSwipeDist = ( new Vector3( 0, touch.position.x, 0 ) - new Vector3( 0, startPos.x, 0 ) ).magnitude;

                    // Example: from (100, 100) to (140, 110) within 0.3 s, horizontal 40 beats 30
                    // and beats vertical 10, so the sign of +40 gives SwipeRight. Equal distances
                    // fall to the vertical branch.
                    if ( deltaTime < _maxSwipeTime )
                    {
                        if ( verticalSwipeDist > _minSwipeDist ||
                            horizontalSwipeDist > _minSwipeDist )
                        {
                            if ( horizontalSwipeDist > verticalSwipeDist )
                            {
                                var swipeDirection = Mathf.Sign( touch.position.x - startPos.x );
                                if ( swipeDirection > 0.0f )
                                {
                                    _gestureDetected = Gesture.SwipeRight;
                                }
                                else if ( swipeDirection < 0.0f )
                                {
                                    _gestureDetected = Gesture.SwipeLeft;
                                }
                            }
                            else
                            {
                                var swipeDirection = Mathf.Sign( touch.position.y - startPos.y );
                                if ( swipeDirection > 0.0f )
                                {
                                    _gestureDetected = Gesture.SwipeUp;
                                }
                                else if ( swipeDirection < 0.0f )
                                {
                                    _gestureDetected = Gesture.SwipeDown;
                                }
                            }
                        }
                    }
                    
                    break;
                }
                case TouchPhase.Ended:
                {
                    if ( _gestureDetected != Gesture.None &&
                        _gestureDetected != Gesture.Tap )
                    {
                        SendGesture( _gestureDetected );
                        _gestureDetected = Gesture.None;
                        break;
                    }

                    // A touch that never recorded a swipe, including a slow or short one, ends as
                    // a tap.
                    var touchHeld = Time.time - startTime;
                    _logger.Debug( "TouchHeld: {0}", touchHeld );
                    // On the iPhone player a touch held 0.028 s or less sends nothing; other
                    // platforms always send the tap.
                    if ( Application.platform == RuntimePlatform.IPhonePlayer )
                    {
                        if ( touchHeld > 0.028 )
                        {
                            SendGesture( Gesture.Tap );
                            _gestureDetected = Gesture.None;
                        }
                    }
                    else
                    {
                        SendGesture( Gesture.Tap );
                        _gestureDetected = Gesture.None;
                    }

                    break;
                }
                case TouchPhase.Canceled:
                {
                    // The system took the touch: a swipe recorded on it is dropped, not sent.
                    _gestureDetected = Gesture.None;
                    break;
                }
            }
        }
    }

    private void SendGesture( Gesture gesture )
    {
        // SendMessage with its default options requires each receiver to have an OnGesture method.
        foreach ( var receiver in Receivers )
        {
            receiver.SendMessage( "OnGesture", gesture );
        }
    }
}
