// Stand-in for NGUI: scrolling (UIScrollView, UIDragScrollView, UICenterOnChild, SpringPanel). A
// scroll view scrolls by moving its own localPosition; SpringPanel really eases it to a target in
// unscaled time, and UICenterOnChild springs it so the nearest child sits in the middle of the view.
using UnityEngine;

/// <summary>
/// A scrolling area. It scrolls by moving its own transform (localPosition). Stand-in extras (set
/// by the scene when the defaults do not fit): <see cref="movement"/>, the scroll axis; and
/// <see cref="viewCentre"/>, the middle of the visible area as a point in the scroll view's
/// parent space — by default the scroll view's own localPosition when it is first asked for (at
/// its Start at the latest), i.e. the content's origin is in the middle before any scrolling.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical
    }

    public Movement movement = Movement.Horizontal;

    [SerializeField] Vector3 mViewCentre;
    [SerializeField] bool mHasViewCentre;

    public Vector3 viewCentre
    {
        get
        {
            if (!mHasViewCentre)
            {
                mViewCentre = transform.localPosition;
                mHasViewCentre = true;
            }
            return mViewCentre;
        }
        set
        {
            mViewCentre = value;
            mHasViewCentre = true;
        }
    }

    void Start()
    {
        Vector3 fix = viewCentre;
    }
}

/// <summary>Lets a drag on its object scroll <see cref="scrollView"/> (no drags are played here; it holds the link).</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>
/// Put on the object holding a scroll view's items (a child of the scroll view). Recenter finds
/// the active child nearest the view's centre and springs the scroll view (SpringPanel, along its
/// movement axis) so that child is centred; <see cref="centeredObject"/> is that child and
/// <see cref="onFinished"/> runs when the spring arrives. Stand-in extra: springStrength.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    /// <summary>The child the last Recenter centred (null before, or if there was none).</summary>
    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void Recenter()
    {
        UIScrollView scroll = NGUIHelpers.FindInParents<UIScrollView>(transform);
        if (scroll == null)
        {
            Debug.LogWarning("UICenterOnChild on " + name + ": no UIScrollView above it; nothing to centre.");
            return;
        }

        Transform scrollTransform = scroll.transform;
        Transform space = scrollTransform.parent;
        Vector3 centre = scroll.viewCentre;

        Transform nearest = null;
        Vector3 nearestPos = Vector3.zero;
        float best = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeInHierarchy)
                continue;
            Vector3 p = space != null ? space.InverseTransformPoint(child.position) : child.position;
            float dx = p.x - centre.x;
            float dy = p.y - centre.y;
            float d = dx * dx + dy * dy;
            if (d < best)
            {
                best = d;
                nearest = child;
                nearestPos = p;
            }
        }

        if (nearest == null)
        {
            mCenteredObject = null;
            return;
        }
        mCenteredObject = nearest.gameObject;

        Vector3 target = scrollTransform.localPosition;
        if (scroll.movement == UIScrollView.Movement.Horizontal)
            target.x += centre.x - nearestPos.x;
        else
            target.y += centre.y - nearestPos.y;

        SpringPanel.Begin(scroll.gameObject, target, springStrength).onFinished = onFinished;
    }
}

/// <summary>
/// Eases its object's localPosition toward <see cref="target"/> each frame in unscaled time (so it
/// also runs while the game is paused); on arrival it snaps to the target, switches itself off and
/// calls <see cref="onFinished"/> once.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Starts (or restarts) the spring on go toward pos; the caller sets onFinished on the result.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        Vector3 current = transform.localPosition;
        float factor = 1f - (float)System.Math.Exp(-strength * dt);
        Vector3 next = Vector3.Lerp(current, target, factor);

        if ((next - target).magnitude < 0.01f)
        {
            transform.localPosition = target;
            enabled = false;
            OnFinished done = onFinished;
            if (done != null)
                done();
        }
        else
        {
            transform.localPosition = next;
        }
    }
}

/// <summary>Stand-in helpers shared by the NGUI stand-ins.</summary>
static class NGUIHelpers
{
    /// <summary>The first T on t or above it.</summary>
    public static T FindInParents<T>(Transform t) where T : Component
    {
        while (t != null)
        {
            T c = t.GetComponent<T>();
            if (c != null)
                return c;
            t = t.parent;
        }
        return null;
    }

    /// <summary>The scroll view's centre expressed in the local space of t (t's origin without a scroll view).</summary>
    public static Vector3 ViewCentreIn(UIScrollView scroll, Transform t)
    {
        if (scroll == null)
            return Vector3.zero;
        Transform space = scroll.transform.parent;
        Vector3 world = space != null ? space.TransformPoint(scroll.viewCentre) : scroll.viewCentre;
        return t.InverseTransformPoint(world);
    }

    /// <summary>
    /// The vertical extent, in root's local space, of the active widgets under root (itself
    /// included). False when there are none.
    /// </summary>
    public static bool MeasureHeight(Transform root, out float minY, out float maxY)
    {
        minY = float.MaxValue;
        maxY = float.MinValue;
        bool any = false;
        foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
                continue;
            Transform wt = w.transform;
            float hw = w.width * 0.5f;
            float hh = w.height * 0.5f;
            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 local = new Vector3((corner & 1) == 0 ? -hw : hw, (corner & 2) == 0 ? -hh : hh, 0f);
                Vector3 p = root.InverseTransformPoint(wt.TransformPoint(local));
                if (p.y < minY) minY = p.y;
                if (p.y > maxY) maxY = p.y;
            }
            any = true;
        }
        if (!any)
        {
            minY = 0f;
            maxY = 0f;
        }
        return any;
    }
}
