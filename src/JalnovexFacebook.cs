/*
 * Wraps the Facebook SDK's init, login, feed dialog and Graph API calls behind a lazily created
 * component, and each operation reports a single bool through a callback the caller supplies. Each
 * request stores its callback in a field for that operation and passes a private handler to the
 * SDK. The handler logs the outcome and invokes the stored callback if one is set. ShareAction
 * chains the steps: initialize if needed, log in if needed, then post the feed through the Graph
 * API. Because each operation keeps only one stored callback, starting a second request of the
 * same kind before the first answers replaces the first caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class JalnovexFacebook : MonoBehaviour
{
    [SerializeField]
    private string defaultPermission = "publish_actions";
    /// <summary>
    /// Set only when the SDK reports init complete; it stops Initialize from calling FB.Init a
    /// second time.
    /// </summary>
    private bool isInit;
    /// <summary>
    /// Holds the last feed handed to ShareAction, Feed or FeedAPI; ShareAction's deferred lambdas
    /// read it from here.
    /// </summary>
    private FacebookFeed postFeed;
    private Action initCallback;
    private Action<bool> loginCallback;
    private Action<bool> feedCallback;
    private Action<bool> feedAPICallback;
    private Action<bool> shareActionCallback;
    private Action<bool> apiCallback;
    private Dictionary<string, string> apiCache;

    private static JalnovexFacebook _instance = null;
    public static JalnovexFacebook Instance {
        get { return RequestInstance(); }
        set { _instance = value; }
    }

    /// <summary>
    /// When no instance is registered, this creates a new GameObject carrying the component, so the
    /// getter always yields one.
    /// </summary>
    private static JalnovexFacebook RequestInstance()
    {
        if (_instance == null)
        {            
            GameObject containObject = new GameObject { name = "JalnovexFacebook" };
            _instance = containObject.AddComponent<JalnovexFacebook>();        
        }        

        return _instance;
    }

    void Awake()
    {
        // An instance placed in the scene registers itself unless another one already has; a later
        // duplicate stays alive but is not the one Instance returns.
        if (!_instance)
            _instance = this;
    }

    private void Start()
    {
        Initialize();
    }

    public void Initialize(Action callback = null)
    {
        Debug.Log("JalnovexFacebook|Initialize" + "|isInit: " + isInit);
        // Once initialized, this returns without invoking the new callback, so a continuation
        // passed at that point never runs.
        if (isInit)
        {
            return;
        }

        FB.Init(OnInitializeCompete, OnGameHide);
        initCallback = callback;
    }

    private void OnInitializeCompete()
    {
        Debug.Log("JalnovexFacebook|OnInitializeCompete");
        enabled = true;
        isInit = true;
        if (initCallback != null)
        {
            initCallback();
        }
    }

    private void OnGameHide(bool isGameShown)
    {
        Debug.Log("JalnovexFacebook|OnGameHide" + "|isGameShown: " + isGameShown);
    }

    /// <summary>
    /// Login Facebook
    /// </summary>
    /// <param name="callback">Callback function, contains 1 param, is login success or not</param>
    /// <param name="permission">Access Token Permission when login</param>
    public void Login(Action<bool> callback = null, string permission = "")
    {
        if (!string.IsNullOrEmpty(permission))
        {
            defaultPermission = permission;
        }
        Debug.Log("JalnovexFacebook|Login" + "|defaultPermission: " + (defaultPermission));
        FB.Login(defaultPermission, LoginCallback);
        loginCallback = callback;
    }

    public void Logout()
    {
        Debug.Log("JalnovexFacebook|Logout");
        FB.Logout();
    }

    private void LoginCallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|LoginCallback");

        // There are three outcomes: an SDK error, a finished call that left no session, or a live
        // session. Only the last reports true, and it then also logs an app activation.
        if (result.Error != null)
        {
            Debug.Log("JalnovexFacebook|LoginCallback|Failed" + "|result.Error: " + result.Error);
            if (loginCallback != null)
            {
                loginCallback(false);
            }
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("JalnovexFacebook|LoginCallback|Failed to login");
            if (loginCallback != null)
            {
                loginCallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|LoginCallback|Success");
            if (loginCallback != null)
            {
                loginCallback(true);
            }
            PublishInstall();
        }
    }

    public void PublishInstall()
    {
        Debug.Log("JalnovexFacebook|PublishInstall");
        FB.ActivateApp();
    }

    /// <summary>
    /// Share Action to greeting
    /// </summary>
    /// <param name="feed">feed data format is FacebookFeed struct</param>
    /// <param name="callback">Callback function, contains 1 param, is share success or not</param>
    public void ShareAction(FacebookFeed feed, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|AllFeed");
        // The feed and callback are kept in fields because the lambdas below run later, after init
        // or login finishes.
        postFeed = feed;
        shareActionCallback = callback;

        if (!isInit)
        {
            // When not yet initialized, the chain is init, then login if there is no session, then
            // the post; a failed login reports false and skips the post.
            Initialize(() =>
            {
                if (!FB.IsLoggedIn)
                {
                    Login((isLoginSuccess) =>
                    {
                        if (isLoginSuccess)
                        {
                            FeedAPI(postFeed, shareActionCallback);
                        }
                        else if (shareActionCallback != null)
                        {
                            shareActionCallback(false);
                        }
                    }, string.Empty);
                }
                else
                {
                    FeedAPI(postFeed, shareActionCallback);
                }
            });
        }
        else
        {
            // This is the same login-then-post chain, without the init step.
            if (!FB.IsLoggedIn)
            {
                Login((isLoginSuccess) =>
                {
                    if (isLoginSuccess)
                    {
                        FeedAPI(postFeed, shareActionCallback);
                    }
                    else if (shareActionCallback != null)
                    {
                        shareActionCallback(false);
                    }
                }, string.Empty);
            }
            else
            {
                FeedAPI(postFeed, shareActionCallback);
            }

        }
    }

    /// <summary>
    /// Handle facebook feed
    /// </summary>
    /// <param name="feed">feed format is FacebookFeed struct</param>
    /// <param name="callback">Callback function, contains 1 param, is feed success or not</param>
    public void Feed(FacebookFeed feed, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|Feed");
        feedCallback = callback;
        postFeed = feed;

        // Opens the SDK's feed dialog instead of posting directly; the struct fields map to the
        // dialog's caption, name, description, picture and link.
        FB.Feed(
            linkCaption: postFeed.caption,
            linkName: postFeed.header,
            linkDescription: postFeed.description,            
            picture: postFeed.picture,
            link: postFeed.url,                        
            callback: FeedCallback);
    }

    void FeedCallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|FeedCallback");
        // Unlike LoginCallback, an empty error string also counts as success here; only a
        // non-empty error reports false.
        if (result.Error != "" && result.Error != null)
        {
            Debug.Log("JalnovexFacebook|FeedCallback|Failed" + "|result.Error: " + result.Error);
            if (feedCallback != null)
            {
                feedCallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|FeedCallback|Success");
            if (feedCallback != null)
            {
                feedCallback(true);
            }
        }
    }

    /// <summary>
    /// Handle facebook API
    /// </summary>
    /// <param name="query">query</param>
    /// <param name="form">form</param>
    /// <param name="callback">Callback function, contains 1 param, is handing success or not</param>
    public void API(string query, WWWForm form, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|API");
        apiCallback = callback;
        // Always sends a GET, with the form passed along as the request parameters.
        FB.API(query, HttpMethod.GET, APICallback, form);
    }

    void APICallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|APICallback");
        if (result.Error != "" && result.Error != null)
        {
            Debug.Log("JalnovexFacebook|APICallback|Failed" + "|result.Error: " + result.Error);
            if (apiCallback != null)
            {
                apiCallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|APICallback|Success");

            if (apiCallback != null)
            {
                apiCallback(true);
            }

        }
    }

    /// <summary>
    /// Handle facebook feed API
    /// </summary>
    /// <param name="feed">feed data format is FacebookFeed struct</param>
    /// <param name="callback">Callback function, contains 1 param, is feed success or not</param>
    public void FeedAPI(FacebookFeed feed, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|FeedAPI");
        feedAPICallback = callback;
        postFeed = feed;

        WWWForm wwwForm = new WWWForm();
        // The field names follow the feed endpoint's parameters, so url becomes link and header
        // becomes name.
        wwwForm.AddField("link", postFeed.url);
        wwwForm.AddField("name", postFeed.header);
        wwwForm.AddField("caption", postFeed.caption);
        wwwForm.AddField("description", postFeed.description);
        wwwForm.AddField("picture", postFeed.picture);
        // Adds one action link pointing at the picture URL, written as a JSON-like array with
        // single quotes.
        wwwForm.AddField("actions", "[{'name':'picture','link':'" + feed.picture + "'}]");
        // Posts as the logged-in user, so it needs a session that holds a publishing permission
        // such as the default one.
        FB.API("/me/feed", HttpMethod.POST, FeedAPICallback, wwwForm);
    }

    private void FeedAPICallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|FeedAPICallback");
        if (result.Error != "" && result.Error != null)
        {
            Debug.Log("JalnovexFacebook|FeedAPICallback|Failed" + "|result.Error: " + result.Error);
            if (feedAPICallback != null)
            {
                feedAPICallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|FeedAPICallback|Success");
            if (feedAPICallback != null)
            {
                feedAPICallback(true);
            }
        }
    }

    /// <summary>
    /// A plain value type carrying one post; all five strings are passed on unchanged to the dialog
    /// or the form.
    /// </summary>
    public struct FacebookFeed
    {
        public string url;
        public string header;
        public string caption;
        public string description;
        public string picture;
    }
}
