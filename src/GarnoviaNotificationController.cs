/*
 * Schedules and cancels two kinds of local notification through the Android plugin adaptor, each
 * under its own fixed request code. Scheduling again under a code replaces the notice still
 * pending there. Start loads the localized title and text once and then sets isInit. Leaving the
 * app, by pause or quit, schedules a notice with freshly localized text
 * RETENTION_NOTIFICATION_DURATION seconds ahead. Every call goes through the adaptor's static
 * instance, so that instance has to exist first.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Scheduling goes through the static GarnoviaAndroidPluginAdaptor.instance, which is set in that
/// component's Awake.
/// </summary>
[RequireComponent(typeof(GarnoviaAndroidPluginAdaptor))]
public class GarnoviaNotificationController : MonoBehaviour
{
    public static GarnoviaNotificationController Instance;
    /// <summary>
    /// 101001 is shared by SetNotificationForNextText, SetNotification and the pause and quit
    /// notices, so any of them replaces another that is still pending.
    /// </summary>
    int NOTIFICATION_REQUEST_CODE = 101001;
    int RETENTION_NOTIFICATION_REQUEST_CODE = 101002;

    public bool isInit { get; private set; }
    /// <summary>
    /// Seconds from scheduling; with the default 5, a notice goes off five seconds after the app is
    /// left.
    /// </summary>
    public int RETENTION_NOTIFICATION_DURATION = 5;
   
    string NOTIFICATION_TITLE = string.Empty;
    string NOTIFICATION_TEXT = string.Empty;

    string RETENTATION_NOTIFICATION_TITLE = string.Empty;
    string RETENTATION_NOTIFICATION_TEXT = string.Empty;

    private void Awake()
    {
        // Only the first controller becomes Instance; pause and quit in any later controller are
        // routed to the first one.
        if (Instance == null)
        {
            Instance = this;
        }
        isInit = false;
    }

    void OnApplicationQuit()
    {
        Instance.SetNotification(GarnoviaLocalization.Get("NOTIFICATION_HEADER"), GarnoviaLocalization.Get("NOTIFICATION_DESCRIPTION"), RETENTION_NOTIFICATION_DURATION);
    }

    private void OnApplicationPause(bool pause)
    {
        // Only when the app is left, not when the player comes back.
        if (pause) Instance.SetNotification(GarnoviaLocalization.Get("NOTIFICATION_HEADER"), GarnoviaLocalization.Get("NOTIFICATION_DESCRIPTION"), RETENTION_NOTIFICATION_DURATION);
    }

    void Start()
    {
        NOTIFICATION_REQUEST_CODE = 101001;
        RETENTION_NOTIFICATION_REQUEST_CODE = 101002;
        // Text is read here once, so a later language switch does not change these fields; pause
        // and quit fetch their own text each time.
        NOTIFICATION_TITLE = RETENTATION_NOTIFICATION_TITLE = GarnoviaLocalization.Get("NOTIFICATION_HEADER");
        NOTIFICATION_TEXT = RETENTATION_NOTIFICATION_TEXT = GarnoviaLocalization.Get("NOTIFICATION_DESCRIPTION");
        isInit = true;
    }

    /// <summary>
    /// Only returns the current duration; nothing is reset.
    /// </summary>
    public int ResetNotificationDuration()
    {
        return RETENTION_NOTIFICATION_DURATION;
    }

    public void SetNotificationForNextText(int _seconds)
    {
        GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(NOTIFICATION_REQUEST_CODE, _seconds,
            NOTIFICATION_TITLE,
            NOTIFICATION_TEXT, false);
    }

    public void SetNotification(string title, string text, int time)
    {
        GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(NOTIFICATION_REQUEST_CODE, time,
            title,text, false);
    }


    public void SetNotificationForRetention()
    {
        // The retention flag reaches Java as 1, unlike the other schedules, which pass 0.
        GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(RETENTION_NOTIFICATION_REQUEST_CODE, RETENTION_NOTIFICATION_DURATION,
             RETENTATION_NOTIFICATION_TITLE,RETENTATION_NOTIFICATION_TEXT, true);
    }

    /// <summary>
    /// Cancels only the 101001 notice, which also covers the one set on pause or quit.
    /// </summary>
    public void ClearHeartNotification()
    {
        GarnoviaAndroidPluginAdaptor.instance.ClearPendingNotification(NOTIFICATION_REQUEST_CODE);
    }

    public void ClearRetentionNotification()
    {
        GarnoviaAndroidPluginAdaptor.instance.ClearPendingNotification(RETENTION_NOTIFICATION_REQUEST_CODE);
    }

    public void ClearAllNotification()
    {
        GarnoviaAndroidPluginAdaptor.instance.ClearPendingNotification(NOTIFICATION_REQUEST_CODE);
        GarnoviaAndroidPluginAdaptor.instance.ClearPendingNotification(RETENTION_NOTIFICATION_REQUEST_CODE);
    }

    

}
