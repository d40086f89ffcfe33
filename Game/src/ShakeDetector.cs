/*
 * Each frame, reports a shake to every receiver as an OnShaked message when device acceleration is
 * strong enough and more than the delay has passed since the last report.
 */
using System;
using UnityEngine;

public class ShakeDetector : MonoBehaviour
{
    public MonoBehaviour[] Receivers;
    private DateTime _lastShakeDetection;
    public double _shakeDetectionDelay = 500;
    private float _acceleration = 5;

    private void Update()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            _acceleration = 3.5f;
        }
        // Compares squared magnitude, so 5 means about 2.24 g and 3.5 about 1.87 g; the first
        // shake always passes, since _lastShakeDetection starts at DateTime.MinValue.
        if ( Input.acceleration.sqrMagnitude > _acceleration )
        {
            var timeSinceShake = ( DateTime.Now - _lastShakeDetection );
            if ( timeSinceShake.TotalMilliseconds > _shakeDetectionDelay )
            {
                _lastShakeDetection = DateTime.Now;
                SendShakeEvent();
            }
        }
    }

    private void SendShakeEvent()
    {
        foreach ( var receiver in Receivers )
        {
            receiver.SendMessage( "OnShaked" );
        }
    }
}
