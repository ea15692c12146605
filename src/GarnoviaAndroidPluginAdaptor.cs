/*
 * Bridges Unity to a static Java class on Android for three jobs: checking the automatic time
 * setting, watching for manual time changes, and scheduling or cancelling local notifications.
 * Each public call builds a fresh AndroidJavaClass for the package and calls a static Java method,
 * passing the Activity that GetContext fetches. The time-setting calls also pass this GameObject's
 * name and store a C# delegate. The private methods in the callback region are not called from any
 * C# here; they only forward to whichever delegate was stored last. Awake must run before other
 * scripts use the static instance.
 */
using System;
using UnityEngine;

/// <summary>
/// 기존 안드로이드플러그인 이름을 사용합니다
/// 자동 시간설정, 이벤트불가 관련 기능이나 푸쉬
/// </summary>
public class GarnoviaAndroidPluginAdaptor : MonoBehaviour
{
    private const string classPackage = "com.garnovia.androidplugin.GarnoviaActivity";

    private AndroidJavaObject currentActivity;
    private AndroidJavaObject pluginClass;

    /// <summary>
    /// Each Awake overwrites this, so with several components the last one to wake wins; it is null
    /// until one has woken.
    /// </summary>
    public static GarnoviaAndroidPluginAdaptor instance;

    /// <summary>
    /// Only one delegate is kept per kind, so a second registration silently replaces the first.
    /// </summary>
    private System.Action timeSettingChangedCallbackDelegate;
    private System.Action<bool> automaticTimeSettingCallbackDelegate;

    private GarnoviaAndroidPluginAdaptor()
    {
    }

    private void Awake()
    {

        instance = this;
        Debug.Log("TimeCheatingPluginAdaptor calling Start()");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        pluginClass = new AndroidJavaClass(classPackage);

    }
    /// <summary>
    /// 자동 시간설정 켜져있는지 확인
    /// </summary>
    /// <param name="_callback"></param>
    public void CheckAutomaticTimeSetting(System.Action<bool> _callback)
    {
        // Stored before the Java call, and a later check replaces it, so only the newest caller
        // hears the result.
        automaticTimeSettingCallbackDelegate = _callback;
        Debug.Log("CheckAutomaticTimeSetting() called");

        pluginClass = new AndroidJavaClass(classPackage);
        // this.name is the GameObject name, which Unity's UnitySendMessage needs to reach a method
        // on this object by its name.
        pluginClass.CallStatic("IsAutomaticTimeSetting", GetContext(), this.name);
    }
    /// <summary>
    /// 콜백으로 설정 변경 확인
    /// </summary>
    public void StartCheckTimeSettingChanged(System.Action _callback)
    {
        // Replaces any earlier change listener.
        timeSettingChangedCallbackDelegate = _callback;
        Debug.Log("StartCheckTimeSettingChanged() called");
        pluginClass = new AndroidJavaClass(classPackage);
        pluginClass.CallStatic("SetTimeSettingChangesCallback", GetContext(), this.name);
    }
    /// <summary>
    /// 콜백으로 설정 변경 확인 해제
    /// </summary>
    public void StopCheckTimeSettingChanged()
    {
        Debug.Log("StopCheckTimeSettingChanged() called");
        pluginClass = new AndroidJavaClass(classPackage);
        // The stored timeSettingChangedCallbackDelegate is left in place, so a later
        // TimeSettingManuallyChanged still invokes it.
        pluginClass.CallStatic("RemoveTimeSettingChangesCallback", GetContext(), this.name);
    }
    /// <summary>
    /// 푸쉬알림 예약
    /// </summary>
    /// <param name="_requestCode">예약번호, 값이 겹치면 이전에 예약된거 알아서 날림</param>
    /// <param name="_seconds">현재부터 N초후에 알림</param>
    /// <param name="_title">알림제목</param>
    /// <param name="_text">알림텍스트</param>
    public void SetPendingNotificationBySeconds(int _requestCode, int _seconds, string _title, string _text, bool _isRetention)
    {
        Debug.Log("SetPendingNotificationBySeconds() called");
        pluginClass = new AndroidJavaClass(classPackage);
        // Java receives the flag as an int: true becomes 1, false becomes 0.
        pluginClass.CallStatic("SetPendingNotificationBySeconds", GetContext(), _requestCode, _seconds, _title, _text, _isRetention == true ? 1 : 0);
    }
    /// <summary>
    /// 같은 requestcode로 알림이 등록되어있으면 취소함
    /// </summary>
    /// <param name="_requestCode"></param>
    public void ClearPendingNotification(int _requestCode)
    {
        Debug.Log("ClearPendingNotification() called");
        pluginClass = new AndroidJavaClass(classPackage);
        pluginClass.CallStatic("ClearPendingNotification", GetContext(), _requestCode);
    }




    #region #재할당된 콜백#
    /// <summary>
    /// Takes no arguments and reports true through the delegate; nothing happens if
    /// CheckAutomaticTimeSetting has not stored one.
    /// </summary>
    private void AutomaticTimeSettingIsEnabled()
    {
        Debug.Log("AutomaticTimeSettingIsEnabled() called: " + (automaticTimeSettingCallbackDelegate != null));
        if (automaticTimeSettingCallbackDelegate != null)
        {
            automaticTimeSettingCallbackDelegate(true);
        }
    }
    private void AutomaticTimeSettingIsDisabled()
    {
        Debug.Log("AutomaticTimeSettingIsDisabled() called: " + (automaticTimeSettingCallbackDelegate != null));
        if (automaticTimeSettingCallbackDelegate != null)
        {
            automaticTimeSettingCallbackDelegate(false);
        }
    }
    /// <summary>
    /// Forwards no value, unlike the two above; it uses the delegate from the latest
    /// StartCheckTimeSettingChanged.
    /// </summary>
    private void TimeSettingManuallyChanged()
    {
        Debug.Log("TimeSettingManuallyChanged() called: " + (timeSettingChangedCallbackDelegate != null));
        if (timeSettingChangedCallbackDelegate != null)
        {
            timeSettingChangedCallbackDelegate();
        }
    }

    /// <summary>
    /// Fetches the current Activity on every call.
    /// </summary>
    public AndroidJavaObject GetContext()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    #endregion
}
