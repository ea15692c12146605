// Stand-in for the Chartboost ad service behind the game's JalnovexChartboost wrapper: the service
// cannot be had, so no ad is fetched or shown. An interstitial closes at once; a rewarded video is
// cached a frame after ForceCache and "watched" to completion in about a second of unscaled time.
// Every ad event is written to the log.
using UnityEngine;
using System;
using System.Collections;

public class JalnovexChartboost : MonoBehaviour
{
    /// <summary>How long a rewarded video "plays", in unscaled seconds.</summary>
    [SerializeField]
    private float videoDuration = 1.0f;

    public bool isInit;
    public bool isCacheVideoAds;

    public Action ActionCacheVideoAds;
    public Action ShowEvent;
    public Action HideEvent;

    private bool isCachingVideo;
    private bool isPlayingVideo;

    private static JalnovexChartboost _instance = null;
    public static JalnovexChartboost Instance {
        get { return RequestInstance(); }
    }

    private static JalnovexChartboost RequestInstance()
    {
        if (_instance == null)
        {
            GameObject containObject = new GameObject { name = "JalnovexChartboost" };
            _instance = containObject.AddComponent<JalnovexChartboost>();
            DontDestroyOnLoad(containObject);
        }

        return _instance;
    }

    void Awake()
    {
        if (!_instance)
            _instance = this;
    }

    void Start()
    {
        isInit = true;
        Debug.Log("JalnovexChartboost|Start|isInit: " + isInit);
    }

    /// <summary>
    /// Caches an interstitial (available at once) and a rewarded video, which becomes available
    /// on the next frame. A video already cached or being cached is not fetched again.
    /// </summary>
    public void ForceCache()
    {
        Debug.Log("JalnovexChartboost|ForceCache|CacheInterstitial");
        if (isCacheVideoAds || isCachingVideo || isPlayingVideo)
        {
            Debug.Log("JalnovexChartboost|ForceCache|CacheRewardedVideo|skipped" +
                      "|isCacheVideoAds: " + isCacheVideoAds + "|isCaching: " + isCachingVideo +
                      "|isPlaying: " + isPlayingVideo);
            return;
        }

        Debug.Log("JalnovexChartboost|ForceCache|CacheRewardedVideo");
        isCachingVideo = true;
        StartCoroutine(CacheVideo());
    }

    private IEnumerator CacheVideo()
    {
        yield return null;
        isCachingVideo = false;
        isCacheVideoAds = true;
        Debug.Log("JalnovexChartboost|DidCacheRewardedVideo");
        if (ActionCacheVideoAds != null)
        {
            ActionCacheVideoAds();
        }
    }

    /// <summary>
    /// Shows an interstitial, which closes at once: ShowEvent, HideEvent, then onClosed(true).
    /// </summary>
    public void ShowAds(Action<bool> onClosed)
    {
        Debug.Log("JalnovexChartboost|ShowAds|ShowInterstitial");
        if (ShowEvent != null)
        {
            ShowEvent();
        }
        Debug.Log("JalnovexChartboost|ShowAds|DidCloseInterstitial");
        if (HideEvent != null)
        {
            HideEvent();
        }
        if (onClosed != null)
        {
            onClosed(true);
        }
    }

    /// <summary>
    /// Plays the cached rewarded video: ShowEvent now; after about videoDuration seconds of
    /// unscaled time onRewarded, HideEvent and onClosed(true). The video is used up. Without a
    /// cached video: onClosed(false) at once and no events.
    /// </summary>
    public void ShowVideoAds(Action<bool> onClosed, Action onRewarded)
    {
        if (!isCacheVideoAds)
        {
            Debug.Log("JalnovexChartboost|ShowVideoAds|NoCachedRewardedVideo");
            if (onClosed != null)
            {
                onClosed(false);
            }
            return;
        }

        isCacheVideoAds = false;
        isPlayingVideo = true;
        Debug.Log("JalnovexChartboost|ShowVideoAds|ShowRewardedVideo");
        if (ShowEvent != null)
        {
            ShowEvent();
        }
        StartCoroutine(PlayVideo(onClosed, onRewarded));
    }

    private IEnumerator PlayVideo(Action<bool> onClosed, Action onRewarded)
    {
        float elapsed = 0f;
        do
        {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
        } while (elapsed < videoDuration);

        isPlayingVideo = false;
        Debug.Log("JalnovexChartboost|ShowVideoAds|DidCompleteRewardedVideo");
        if (onRewarded != null)
        {
            onRewarded();
        }
        Debug.Log("JalnovexChartboost|ShowVideoAds|DidCloseRewardedVideo");
        if (HideEvent != null)
        {
            HideEvent();
        }
        if (onClosed != null)
        {
            onClosed(true);
        }
    }
}
