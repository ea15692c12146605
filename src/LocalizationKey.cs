/*
 * Applies a localized string to the NGUI label or TextMesh on the same object, choosing font and
 * size from parallel arrays indexed by language. The arrays language, fontSize and NGUIFont or
 * TTFont must line up by index. The text property reads or writes the displayed text directly,
 * bypassing localization.
 */
using UnityEngine;

public class LocalizationKey : MonoBehaviour {

    public LanguageCode[] language;
    public int[] fontSize;
    public bool isNGUI;

    public UIFont[] NGUIFont;
    public Font[] TTFont;

    public void Set(string key, params string[] param){
        string localizedString = GarnoviaLocalization.Get (key);
        LanguageCode languageCode = GarnoviaLocalization.CurrentLanguage;
        if (isNGUI) {

            UILabel uiLabel = GetComponent<UILabel>();
            // The first matching language wins; with no match, the label keeps its current font
            // and size but still gets the new text.
            for (int i = 0; i < language.Length; i++) {
                if (languageCode == language[i]){
                    uiLabel.bitmapFont = NGUIFont[i];
                    uiLabel.fontSize = fontSize[i];
                    break;
                }
            }

            // Formatting only happens when arguments are given, so braces in a string with no
            // arguments are shown as they are.
            if (param.Length > 0)
            {
                uiLabel.text = string.Format(localizedString, param);
            }
            else {
                uiLabel.text = localizedString;
            }
        } else {
            TextMesh textmesh = GetComponent<TextMesh>();
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            for (int i = 0; i < language.Length; i++) {
                if (languageCode == language[i]) {
                    textmesh.font = TTFont[i];
                    // Sizes are stored times ten, so 3 becomes a characterSize of 0.3.
                    textmesh.characterSize = (float)fontSize[i] / 10;
                    // The renderer's material is swapped as well, because a TextMesh draws with
                    // its font's material texture.
                    meshRenderer.material = TTFont[i].material;
                    break;
                }
            }

            if (param.Length > 0)
                textmesh.text = string.Format(localizedString, param);
            else
                textmesh.text = localizedString;
        }
    }

    public string text {
        get {
            if (isNGUI) {
                UILabel uiLabel = GetComponent<UILabel>();
                return uiLabel.text;
            } else {
                TextMesh textmesh = GetComponent<TextMesh>();
                return textmesh.text;
            }
        } set {
            if (isNGUI) {
                UILabel uiLabel = GetComponent<UILabel>();
                uiLabel.text = value;
            } else {
                TextMesh textmesh = GetComponent<TextMesh>();
                textmesh.text = value;
            }
        }
    }
}
