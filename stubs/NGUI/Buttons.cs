// Stand-in for NGUI: UIWidgetContainer, UIButtonColor and UIButton. A button only remembers whether
// it is enabled; taps are played by calling the handler (see the start's `press` command).
using UnityEngine;

/// <summary>Base of the NGUI components that hold widgets (buttons, grids, tables, popups).</summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>Base of UIButton (in NGUI it tints the button per state; nothing is drawn here).</summary>
public class UIButtonColor : UIWidgetContainer
{
}

/// <summary>A button. <see cref="isEnabled"/> is false while the game has switched it off.</summary>
public class UIButton : UIButtonColor
{
    [SerializeField] bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }
}
