/*
 * Keeps one music player across scene loads; the first instance survives and plays only when Music
 * is 0 and it is not a first install, while later copies destroy themselves.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MusicGame : MonoBehaviour {

    AudioSource music;
    /// <summary>
    /// Static, so it marks that a persistent player exists even after new scenes load.
    /// </summary>
    private static GameObject MusicGO;

    void Awake() {
        DontDestroyOnLoad(this.gameObject);
        
        if (MusicGO == null) {
            MusicGO = this.gameObject;
            
            music = GetComponent<AudioSource>();
            
            int _musicPress = PlayerPrefs.GetInt("Music", 0);
            int _firstInstall = PlayerPrefs.GetInt("FIRST_INSTALL", 1);

            if (_musicPress == 0 && _firstInstall != 1) {
                music.Play();
            }
            else {
                music.Stop();
            }
        }
        else {
            DestroyObject(this.gameObject);
        }
    }

    public void SetMusic(bool activate) {
        if (activate) {
            music.Play();
        }
        else {
            music.Stop();
        }
    }

    public void SetVolume(float _volumen) {
        float vol = _volumen;

        // Clamps to the AudioSource range: 1.5 becomes 1 and -0.2 becomes 0.
        if (vol > 1.0f)
            vol = 1.0f;
        else if (vol < 0)
            vol = 0;

        music.volume = vol;
    }
}
