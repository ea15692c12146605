/*
 * Editor helper, run from the component's context menu, that registers one more language on every
 * LocalizationKey in the open scene. The first command collects the keys. Either add command then
 * appends the language code, a font size and a font to each key's parallel arrays. The new entries
 * therefore share one index, which LocalizationKey.Set later uses to pick the font and size. The
 * two add commands differ only in the size taken from NGUI labels and in how the NGUI font is
 * chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationAdd : MonoBehaviour {

    public LanguageCode lang;
    public int defaultFontSize;
    public UIFont NGUIFont;
    public Font TTFont;
    public List<LocalizationKey> keyList = new List<LocalizationKey> ();

    [ContextMenu("Find all Localization Key")]
    public void FindAllLocalizationKey(){
        // Replaces any earlier list instead of merging, so keys removed from the scene drop out.
        keyList = new List<LocalizationKey>();
        // Only active objects in loaded scenes are returned.
        object[] keys = FindObjectsOfType (typeof(LocalizationKey));
        Debug.Log ("Find all Localization Key| Size: " + keys.Length);
        foreach (object o in keys) {
            keyList.Add((LocalizationKey) o);
        }
    }

    [ContextMenu("Add Type")]
    public void AddType(){
        // Nothing happens until keys have been collected.
        if (keyList == null || keyList.Count == 0)
            return;
        foreach (LocalizationKey key in keyList) {
            List<LanguageCode> languageList = new List<LanguageCode> ();
            // Each key's language, fontSize and font arrays must already exist, because their
            // Length is read directly.
            for (int i = 0; i < key.language.Length; i++) {
                languageList.Add(key.language[i]);
            }
            // Nothing checks for duplicates, so running the command twice adds the language twice;
            // Set matches the first entry, so the later duplicate is never used.
            languageList.Add (lang);
            key.language = languageList.ToArray();
            List<int> fontSizeList = new List<int> ();
            for (int i = 0; i < key.fontSize.Length; i++) {
                fontSizeList.Add(key.fontSize[i]);
            }
            if (key.isNGUI) {
                UILabel label = key.GetComponent<UILabel>();
                if (label != null){
                    fontSizeList.Add(label.fontSize);
                }else {
                    fontSizeList.Add(defaultFontSize);
                }
            } else {
                TextMesh textmesh = key.GetComponent<TextMesh>();
                if (textmesh != null) {
                    // Stored as characterSize times ten, truncated: 0.25 gives 2, which Set turns
                    // back into 0.2.
                    fontSizeList.Add((int)(textmesh.characterSize * 10));
                }else {
                    fontSizeList.Add(defaultFontSize);
                }
            }
            key.fontSize = fontSizeList.ToArray();
            if (key.isNGUI) {
                List<UIFont> fontList = new List<UIFont> ();
                bool pxl = false;
                UIFont matchFont = null;
                for (int i = 0; i < key.NGUIFont.Length; i++) {
                    fontList.Add(key.NGUIFont[i]);
                    // A font already named "pxl" on this key wins over the configured NGUIFont; if
                    // several match, the last one found is reused.
                    if (key.NGUIFont[i].name == "pxl") {
                        pxl = true;
                        matchFont = key.NGUIFont[i];
                    }
                }
                if (pxl)
                    fontList.Add(matchFont);
                else
                    fontList.Add(NGUIFont);
                key.NGUIFont = fontList.ToArray();
            } else {
                List<Font> fontList = new List<Font> ();
                for (int i = 0; i < key.TTFont.Length; i++) {
                    fontList.Add(key.TTFont[i]);
                }
                fontList.Add(TTFont);
                key.TTFont = fontList.ToArray();
            }
        }
    }

    [ContextMenu("Add Type 2")]
    public void AddTypeTwo(){
        if (keyList == null || keyList.Count == 0)
            return;
        foreach (LocalizationKey key in keyList) {
            List<LanguageCode> languageList = new List<LanguageCode> ();
            for (int i = 0; i < key.language.Length; i++) {
                languageList.Add(key.language[i]);
            }
            languageList.Add (lang);
            key.language = languageList.ToArray();
            List<int> fontSizeList = new List<int> ();
            for (int i = 0; i < key.fontSize.Length; i++) {
                fontSizeList.Add(key.fontSize[i]);
            }
            if (key.isNGUI) {
                UILabel label = key.GetComponent<UILabel>();
                if (label != null){
                    // Labels get a size four above their current one here; for example, 20 becomes
                    // 24.
                    fontSizeList.Add(label.fontSize + 4);
                }else {
                    fontSizeList.Add(defaultFontSize);
                }
            } else {
                TextMesh textmesh = key.GetComponent<TextMesh>();
                if (textmesh != null) {
                    fontSizeList.Add((int)(textmesh.characterSize * 10));
                }else {
                    fontSizeList.Add(defaultFontSize);
                }
            }
            key.fontSize = fontSizeList.ToArray();
            if (key.isNGUI) {
                List<UIFont> fontList = new List<UIFont> ();
                for (int i = 0; i < key.NGUIFont.Length; i++) {
                    fontList.Add(key.NGUIFont[i]);
                }
                // Unlike AddType, this always uses the configured NGUIFont.
                fontList.Add(NGUIFont);
                key.NGUIFont = fontList.ToArray();
            } else {
                List<Font> fontList = new List<Font> ();
                for (int i = 0; i < key.TTFont.Length; i++) {
                    fontList.Add(key.TTFont[i]);
                }
                fontList.Add(TTFont);
                key.TTFont = fontList.ToArray();
            }
        }
    }
}
