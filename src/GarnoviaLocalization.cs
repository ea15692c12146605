using System;
using UnityEngine;

/// <summary>
/// 다국어를 처리하는 클래스입니다.
/// </summary>
public class GarnoviaLocalization : MonoBehaviour
{
    /// <summary>
    /// 현재 언어를 저장합니다.
    /// </summary>
    public static LanguageCode CurrentLanguage = Language.CurrentLanguage();
    public static System.Action SwitchLanguageCallback = null;
    /// <summary>
    /// Language 클래스로부터 stringKey에 해당하는 번역값을 가져옵니다.
    /// </summary>
    /// <param name="stringKey">지역화 키</param>
    /// <param name="param">텍스트 치환용</param>
    public static string Get(string stringKey, params string[] param)
    {
        var res = Language.Get(stringKey);

        // A translation containing the marker "#!#" is returned as an empty string instead of
        // being shown.
        if (res.Contains("#!#"))
        {
            res = string.Empty;
        }
        else
        {
            res = res.Replace("\\n", "\n");
            res = res.Replace("#value", string.Empty);
            res = res.Replace("&#39;", "'");
            res = res.Replace("&apos;", "'");
            res = res.Replace("&quot;", "\"");
            res = res.Replace("&gt;", ">");
            res = res.Replace("&lt;", "<");
            // "&amp;" is decoded last, so "&amp;lt;" becomes "&lt;" and not "<".
            res = res.Replace("&amp;", "&");
        }


        // With parameters, {0}-style slots are filled, and a lone brace in the text makes
        // string.Format throw. Without parameters the text is returned as is.
        if (param.Length > 0)
            return string.Format(res, param);

        return res;
    }

    /// <summary>
    /// 지역화 언어를 변경합니다.
    /// </summary>
    /// <param name="lang">지역화 언어 타입</param>
    public static void SwitchLanguage(LanguageCode lang)
    {
        // The field is updated before the callback runs, so listeners that re-read text get the
        // new language.
        CurrentLanguage = lang;
        Language.SwitchLanguage(lang);
        if (SwitchLanguageCallback != null)
        {
            SwitchLanguageCallback.Invoke();
        }
    }
}
