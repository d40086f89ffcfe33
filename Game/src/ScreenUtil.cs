/*
 * Classifies the screen into one of three definition tiers from its pixel height alone, logging
 * the tier it picked.
 */
using UnityEngine;

public enum ScreenDefinition
{
    Standard,       // 480x320px
    High,           // 960x640px
    UltraHigh,
}
 
public class ScreenUtil
{
    public static ScreenDefinition GetScreenDefinition()
    {
        // Only height is checked: 480 or less gives Standard, 481 to 960 gives High, and anything
        // taller gives UltraHigh, so a height of 1136 yields UltraHigh.
        if (Screen.height <= 480)
        {
            Debug.Log(string.Format("Screen Definition: {0}", ScreenDefinition.Standard));
            return ScreenDefinition.Standard;
        }
        else if (Screen.height <= 960)
        {
            Debug.Log(string.Format("Screen Definition: {0}", ScreenDefinition.High));
            return ScreenDefinition.High;
        }
        else
        {
            Debug.Log(string.Format("Screen Definition: {0}", ScreenDefinition.UltraHigh));
            return ScreenDefinition.UltraHigh;
        }
    }

}
