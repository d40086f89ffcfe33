// Stand-in for NGUI, the UI plugin that Unity compiles beside the game's scripts: widgets hold what the
// game sets on them (the host prints them as the screen), buttons take presses through UIEventListener,
// and UIPopupList runs its onChange delegates when its value changes. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int height { get; set; }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow
    }

    public enum Overflow
    {
        ResizeFreely
    }

    public enum Crispness
    {
        Always
    }

    public string text { get; set; }

    public Font trueTypeFont { get; set; }

    public Effect effectStyle { get; set; }

    public Overflow overflowMethod { get; set; }

    public int fontSize { get; set; }

    public FontStyle fontStyle { get; set; }

    public Vector2 effectDistance { get; set; }

    public Crispness keepCrispWhenShrunk { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }

    public float fillAmount { get; set; }
}

public class UITexture : UIWidget
{
    public Texture2D mainTexture { get; set; }
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement { get; set; }
}

/// <summary>Moves its content; ResetPosition returns it to where it stood when first used.</summary>
public class UIScrollView : MonoBehaviour
{
    private Vector3? _start;

    public void MoveRelative(Vector3 relative)
    {
        Remember();
        transform.localPosition = transform.localPosition + relative;
    }

    public void ResetPosition()
    {
        Remember();
        transform.localPosition = _start.Value;
    }

    private void Remember()
    {
        if (_start == null)
        {
            _start = transform.localPosition;
        }
    }
}

/// <summary>Receives the OnPress message that the UI camera sends to the object pressed.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>What the last touch or click hit.</summary>
    public static RaycastHit lastHit;
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        var child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }
}

public class UIPopupList : UIWidget
{
    /// <summary>The list whose onChange delegates are running.</summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            current = this;
            foreach (var eventDelegate in onChange.ToArray())
            {
                eventDelegate.callback();
            }
            current = null;
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    internal Callback callback { get; private set; }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }
}

/// <summary>Holds the language assets and the language in use.</summary>
public class Localization : MonoBehaviour
{
    public static Localization instance;

    public TextAsset[] languages;
    public string currentLanguage;

    private void Awake()
    {
        instance = this;
    }
}
