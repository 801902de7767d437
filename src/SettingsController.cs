/*
 * Runs the settings panel. Start reads each toggle preference, paints its button, picks or detects
 * the interface language, and then hides the canvas. Each toggle stores 0 for on, shown blue, and
 * 1 for off, shown gray, and it updates memory, sprite and PlayerPrefs together. The music and
 * Google Play toggles also act at once, on the persistent MusicGame player and on game-services
 * sign-in or sign-out. The language is either the saved index into Flags or, when none is saved,
 * matched from the device language; Idioma cycles through Flags and saves the choice.
 */
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class SettingsController : MonoBehaviour {
    public GameObject SettingsCanvas;

    public Sprite BlueSprite;
    public Sprite GraySprite;

    public GameObject MusicGO;
    public GameObject SFXGO;
    public GameObject AdviceGO;
    public GameObject TutorialGO;
    public GameObject HapticGO;
    public GameObject GooglePlayGO;
    public GameObject LanguageGO;

    public GameObject Empty;
    /// <summary>
    /// Ordered language flags; a saved Language value and _idiomPress are both positions in this
    /// array.
    /// </summary>
    public GameObject[] Flags;

    public Sprite GoogleOn;
    public Sprite GoogleOff;

    public Text txt_Idiom;

    public AudioSource Click;
    public GameObject Bnt_Back;

    private int _musicPress;
    private int _sfxPress;
    private int _advicePress;
    private int _tutorialPress;
    private int _hapticPress;
    private int _googlePlayPress;

    /// <summary>
    /// Holds -1 only until SetLanguage resolves it to a position in Flags.
    /// </summary>
    private int _idiomPress;

    private Sprite normalSprite;

    private GameObject Game;
    private GameObject MainTitle;

    private static float DEPEND_W = 1125;
    private static float DEPEND_H = 2436;

    private GameObject FontManagerGO;
    private FontManager fontManager;

    // Use this for initialization
    void Start() {
        // The haptic button is hidden here and nothing in this class shows it again, though its
        // state is still loaded and painted below.
        HapticGO.SetActive(false);
        Empty.SetActive(true);

        GooglePlayGO.SetActive(true);

        // Found by name, so objects named Game, _MainTitleScreenController and _FontManager must
        // exist; a missing _FontManager makes the next line throw.
        Game = GameObject.Find("Game");
        MainTitle = GameObject.Find("_MainTitleScreenController");

        FontManagerGO = GameObject.Find("_FontManager");
        fontManager = FontManagerGO.GetComponent<FontManager>();

        _musicPress = PlayerPrefs.GetInt("Music", 0);
        _sfxPress = PlayerPrefs.GetInt("SFX", 0);
        _advicePress = PlayerPrefs.GetInt("Advice", 0);
        _tutorialPress = PlayerPrefs.GetInt("Tutorial", 0);
        _hapticPress = PlayerPrefs.GetInt("Haptic", 0);
        _googlePlayPress = PlayerPrefs.GetInt("GooglePlay", 0);

        // -1 means no language was ever saved, which sends SetLanguage down its detection path.
        _idiomPress = PlayerPrefs.GetInt("Language", -1);

        SetImage(MusicGO, _musicPress);
        SetImage(SFXGO, _sfxPress);
        SetImage(AdviceGO, _advicePress);
        SetImage(TutorialGO, _tutorialPress);
        SetImage(HapticGO, _hapticPress);
        SetGoogle(_googlePlayPress);

        SetLanguage(_idiomPress);

        CheckIphoneX();

        // Runs last, after every button and the language were set up while the canvas was still
        // active.
        SettingsCanvas.SetActive(false);
    }

    private void CheckIphoneX() {
        int W = Screen.width;
        int H = Screen.height;

        // Both sizes must match exactly; any other size, including the rotated 2436 by 1125,
        // leaves the back button where it is.
        if (DEPEND_W == W && DEPEND_H == H) {
            Bnt_Back.transform.localPosition = new Vector3(10, -30, 0);
        }
    }

    private void SetGoogle(int _googlePlayPress) {

        // Google Play uses its own on and off sprites on the first child rather than the blue and
        // gray ones.
        if (_googlePlayPress == 0) {
            GooglePlayGO.transform.GetChild(0).GetComponent<Image>().sprite = GoogleOn;
        }
        else {
            GooglePlayGO.transform.GetChild(0).GetComponent<Image>().sprite = GoogleOff;
        }
    }

    private void SetLanguage(int _idiomPress) {
        if (_idiomPress == -1) {
            Dictionary<string, LanguageObject> DictLanguages = new Dictionary<string, LanguageObject>();

            for (int i = 0; i < Flags.Length; ++i) {
                LanguageObject language = Flags[i].GetComponent<LanguageObject>();
                // Dictionary.Add throws on a duplicate key, so every NameLanguage in Flags must be
                // distinct and must differ from the Chinese alias.
                DictLanguages.Add(language.NameLanguage, language);

                // The simplified Chinese flag is also registered under the generic Chinese name, so
                // a device reporting plain Chinese still finds a flag.
                if (language.SystemLanguageInt == (int)SystemLanguage.ChineseSimplified) {
                    DictLanguages.Add(SystemLanguage.Chinese.ToString(), language);
                }
            }

            
            // Chequea si el Lenguaje existe
            if (DictLanguages.ContainsKey(Application.systemLanguage.ToString())) {
                // The lookup uses the SystemLanguage enum name, so a flag is found only when its
                // NameLanguage spells that name exactly.
                LanguageObject LanguageObj = DictLanguages[Application.systemLanguage.ToString()];

                LanguageGO.GetComponent<Image>().sprite = LanguageObj.Flag;
                
                EpicTranslator.SetTargetLanguage((SystemLanguage)LanguageObj.SystemLanguageInt);

                // Idioma treats this value as a position in Flags. The detected choice is never
                // saved, so detection repeats on each Start until the user picks a language.
                this._idiomPress = LanguageObj.Count;

                CheckChinise(LanguageObj.SystemLanguageInt);

                fontManager.CheckFont();
            }
            else {
                // An unknown device language falls back to the first flag, and -1 + 1 gives the
                // matching index 0; neither CheckChinise nor CheckFont runs on this path.
                LanguageObject _LanguageObj = Flags[0].GetComponent<LanguageObject>();
                LanguageGO.GetComponent<Image>().sprite = _LanguageObj.Flag;

                EpicTranslator.SetTargetLanguage((SystemLanguage)_LanguageObj.SystemLanguageInt);
                this._idiomPress = this._idiomPress + 1;
            }

        }
        else {
            // Asigna el Lenguaje Elegido
            LanguageObject LanguageObj = Flags[_idiomPress].GetComponent<LanguageObject>();
            // The saved index is used as is and must still fall within Flags; CHINISE_LANGUAJE is
            // not rewritten here and keeps its stored value.
            LanguageGO.GetComponent<Image>().sprite = LanguageObj.Flag;

            EpicTranslator.SetTargetLanguage((SystemLanguage)LanguageObj.SystemLanguageInt);

            fontManager.CheckFont();
        }
    }

    /// <summary>
    /// Simplified and traditional Chinese both store 1 under CHINISE_LANGUAJE, and every other
    /// language stores 0.
    /// </summary>
    private void CheckChinise(int SystemLanguageInt) {
        if (SystemLanguageInt == (int)SystemLanguage.ChineseSimplified || SystemLanguageInt == (int)SystemLanguage.ChineseTraditional) {
            PlayerPrefs.SetInt("CHINISE_LANGUAJE", 1);
        }
        else {
            PlayerPrefs.SetInt("CHINISE_LANGUAJE", 0);
        }
    }

    private void SetImage(GameObject _Object, int _state) {

        if (_state == 0) {
            _Object.GetComponent<Image>().sprite = BlueSprite;
        }
        else {
            _Object.GetComponent<Image>().sprite = GraySprite;
        }
    }
    public void Music() {
        // Finds the persistent player by name on every press, so that object must stay named
        // MusicGame.
        GameObject _MusicGame = GameObject.Find("MusicGame");
        MusicGame _MusicGameScripts = _MusicGame.GetComponent<MusicGame>();

        // Turning music off stores 1, and MusicGame plays at startup only when the value is 0.
        if (_musicPress == 0) {
            _musicPress = 1;
            MusicGO.GetComponent<Image>().sprite = GraySprite;
            PlayerPrefs.SetInt("Music", 1);
            _MusicGameScripts.SetMusic(false);

        }
        else {
            _musicPress = 0;
            MusicGO.GetComponent<Image>().sprite = BlueSprite;
            PlayerPrefs.SetInt("Music", 0);
            _MusicGameScripts.SetMusic(true);

        }

        Debug.Log("Music Button..." + _musicPress);

    }

    public void SFX() {

        if (_sfxPress == 0) {
            _sfxPress = 1;
            SFXGO.GetComponent<Image>().sprite = GraySprite;
            PlayerPrefs.SetInt("SFX", 1);
        }
        else {
            _sfxPress = 0;
            SFXGO.GetComponent<Image>().sprite = BlueSprite;
            PlayerPrefs.SetInt("SFX", 0);
        }

        // Called only after the new value is stored in PlayerPrefs.
        SoundsManager.obj.checkSettings();
        Debug.Log("SFX Button...");
    }

    public void Advice() {

        // Only the preference and sprite change here; in this class, Advice, Tutorial and Haptic
        // are read back only in Start.
        if (_advicePress == 0) {
            _advicePress = 1;
            AdviceGO.GetComponent<Image>().sprite = GraySprite;
            PlayerPrefs.SetInt("Advice", 1);
        }
        else {
            _advicePress = 0;
            AdviceGO.GetComponent<Image>().sprite = BlueSprite;
            PlayerPrefs.SetInt("Advice", 0);
        }

        Debug.Log("Advice Button...");
    }

    public void Tutorial() {
        if (_tutorialPress == 0) {
            _tutorialPress = 1;
            TutorialGO.GetComponent<Image>().sprite = GraySprite;
            PlayerPrefs.SetInt("Tutorial", 1);
        }
        else {
            _tutorialPress = 0;
            TutorialGO.GetComponent<Image>().sprite = BlueSprite;
            PlayerPrefs.SetInt("Tutorial", 0);
        }

        Debug.Log("Tutorial Button...");
    }

    public void Idioma() {
        // Asigna el Lenguaje Elegido

        _idiomPress = _idiomPress + 1;

        // Wraps around: with three flags, index 2 becomes 3 and then 0; after the fallback index
        // 0, the first press shows Flags[1].
        if (_idiomPress >= Flags.Length)
            _idiomPress = 0;

        LanguageObject LanguageObj = Flags[_idiomPress].GetComponent<LanguageObject>();
        LanguageGO.GetComponent<Image>().sprite = LanguageObj.Flag;
        
        EpicTranslator.SetTargetLanguage((SystemLanguage)LanguageObj.SystemLanguageInt);

        CheckChinise(LanguageObj.SystemLanguageInt);

        fontManager.CheckFont();

        // Only this path saves a language, so a manual choice replaces detection from the next
        // Start on.
        PlayerPrefs.SetInt("Language", _idiomPress);

        // Set after the target language and font change, so the sample text appears in the new
        // language.
        txt_Idiom.text = EpicTranslator.Translate("Hello");
    }

    public void Creditos() {
        Debug.Log("Se Muestran Creditos...");
    }

    public void Restore() {
        Debug.Log("Recuperando Compras...");
    }

    public void Haptic() {
        if (_hapticPress == 0) {
            _hapticPress = 1;
            HapticGO.GetComponent<Image>().sprite = GraySprite;
            PlayerPrefs.SetInt("Haptic", 1);
        }
        else {
            _hapticPress = 0;
            HapticGO.GetComponent<Image>().sprite = BlueSprite;
            PlayerPrefs.SetInt("Haptic", 0);
        }

        Debug.Log("Haptic Button...");
    }

    public void GooglePlay() {
        // Turning off signs the user out and turning on signs in; Start only paints the icon and
        // never touches sign-in.
        if (_googlePlayPress == 0) {
            _googlePlayPress = 1;
            GooglePlayGO.transform.GetChild(0).GetComponent<Image>().sprite = GoogleOff;
            
            PlayerPrefs.SetInt("GooglePlay", 1);

            SignOut();
        }
        else {
            _googlePlayPress = 0;
            GooglePlayGO.transform.GetChild(0).GetComponent<Image>().sprite = GoogleOn;
            PlayerPrefs.SetInt("GooglePlay", 0);
           
            SignIn();
        }

        Debug.Log("GooglePlay Button...");
    }

    /// <summary>
    /// Tries to authenticate only when game services are available and the user is not yet signed
    /// in; otherwise it just logs.
    /// </summary>
    private void SignIn() {
        
        // Check if authentication service is available
        bool _isAvailable = NPBinding.GameServices.IsAvailable();
        Debug.LogWarning("IsAvailable: " + _isAvailable);

        if (_isAvailable) {

            // Check if local user is already authenticated
            bool _isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;
            Debug.LogWarning("IsAuthenticated: " + _isAuthenticated);

            // Authenticate if not
            if (!_isAuthenticated) {
                // The callback runs later and only logs, so the stored GooglePlay value stays 0
                // even when sign-in fails.
                NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
                    // Check authentication status
                    if (_success) {
                        Debug.Log("Sign-In Successfully");
                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
                    }
                    else {
                        Debug.Log("Sign-In Failed with error " + _error);
                    }
                });

            }
        }
    }

    private void SignOut() {
        // A failed sign-out is only logged, and the stored value stays 1.
        NPBinding.GameServices.LocalUser.SignOut((_success, _error) => {
            // Check result
            if (_success) {
                Debug.Log("Local user is signed out successfully!");
            }
            else {
                Debug.Log("Request to signout local user failed.");
                Debug.Log("SignOut Error= {0}." + _error);
            }
        });
    }

    public void ShowPanel() {
        // Game here is the GameObject field, and GetComponent<Game> fetches the Game component on
        // it; the coins stay hidden while the panel is open.
        Game.GetComponent<Game>().HideCoins();
        SettingsCanvas.SetActive(true);
    }

    public void HidePanel() {
        // Unlike Return, this leaves the coins hidden and does not show the main title panel
        // again.
        SettingsCanvas.SetActive(false);
    }

    public void ClickSound() {
        SoundsManager.obj.ClickSound();
    }

    public void Return() {
        // Undoes ShowPanel's coin hiding and passes control back to the main title panel.
        Game.GetComponent<Game>().ShowCoins();
        SettingsCanvas.SetActive(false);

        MainTitle.GetComponent<MainTitleScreenController>().ShowPanel();
    }
}
