// Stand-in for NGUI: UIPopupList (a drop-down of strings) and EventDelegate (its change callbacks).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback kept in a list such as UIPopupList.onChange.</summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Adds callback to list unless it is already there; returns its entry.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
            return null;
        foreach (EventDelegate d in list)
        {
            if (d != null && callback.Equals(d.mCallback))
                return d;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>Runs every callback in list, in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d != null)
                d.Execute();
        }
    }

    public void Execute()
    {
        if (mCallback != null)
            mCallback();
    }
}

/// <summary>
/// A list of choices (<see cref="items"/>) with a selected <see cref="value"/>. Setting value (as a
/// pick does) runs <see cref="onChange"/> with <see cref="current"/> pointing at this list.
/// </summary>
public class UIPopupList : UIWidgetContainer
{
    /// <summary>The popup whose onChange callbacks are running (null otherwise).</summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;
            UIPopupList previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }
}
