using UnityEngine;

/// <summary>
/// CurrentFont is the Chinese font while CHINISE_LANGUAJE is 1, else the default one.
/// </summary>
public class FontManager : MonoBehaviour {
    public Font DefaultFont;
    public Font ChineseFont;
    public Font CurrentFont;

    void Awake() {
        CheckFont();
    }

    public void CheckFont() {
        if (PlayerPrefs.GetInt("CHINISE_LANGUAJE", 0) == 1) {
            CurrentFont = ChineseFont;
        }
        else {
            CurrentFont = DefaultFont;
        }
    }
}
