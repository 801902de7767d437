using UnityEngine;

/// <summary>
/// While a run goes on, every time seconds the lowest-numbered resting tile the hero has been over
/// falls; each new step shortens time down to minTime.
/// </summary>
public class TileDestroyer : MonoBehaviour {
    public static TileDestroyer obj;

    public float time = 1f;
    public float timeDecrement = 0.05f;
    public float minTime = 0.3f;

    float elapsed;

    void Awake() {
        obj = this;
    }

    void Update() {
        if (!Game.obj.isGameStarted || Game.obj.isGamePaused)
            return;

        elapsed += Time.deltaTime;
        if (elapsed < time)
            return;

        elapsed = 0;
        Tile lowest = null;
        foreach (Tile tile in FindObjectsOfType<Tile>()) {
            bool rests = tile.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Kinematic;
            if (tile.isOver && rests && (lowest == null || tile.number < lowest.number)) {
                lowest = tile;
            }
        }

        if (lowest != null) {
            lowest.GetComponent<Jumpable>().jump();
        }
    }

    public void decreaseTime() {
        if (Game.obj.isGameIdle)
            return;

        time -= timeDecrement;
        if (time < minTime)
            time = minTime;
    }
}
