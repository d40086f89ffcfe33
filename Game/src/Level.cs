/*
 * Holds one difficulty step, with its allowed gestures, the score that moves past it and its wait
 * time, and picks a random allowed gesture.
 */
using System;
using System.Linq;

public class Level
{
    private Random _randomNumber;

    public Level( GestureType gestures, int levelUpScore, double waitTime )
    {
        _randomNumber = new Random( (int)DateTime.UtcNow.Ticks );
        // Splits the combined value's text form on ", " and parses each name back, so SwipeLeft |
        // Tap becomes SwipeLeft and Tap; the query is lazy and runs again on each use.
        Gestures = gestures.ToString().Split( new [] {", "}, StringSplitOptions.None ).Select( gesture => (GestureType) Enum.Parse( typeof( GestureType ), gesture ) );
        LevelUpScore = levelUpScore;
        WaitTime = waitTime;
    }

    public System.Collections.Generic.IEnumerable< GestureType > Gestures { get; private set; }
    public int LevelUpScore { get; private set; }
    public double WaitTime { get; private set; }

    public GestureType GetRandomGesture()
    {
        return Gestures.ElementAt( _randomNumber.Next( 0, Gestures.Count() ) );
    }
}
