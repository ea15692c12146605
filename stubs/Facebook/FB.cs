// Stand-in for the Facebook SDK (Unity SDK 6.x API: FB, FBResult, the callback delegates and
// Facebook.HttpMethod): a plain sign-in and sharing stand-in. Init completes, Login signs the user
// in, and every post (API query/form, Feed fields) is written to the log. Answers come on a later
// frame, as the SDK's do, and carry no error.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;

namespace Facebook
{
    /// <summary>The HTTP method of a Graph API call.</summary>
    public enum HttpMethod
    {
        GET,
        POST
    }
}

/// <summary>Called when FB.Init has completed.</summary>
public delegate void InitDelegate();

/// <summary>Called when the SDK hides or shows the game (isUnityShown false while a dialog covers it).</summary>
public delegate void HideUnityDelegate(bool isUnityShown);

/// <summary>Called with the answer to a Login, API or Feed call.</summary>
public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a call: <see cref="Error"/> is null when it succeeded.</summary>
public class FBResult
{
    public FBResult(string error)
    {
        Error = error;
    }

    public string Error { get; private set; }
}

/// <summary>
/// The SDK's entry points. The session (IsLoggedIn) lives as long as the engine's objects do: after
/// the engine is reset (a fresh scene) the user is signed out again. Log lines start with "FB.".
/// </summary>
public static class FB
{
    static bool loggedIn;
    static string grantedScope = string.Empty;
    static FBAnswers answers;
    static bool answersMade;

    public static bool IsLoggedIn
    {
        get
        {
            CheckSession();
            return loggedIn;
        }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        CheckSession();
        Debug.Log("FB.Init");
        Answer(() =>
        {
            if (onInitComplete != null)
                onInitComplete();
        });
    }

    /// <summary>Signs the user in with the asked permission(s); the answer has no error and IsLoggedIn is true.</summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        CheckSession();
        Debug.Log("FB.Login | scope=" + scope);
        Answer(() =>
        {
            loggedIn = true;
            grantedScope = scope ?? string.Empty;
            Debug.Log("FB.Login | logged in | scope=" + grantedScope);
            if (callback != null)
                callback(new FBResult(null));
        });
    }

    public static void Logout()
    {
        CheckSession();
        Debug.Log("FB.Logout");
        loggedIn = false;
        grantedScope = string.Empty;
    }

    public static void ActivateApp()
    {
        CheckSession();
        Debug.Log("FB.ActivateApp");
    }

    /// <summary>Logs "FB.API | METHOD query | field=value | ..." (the form's fields, decoded) and answers without error.</summary>
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
    {
        CheckSession();
        var line = new StringBuilder("FB.API | ").Append(method).Append(' ').Append(query);
        if (formData != null)
        {
            byte[] data = formData.data;
            string encoded = data != null ? Encoding.UTF8.GetString(data) : string.Empty;
            foreach (string pair in encoded.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                line.Append(" | ").Append(WebUtility.UrlDecode(name)).Append('=').Append(WebUtility.UrlDecode(value));
            }
        }
        Debug.Log(line.ToString());
        Answer(() =>
        {
            if (callback != null)
                callback(new FBResult(null));
        });
    }

    /// <summary>Logs "FB.Feed | link=... | name=... | caption=... | description=... | picture=..." and answers without error.</summary>
    public static void Feed(
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        FacebookDelegate callback = null)
    {
        CheckSession();
        Debug.Log("FB.Feed | link=" + link + " | name=" + linkName + " | caption=" + linkCaption
            + " | description=" + linkDescription + " | picture=" + picture);
        Answer(() =>
        {
            if (callback != null)
                callback(new FBResult(null));
        });
    }

    /// <summary>A reset engine destroyed the object that carries the answers: the old session is gone.</summary>
    static void CheckSession()
    {
        if (answersMade && answers == null)
        {
            answersMade = false;
            answers = null;
            loggedIn = false;
            grantedScope = string.Empty;
        }
    }

    static void Answer(Action answer)
    {
        if (answers == null)
        {
            GameObject go = new GameObject("FB");
            answers = go.AddComponent<FBAnswers>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            answersMade = true;
        }
        answers.pending.Enqueue(answer);
    }
}

/// <summary>Delivers FB's answers on a later frame (its Update), in the order the calls were made.</summary>
sealed class FBAnswers : MonoBehaviour
{
    internal readonly Queue<Action> pending = new Queue<Action>();

    void Update()
    {
        // Only the answers waiting at the start; those queued by a callback wait for the next frame.
        // If a callback throws, the rest stay queued for the next frame.
        int n = pending.Count;
        for (int i = 0; i < n && pending.Count > 0; i++)
        {
            Action answer = pending.Dequeue();
            answer();
        }
    }
}
