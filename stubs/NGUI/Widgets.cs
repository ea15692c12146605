// Stand-in for NGUI: the widget classes (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UIFont).
// They hold what the game writes (text, colour, sprite name, font) so it can be read back; nothing
// is drawn.
using UnityEngine;

/// <summary>Base of everything NGUI places on screen.</summary>
public class UIRect : MonoBehaviour
{
}

/// <summary>
/// A rectangle on screen with a colour. Stand-in extras: <see cref="width"/> and <see cref="height"/>
/// (its size, centred on the object; UITable measures rows with them).
/// </summary>
public class UIWidget : UIRect
{
    [SerializeField] Color mColor = Color.white;

    /// <summary>Stand-in extra: width of the widget, centred on its object (NGUI's default 100).</summary>
    public int width = 100;
    /// <summary>Stand-in extra: height of the widget, centred on its object (NGUI's default 100).</summary>
    public int height = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// <summary>The colour's alpha.</summary>
    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }
}

/// <summary>A text widget. <see cref="text"/> is what the label shows.</summary>
public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    [SerializeField] int mFontSize = 16;
    [SerializeField] UIFont mFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }
}

/// <summary>Base of the sprite widgets.</summary>
public class UIBasicSprite : UIWidget
{
}

/// <summary>A sprite from an atlas, named by <see cref="spriteName"/>.</summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

/// <summary>A bitmap font asset; only its name matters here.</summary>
public class UIFont : MonoBehaviour
{
}
