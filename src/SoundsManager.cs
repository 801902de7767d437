using UnityEngine;

/// <summary>
/// One AudioSource per sound; each plays only while SFX is on (stored 0).
/// </summary>
public class SoundsManager : MonoBehaviour {
    public static SoundsManager obj;

    public AudioSource Jump;
    public AudioSource GetHit;
    public AudioSource HitEnemy;
    public AudioSource CornerChange;
    public AudioSource Click;
    public AudioSource Steps;

    bool sfxOn;

    void Awake() {
        obj = this;
        checkSettings();
    }

    public void checkSettings() {
        sfxOn = PlayerPrefs.GetInt("SFX", 0) == 0;

        if (!sfxOn)
            Steps.Stop();
    }

    void play(AudioSource _sound) {
        if (sfxOn)
            _sound.Play();
    }

    public void playJump() { play(Jump); }
    public void playGetHit() { play(GetHit); }
    public void playHitEnemy() { play(HitEnemy); }
    public void playCornerChange() { play(CornerChange); }
    public void ClickSound() { play(Click); }

    /// <summary>
    /// Starts the looping steps once, or stops them.
    /// </summary>
    public void enableSteps(bool _enable) {
        if (!_enable)
            Steps.Stop();
        else if (!Steps.isPlaying)
            play(Steps);
    }
}
