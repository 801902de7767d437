/*
 * Follows the hero at the offset the camera had from it in Start, setting the position in
 * LateUpdate. After shake() is called, the camera jumps alternately left and right of that follow
 * point until shakeDuration has run out. If followChar is turned off, the camera stays at the last
 * follow point.
 */
using UnityEngine;

/// <summary>
/// Keeps its offset to the hero while followChar; shake() moves it side to side for shakeDuration.
/// </summary>
public class CameraBhvr : MonoBehaviour {
    public static CameraBhvr obj;

    public bool followChar = true;
    public float shakeAmount = 0.1f;
    public float shakeDuration = 0.3f;

    Vector3 offset;
    Vector3 followPos;
    float shakeTime;
    float shakeSide = 1;

    void Awake() {
        obj = this;
    }

    void Start() {
        // The offset is captured once, so Hero.obj must already be set when this runs.
        offset = transform.position - Hero.obj.transform.position;
        followPos = transform.position;
    }

    void LateUpdate() {
        if (followChar)
            followPos = Hero.obj.transform.position + offset;

        transform.position = followPos;

        if (shakeTime > 0) {
            shakeTime -= Time.deltaTime;
            // The sign flips every frame, so with shakeAmount 0.1 the camera sits 0.1 to the left,
            // then 0.1 to the right, and so on.
            shakeSide *= -1;
            transform.position = followPos + new Vector3(shakeSide * shakeAmount, 0, 0);
        }
    }

    public void shake() {
        shakeTime = shakeDuration;
    }
}
