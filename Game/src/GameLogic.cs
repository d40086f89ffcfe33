/*
 * Runs one round of a timed gesture game with no Unity dependency. Start puts it in GetReady,
 * Resume moves it to InProgress and asks for a first gesture, and each correct GestureDetected
 * scores a point and asks for the next. A wrong gesture, or Update finding the wait time exceeded,
 * ends the round as GameOver. Difficulty comes from a table of levels keyed 1 to 35; the level
 * only advances when a new gesture is requested, and that choice also sets the time allowed.
 * Awards are reported through the injected service.
 */
using System;
using System.Collections.Generic;
using JalvoTra.Framework.Awards;

public class GameLogic
{
    /// <summary>
    /// This field and _timeAllowedToWaitForGesture are set together in RequestGesture and read by
    /// Update and GetPercentageTimeRemaining.
    /// </summary>
    private DateTime _timeRequestedGesture;
    private double _timeAllowedToWaitForGesture;
    private GestureType _waitingForGesture;
    private Dictionary< int, Level > _levels;
    private readonly IAwardService _awardService;

    public GameLogic( IAwardService awardService )
    {
        _awardService = awardService;
        GameState = GameState.Stopped;

        var allGestures = GestureType.SwipeLeft | GestureType.SwipeRight | GestureType.SwipeUp | GestureType.SwipeDown | GestureType.Tap | GestureType.Shake;
        var allButShake = GestureType.SwipeLeft | GestureType.SwipeRight | GestureType.SwipeUp | GestureType.SwipeDown | GestureType.Tap;

        // Keys must run from 1 without gaps, because GetCurrentLevel uses the count as the last
        // key. Each entry gives the gestures allowed, the score that advances past it, and the
        // milliseconds allowed per gesture.
        _levels = new Dictionary< int, Level >();
        _levels.Add( 1, new Level( GestureType.SwipeLeft | GestureType.SwipeRight | GestureType.Tap, 5, 2900 ) );
        _levels.Add( 2, new Level( GestureType.SwipeLeft | GestureType.SwipeRight | GestureType.SwipeUp | GestureType.Tap, 10, 2800 ) );
        _levels.Add( 3, new Level( allButShake, 15, 2700 ) );
        _levels.Add( 4, new Level( allButShake, 20, 2600 ) );
        _levels.Add( 5, new Level( allGestures, 25, 2600 ) );
        _levels.Add( 6, new Level( allGestures, 30, 2500 ) );
        _levels.Add( 7, new Level( allGestures, 35, 2400 ) );
        _levels.Add( 8, new Level( allGestures, 40, 2300 ) );
        _levels.Add( 9, new Level( allGestures, 45, 2200 ) );
        _levels.Add( 10, new Level( allGestures, 50, 2100 ) );
        _levels.Add( 11, new Level( allGestures, 55, 2000 ) );
        _levels.Add( 12, new Level( allGestures, 60, 1900 ) );
        _levels.Add( 13, new Level( allButShake, 65, 1800 ) );
        _levels.Add( 14, new Level( allGestures, 70, 1700 ) );
        _levels.Add( 15, new Level( allGestures, 80, 1600 ) );
        _levels.Add( 16, new Level( allGestures, 90, 1500 ) );
        _levels.Add( 17, new Level( allGestures, 95, 1400 ) );
        _levels.Add( 18, new Level( allGestures, 100, 1300 ) );
        _levels.Add( 19, new Level( allGestures, 110, 1200 ) );
        _levels.Add( 20, new Level( allGestures, 120, 1100 ) );
        _levels.Add( 21, new Level( allGestures, 125, 1000 ) );
        _levels.Add( 22, new Level( allGestures, 130, 1000 ) );
        _levels.Add( 23, new Level( allGestures, 140, 900 ) );
        _levels.Add( 24, new Level( allGestures, 150, 850 ) );
        _levels.Add( 25, new Level( allGestures, 180, 850 ) );
        _levels.Add( 26, new Level( allGestures, 190, 800 ) );
        _levels.Add( 27, new Level( allGestures, 200, 800 ) );
        _levels.Add( 28, new Level( allButShake, 205, 750 ) );
        _levels.Add( 29, new Level( allButShake, 210, 750 ) );
        _levels.Add( 30, new Level( GestureType.SwipeLeft | GestureType.Tap | GestureType.Shake, 215, 750 ) );
        _levels.Add( 31, new Level( allButShake, 220, 750 ) );
        _levels.Add( 32, new Level( allButShake, 230, 750 ) );
        _levels.Add( 33, new Level( allButShake, 240, 750 ) );
        _levels.Add( 34, new Level( allButShake, 250, 750 ) );
        _levels.Add( 35, new Level( allButShake, 260, 725 ) );
    }

    public event Action< int > LevelUp;
    public event Action< GestureType > NextGesture;

    public GameState GameState { get; private set; }
    public int Score { get; private set; }
    public int Level { get; private set; }

    public void Start()
    {
        GameState = GameState.GetReady;
        Score = 0;
        Level = 1;
    }

    public void Stop()
    {
        GameState = GameState.Stopped;
    }

    public void Pause()
    {
        if ( GameState == GameState.InProgress || GameState == GameState.GetReady )
        {
            GameState = GameState.Paused;
        }
    }

    /// <summary>
    /// Goes back to GetReady, not InProgress, so play only restarts through Resume, which also sets
    /// a fresh gesture and timer.
    /// </summary>
    public void UnPause()
    {
        if ( GameState == GameState.Paused )
        {
            GameState = GameState.GetReady;
        }
    }

    public void Resume()
    {
        if ( GameState == GameState.GetReady )
        {
            GameState = GameState.InProgress;
            RequestGesture();
        }
    }

    public void Update()
    {
        if ( GameState != GameState.InProgress )
        {
            return;
        }

        var elapsed = ( DateTime.UtcNow - _timeRequestedGesture ).TotalMilliseconds;
        if ( elapsed > _timeAllowedToWaitForGesture )
        {
            GameState = GameState.GameOver;
        }
    }

    private void RequestGesture()
    {
        var level = GetCurrentLevel();
        _timeAllowedToWaitForGesture = level.WaitTime;

        var gesture = level.GetRandomGesture();
        // Rerolls until the gesture differs from the previous one; every level in the table has at
        // least three gestures, so this ends.
        while ( _waitingForGesture == gesture )
        {
            gesture = level.GetRandomGesture();
        }

        // Subscribers are told before _waitingForGesture changes, so during the event it still
        // holds the previous gesture.
        if ( NextGesture != null )
        {
            NextGesture( gesture );
        }

        _waitingForGesture = gesture;
        _timeRequestedGesture = DateTime.UtcNow;
    }

    private Level GetCurrentLevel()
    {
        // Advances at most one level per call. Example: with Level 1 and Score 5, the next request
        // moves to level 2 and its 2800 ms limit. Past the last entry Level becomes 36, this test
        // then fails and no further level-ups happen.
        if ( Level <= _levels.Count && Score >= _levels[ Level ].LevelUpScore )
        {
            Level++;
            if ( LevelUp != null )
            {
                LevelUp( Level );
            }
            // Reported on every level-up that lands above 13.
            if ( Level > 13 )
            {
                _awardService.UpdateProgress( "UnluckyForSome", 100 );
            }
        }

        // Beyond the table, the last level's settings stay in use.
        if ( Level > _levels.Count )
        {
            return _levels[ _levels.Count ];
        }

        return _levels[ Level ];
    }

    public void GestureDetected( GestureType detectedGesture )
    {
        if ( GameState != GameState.InProgress )
        {
            return;
        }

        if ( _waitingForGesture == detectedGesture )
        {
            Score++;
            RequestGesture();
            // Tested after RequestGesture, so this looks at the newly requested gesture.
            if ( _waitingForGesture == GestureType.Shake )
            {
                _awardService.UpdateProgress( "ShakeIt", 100 );
            }
        }
        else
        {
            GameState = GameState.GameOver;
        }
    }

    public int GetPercentageTimeRemaining()
    {
        var elapsed = ( DateTime.UtcNow - _timeRequestedGesture ).TotalMilliseconds;
        // Example: 2900 ms allowed and 1450 ms elapsed gives 50 used and returns 50; once elapsed
        // exceeds the allowance the result is negative.
        var percentageUsed = elapsed / _timeAllowedToWaitForGesture * 100;
        return 100 - (int)percentageUsed;
    }

    public string GetNextGestureText()
    {
        switch ( _waitingForGesture )
        {
            case GestureType.SwipeRight: return "Swipe Right";
            case GestureType.SwipeLeft: return "Swipe Left";
            case GestureType.SwipeUp: return "Swipe Up";
            case GestureType.SwipeDown: return "Swipe Down";
            case GestureType.Shake: return "Shake";
            case GestureType.Tap: return "Tap";
            // None, or any value other than a single listed gesture, yields an empty string.
            default: return string.Empty;
        }
    }
}
