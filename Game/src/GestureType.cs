/*
 * Bit-flag gesture kinds, so several gestures can be combined in one value.
 */
using System;

[Flags]
public enum GestureType
{
    None = 0,
    SwipeLeft = 1,
    SwipeRight = 2,
    SwipeUp = 4,
    SwipeDown = 8,
    Tap = 16,
    Shake = 32
}
