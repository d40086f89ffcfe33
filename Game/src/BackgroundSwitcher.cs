/*
 * Loads a background texture that matches the exact screen resolution when the component wakes. If
 * none exists, it falls back to the 640x960 image and assigns the result to this object's
 * UITexture.
 */
using System.IO;
using UnityEngine;

public class BackgroundSwitcher : MonoBehaviour
{
    #region Private Fields
    private UITexture _uiTexture;
    #endregion

    #region Unity Engine Events
    void Awake()
    {
        _uiTexture = gameObject.GetComponent<UITexture>();

        //Switch image based on screen size
        var textureName = string.Format("UIBackground{0}x{1}", Screen.width, Screen.height);
        // For example, a 750x1334 screen asks for Backgrounds/UIBackground750x1334, and
        // Resources.Load returns null when no such asset exists.
        var texture = Resources.Load<Texture2D>(Path.Combine("Backgrounds", textureName));

        if (texture == null)
        {
            // couldn't find one, just load default
            texture = Resources.Load<Texture2D>(Path.Combine("Backgrounds", "UIBackground640x960"));
        }
        
        _uiTexture.mainTexture = texture;
    }
    #endregion
}
