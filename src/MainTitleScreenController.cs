using UnityEngine;

/// <summary>
/// The title panel; it shows itself and the coins panel when it starts.
/// </summary>
public class MainTitleScreenController : MonoBehaviour {
    public GameObject Panel;

    void Start() {
        ShowPanel();
        Game.obj.ShowCoins();
    }

    public void ShowPanel() {
        Panel.SetActive(true);
    }
}
