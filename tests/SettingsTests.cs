/*
 * These tests cover the settings panel, the toggles stored in PlayerPrefs, choosing the language
 * and its font, the music player that lives across reloads, and the layout on a tall screen.
 * Sprite reads the sprite name of an Image reached through a Program.Find path. Music looks up the
 * "MusicGame" object's AudioSource on every access. Most tests start with Host.Start and send
 * panel commands such as "settings", "music" or "language" through Host.Do.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests {
    static string Sprite(string path) { return Program.Find(path).GetComponent<Image>().sprite.name; }

    static AudioSource Music { get { return GameObject.Find("MusicGame").GetComponent<AudioSource>(); } }

    [Fact]
    public void SettingsPanelShowsReturnsAndItsButtonsTakeEffect() {
        Host.Start("FIRST_INSTALL=0");
        Host.Do("settings");
        // While settings is open, the Coins display is hidden and SettingsCanvas is shown.
        Assert.Null(GameObject.Find("Coins"));
        Assert.NotNull(GameObject.Find("SettingsCanvas"));

        Host.Do("music");
        Assert.False(Music.isPlaying);
        Host.Do("music");
        Assert.True(Music.isPlaying);
        Host.Do("sfx");
        Host.Do("wait 0.1");
        Assert.False(SoundsManager.obj.Steps.isPlaying);
        // The Google Play toggle switches both the icon sprite and the local user's sign-in state,
        // and a second press restores both.
        Host.Do("googleplay");
        Assert.Equal("GoogleOff", Sprite("GooglePlay/GoogleIcon"));
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Host.Do("googleplay");
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        // One press moves from the first flag to Spanish, so the greeting reads "Hola".
        Host.Do("language");
        Assert.Equal("Hola", Host.Text("Idiom"));

        Host.Do("back");
        Assert.Null(GameObject.Find("SettingsCanvas"));
        Assert.NotNull(GameObject.Find("Coins"));
        Assert.NotNull(GameObject.Find("TitleCanvas"));
        Host.Do("settings");
        // "close" hides the panel just as "back" does.
        Host.Do("close");
        Assert.Null(GameObject.Find("SettingsCanvas"));
        // The Spanish choice outlives the panel, so the best label shows "Mejor".
        Assert.Contains("best=Mejor 0 ", Host.Do("play"));
    }

    [Fact]
    public void EachToggleFlipsBetweenBlueZeroAndGrayOneAndBack() {
        Host.Start();
        Host.Do("settings");
        // For each toggle, the lowercased name is its command, and the name is also both the
        // sprite's object and the PlayerPrefs key; the first press gives Gray and 1, the second
        // Blue and 0.
        foreach (string name in new[] { "Music", "SFX", "Advice", "Tutorial", "Haptic" }) {
            Host.Do(name.ToLower());
            Assert.Equal("Gray", Sprite(name));
            Assert.Equal(1, PlayerPrefs.GetInt(name));
            Host.Do(name.ToLower());
            Assert.Equal("Blue", Sprite(name));
            Assert.Equal(0, PlayerPrefs.GetInt(name));
        }
    }

    [Fact]
    public void TheFlagComesFromTheStoredIndexElseTheDeviceLanguageElseTheFirstFlag() {
        // Each case gives stored prefs, device language, expected flag, best label and font.
        // Korean has no flag, so it falls back to English, while a stored Language=1 wins over
        // Korean and gives Spanish.
        var cases = new[] {
            ("", SystemLanguage.Korean, "FlagEnglish", "Best", "DefaultFont"),
            ("", SystemLanguage.Spanish, "FlagSpanish", "Mejor", "DefaultFont"),
            ("", SystemLanguage.Chinese, "FlagChineseSimplified", "最佳", "ChineseFont"),
            ("Language=1", SystemLanguage.Korean, "FlagSpanish", "Mejor", "DefaultFont"),
        };
        foreach (var (prefs, device, flag, best, font) in cases) {
            Host.Start(prefs, language: device);
            Assert.Equal(flag, Sprite("Language"));
            Assert.Contains("best=" + best + " 0 ", Host.Do("play"));
            Assert.Equal(font, Game.obj.bestTxt.font.name);
        }
    }

    [Fact]
    public void TheLanguageCyclePicksTheChineseFontAndWrapsToTheFirstFlag() {
        Host.Start();
        Host.Do("settings");
        // The cycle runs English, Spanish, Chinese and back to English, so two presses reach
        // Chinese and a third wraps around.
        Host.Do("language");
        Host.Do("language");
        Assert.Equal("你好", Host.Text("Idiom"));
        Assert.Equal("ChineseFont", GameObject.Find("_FontManager").GetComponent<FontManager>().CurrentFont.name);
        Host.Do("language");
        Assert.Equal("FlagEnglish", Sprite("Language"));
        Assert.Equal("Hello", Host.Text("Idiom"));
        Assert.Equal("DefaultFont", GameObject.Find("_FontManager").GetComponent<FontManager>().CurrentFont.name);
    }

    [Fact]
    public void OneMusicPlayerAcrossReloadsSilentUntilARunWasStarted() {
        Host.Start();
        AudioSource music = Music;
        Assert.False(music.isPlaying);
        // Ending a run and pressing "again" reloads the game, yet only one MusicGame exists and it
        // keeps the same AudioSource.
        Host.EndRun();
        Host.Do("again");
        Host.Do("wait 0.1");
        Assert.Single(Object.FindObjectsOfType<MusicGame>());
        Assert.Same(music, Music);

        // A second start, with the PlayerPrefs the run left.
        Engine.Reset();
        // A fresh start with the prefs the run left behind plays music and running steps at once,
        // unlike the first start.
        Program.Start();
        Host.Do("wait 0.1");
        Assert.True(Music.isPlaying);
        Assert.True(SoundsManager.obj.Steps.isPlaying);
        MusicGame player = Music.GetComponent<MusicGame>();
        // SetVolume clamps to the range 0 to 1: 1.5 gives 1 and -0.5 gives 0.
        player.SetVolume(1.5f);
        Assert.Equal(1f, Music.volume);
        player.SetVolume(-0.5f);
        Assert.Equal(0f, Music.volume);
    }

    [Fact]
    public void OnlyTheIphoneXScreenMovesTheLayout() {
        // A portrait 1125x2436 screen shifts Pause, ScorePanel and Back and puts Coins in
        // CoinsPanelX.
        Host.Start(width: 1125, height: 2436);
        Assert.Equal(-800f, Program.Find("Pause").transform.localPosition.y);
        Assert.Equal(-370f, Program.Find("ScorePanel").transform.localPosition.x);
        Assert.Equal(10f, Program.Find("Back").transform.localPosition.x);
        Assert.Equal("CoinsPanelX", GameObject.Find("Coins").GetComponent<Animator>().state);

        // The same size in landscape leaves the layout at 0 and Coins in CoinsIdle.
        Host.Start(width: 2436, height: 1125);
        Assert.Equal(0f, Program.Find("Pause").transform.localPosition.y);
        Assert.Equal(0f, Program.Find("Back").transform.localPosition.x);
        Assert.Equal("CoinsIdle", GameObject.Find("Coins").GetComponent<Animator>().state);
    }
}
