/*
 * Drives the player character, which other scripts reach through the static obj. Update buffers
 * action key presses and counts time off the ground, and FixedUpdate sets the Rigidbody2D velocity
 * on each physics step and consumes the buffered press. Two downward raycasts against groundLayer
 * decide whether the hero stands on a tile, whose number goes to Game, and whether a tile lies
 * below within overRayDist. A press attacks when PunchArea has set enemyAhead; otherwise it flips
 * the world at a corner or jumps from the ground. damage stops the ground checks, so the air timer
 * then runs on to game over.
 */
using UnityEngine;

public class Hero : MonoBehaviour{
    public int firstInstall;

    public static Hero obj;

    Animator anim;

    public float jumpForce = 100;
    public bool canJump = true;

    public bool isAlive=true;
    public bool enemyAhead;

    public float groundXOffset = 0.18f;
    public float groundRayDist=0.5f;
    public float overRayDist = 3f;

    public float speed = 4;
    public float speedIncrement = 0.33f;
    public bool runningInverse=false;

    /// <summary>
    /// Multiplies speed in FixedUpdate; with the default 1, the sign of speed alone sets the
    /// running direction.
    /// </summary>
    public float movHor = 1;

    private Vector2 movement;
    private Vector3 locScale;

    public LayerMask groundLayer;

    public int stepTile;
    public bool isGrounded;
    public bool isOver;
    public float maxAirTime = 1;
    float airTime=0;

    /// <summary>
    /// Restored on each unpaused physics step because FixedUpdate zeroes gravity during pauses;
    /// Start replaces the default with the Rigidbody2D's own value.
    /// </summary>
    float gravitySet=1.5f;

    /// <summary>
    /// Update ORs key-downs into this every frame, so a press made between physics steps is not
    /// lost before FixedUpdate reads it.
    /// </summary>
    bool actionKey;

    Collider2D coll;

    public Vector3 iniPos;

	void Awake () {
        obj = this;
        firstInstall = PlayerPrefs.GetInt("FIRST_INSTALL", 1);
	}

    void OnEnable() {
        isAlive = true;
        transform.position = iniPos;
    }

    void Start() {
        locScale = transform.localScale;
        updateHeroAnimator();

        coll = gameObject.GetComponent<CircleCollider2D>();
        gravitySet = GetComponent<Rigidbody2D>().gravityScale;
    }

    void Update() {
        if (Game.obj.isGamePaused)
            return;

        actionKey |= Input.GetKeyDown(KeyCode.LeftControl);
        actionKey |= Input.GetKeyDown(KeyCode.RightControl);

        if (!isGrounded) {
            // isGrounded here still holds last frame's result, since checkGrounded runs after
            // this; with maxAirTime 1, about one second without ground contact calls game over.
            airTime += Time.deltaTime;
            
            if(airTime>=maxAirTime)
                Game.obj.gameOver();
        }
        
        checkGrounded();
        checkOver();

        if (firstInstall == 1) {
            SoundsManager.obj.enableSteps(false);
        }
        else {
            SoundsManager.obj.enableSteps(isGrounded);
        }
    }

    void FixedUpdate() {
        if (Game.obj.isGamePaused) {
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            return;
        }

        GetComponent<Rigidbody2D>().gravityScale = gravitySet;

        movement = new Vector2(movHor * speed, GetComponent<Rigidbody2D>().velocity.y);
        GetComponent<Rigidbody2D>().velocity = movement;

        // Plays the air animation when off a tile, except at a corner, and always once dead.
        anim.SetBool("air", (!isGrounded && !Scenario.obj.isCorner) || !isAlive);

        if (actionKey) {
            action();
        }

        // Cleared even when action returned early, so a press made while idle, paused or dead is
        // dropped rather than replayed later.
        actionKey = false;
    }

    public void increaseSpeed() {
        if (Game.obj.isGameIdle)
            return;

        // Speed is negative after an odd number of flips, so the increment is subtracted to grow
        // its size: 4 flipped to -4 becomes -4.33 with the default 0.33.
        if (!runningInverse) {
            speed += speedIncrement;
        }
        else {
            speed -= speedIncrement;
        }
    }

    public void flip() {
        // Mirrors the sprite and negates speed together, so movement and increaseSpeed agree on
        // the new direction.
        locScale.x *= -1;

        speed *= -1;
        transform.localScale = locScale;
        runningInverse = !runningInverse;

        checkGrounded();
        checkOver();
    }

    public void damage(bool _changeDir,bool _jump) {
        SoundsManager.obj.playGetHit();

        isAlive = false;
        coll.enabled = false;
        
        if (_changeDir) {
            flip();
        }
        
        if (_jump) {
            jump();
        }
        
        // isAlive is already false, so the ground check inside flip returned early; forcing this
        // false lets airTime grow until Update calls game over.
        isGrounded = false;
        
        CameraBhvr.obj.shake();

        CameraBhvr.obj.followChar = false;
    }

    void checkOver() {
        if (!isAlive)
            return;

        Vector2 ray = Vector2.down;
        ray.y = overRayDist * -1;
        Debug.DrawRay(transform.position, ray, Color.green);
        RaycastHit2D hitF = Physics2D.Raycast(transform.position, ray, overRayDist, groundLayer);

        if (hitF.collider != null) {
            // Only sets the tile's flag; this method never clears it, only the hero's own isOver.
            hitF.collider.gameObject.GetComponent<Tile>().isOver = true;
            isOver = true;
            return;
        }

        isOver = false;
    }

    void checkGrounded() {
        if (!isAlive)
            return;

        Vector2 ray = Vector2.down;
        ray.y = groundRayDist * -1;
        Debug.DrawRay(transform.position, ray, Color.red);
        RaycastHit2D hitF = Physics2D.Raycast(transform.position, ray, groundRayDist, groundLayer);

        if (hitF.collider != null) {
            isGrounded = true;
            airTime = 0;
            // The tile number goes to Game.checkIds on every grounded frame, not only when the
            // hero reaches a new tile.
            stepTile = hitF.collider.GetComponent<Tile>().number;
            Game.obj.checkIds(stepTile);
            return;
        }

        isGrounded = false;
    }

    public void action() {
        if (!isAlive)
            return;

        if (Game.obj.isGamePaused)
            return;

        if (Game.obj.isGameIdle)
            return;

        if (enemyAhead) {
            attack();
        }
        else {
            flipOrJump();
        }
    }

    void flipOrJump() {
        if (!isAlive)
            return;

        // At a corner a press turns the world instead of jumping, so neither canJump nor grounding
        // is checked on that path.
        if (Scenario.obj.isCorner) {
            FlipWorld.obj.doFlipWorld();
            SoundsManager.obj.playCornerChange();
        }
        else
            groundJump();
    }

    void groundJump() {
        if (!canJump)
            return;

        if (!isGrounded)
            return;

        jump();
    }

    void jump() {
        // Zeroing first gives every jump the same height whatever the fall speed; the next
        // FixedUpdate restores the horizontal part.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));

        SoundsManager.obj.playJump();
    }

    void attack() {
        if (!isAlive)
            return;
        
        PunchArea.obj.punch();
        anim.SetTrigger("hit");

        SoundsManager.obj.playHitEnemy();
    }

    public void updateHeroAnimator() {
        // Caches the first child's Animator; call again whenever that child is replaced, or anim
        // keeps the old one.
        anim = transform.GetChild(0).GetComponent<Animator>();
    }
}
