/*
 * While enabled, the object rests as a kinematic body without gravity; jump makes it dynamic and
 * pushes it up and sideways, with the side chosen by its Tile.
 */
using UnityEngine;

public class Jumpable : MonoBehaviour{
    Rigidbody2D rb;

    public bool jumpInverse=false;

    public bool isOnAir;
    public bool onAirVal;

    public float jumpForce = 400;
    public float sideJmpForce = 200;

    public bool showShadow=true;

    void OnEnable() {
        // rb is still null on the first enable because Start has not run, so this reset applies
        // only when the object is re-enabled.
        if (rb != null) {
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.gravityScale = 0;
            
            onAirVal = isOnAir;
        }

        showShadow = true;
    }

	void Start () {
        rb = GetComponent<Rigidbody2D>();
    }

    public void jump() {
        showShadow = false;

        Tile _tile = GetComponent<Tile>();

        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.gravityScale = 1;

        // jumpInverse forces the positive sideways push even on an inverse tile.
        if (!_tile.isInverse || jumpInverse) {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(sideJmpForce, jumpForce));
        }
        else {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(-sideJmpForce, jumpForce));
        }

        onAirVal = true;
    }
}
