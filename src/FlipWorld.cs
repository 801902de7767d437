using UnityEngine;

/// <summary>
/// Turns the hero round at a corner.
/// </summary>
public class FlipWorld : MonoBehaviour {
    public static FlipWorld obj;

    void Awake() {
        obj = this;
    }

    public void doFlipWorld() {
        Hero.obj.flip();
    }
}
