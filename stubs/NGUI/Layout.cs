// Stand-in for NGUI: the layout containers UIGrid, UITable and UIWrapContent. They really move their
// children (Transform.localPosition), so the positions the game and the tests read back are the
// laid-out ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays its active children out in equal cells, in child order: along a row (Horizontal: x grows)
/// or a column (Vertical: y falls), starting a new line after <see cref="maxPerLine"/> cells
/// (0 = one line). The first cell is at the grid's origin. Like NGUI's grid it also lays itself
/// out once when it starts. Stand-in extras (set by the scene): arrangement, cellWidth,
/// cellHeight, maxPerLine.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;

    void Start()
    {
        Reposition();
    }

    /// <summary>Puts every active child in its cell now.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;

            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            float x, y;
            if (arrangement == Arrangement.Horizontal)
            {
                x = along * cellWidth;
                y = -line * cellHeight;
            }
            else
            {
                x = line * cellWidth;
                y = -along * cellHeight;
            }
            child.localPosition = new Vector3(x, y, child.localPosition.z);
            i++;
        }
    }
}

/// <summary>
/// Stacks its active children top to bottom, in child order, each as tall as the widgets it holds
/// (the UIWidget width/height rectangles under it), with <see cref="padding"/>.y between rows. The
/// first row's top edge is at the table's origin; each child's origin sits at x = 0. Setting
/// <see cref="repositionNow"/> asks for a layout on the table's next Update, which then clears the
/// flag. Tables nested in a child that are still waiting are laid out first, so the child's size
/// is final when it is measured. Stand-in extra (set by the scene): padding.
/// </summary>
public class UITable : UIWidgetContainer
{
    public bool repositionNow = false;
    public Vector2 padding = Vector2.zero;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>Lays the active children out now.</summary>
    public void Reposition()
    {
        float top = 0f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;

            foreach (UITable nested in child.GetComponentsInChildren<UITable>())
            {
                if (nested != this && nested.repositionNow)
                {
                    nested.repositionNow = false;
                    nested.Reposition();
                }
            }

            float minY, maxY;
            if (!NGUIHelpers.MeasureHeight(child, out minY, out maxY))
            {
                minY = 0f;
                maxY = 0f;
            }
            child.localPosition = new Vector3(0f, top - maxY, child.localPosition.z);
            top -= (maxY - minY) + padding.y;
        }
    }
}

/// <summary>
/// Keeps a scroll view's items in a row (or column) <see cref="itemSize"/> apart and wraps them
/// around the view's centre, so the list scrolls endlessly: an item more than half the row's
/// length away from the centre is moved to the other end. The axis is the parent scroll view's
/// movement (horizontal without one). It wraps again by itself whenever the scroll view has moved.
/// Stand-in extra (set by the scene): itemSize.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;

    Vector3 mLastScrollPosition;
    bool mWrapped;

    /// <summary>Orders the children by their position along the axis and puts them itemSize apart from the origin.</summary>
    public void SortBasedOnScrollMovement()
    {
        bool horizontal = IsHorizontal();
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            children.Add(child);

        // OrderBy is stable: children at the same place keep their child order.
        List<Transform> sorted = horizontal
            ? children.OrderBy(t => t.localPosition.x).ToList()
            : children.OrderByDescending(t => t.localPosition.y).ToList();

        for (int i = 0; i < sorted.Count; i++)
        {
            Transform t = sorted[i];
            float z = t.localPosition.z;
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, z) : new Vector3(0f, -i * itemSize, z);
        }
    }

    /// <summary>Moves every child that lies more than half the row away from the view's centre to the other end.</summary>
    public void WrapContent()
    {
        UIScrollView scroll = NGUIHelpers.FindInParents<UIScrollView>(transform);
        bool horizontal = IsHorizontal();
        int count = transform.childCount;
        if (count > 0)
        {
            float extents = itemSize * count * 0.5f;
            float span = extents * 2f;
            Vector3 centre = NGUIHelpers.ViewCentreIn(scroll, transform);

            foreach (Transform child in transform)
            {
                Vector3 p = child.localPosition;
                if (horizontal)
                {
                    while (p.x - centre.x > extents) p.x -= span;
                    while (p.x - centre.x < -extents) p.x += span;
                }
                else
                {
                    while (p.y - centre.y > extents) p.y -= span;
                    while (p.y - centre.y < -extents) p.y += span;
                }
                child.localPosition = p;
            }
        }

        if (scroll != null)
            mLastScrollPosition = scroll.transform.localPosition;
        mWrapped = true;
    }

    void Update()
    {
        if (!mWrapped)
            return;
        UIScrollView scroll = NGUIHelpers.FindInParents<UIScrollView>(transform);
        if (scroll != null && scroll.transform.localPosition != mLastScrollPosition)
            WrapContent();
    }

    bool IsHorizontal()
    {
        UIScrollView scroll = NGUIHelpers.FindInParents<UIScrollView>(transform);
        return scroll == null || scroll.movement == UIScrollView.Movement.Horizontal;
    }
}
