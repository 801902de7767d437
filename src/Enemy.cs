using UnityEngine;

/// <summary>
/// A trigger tagged "Enemy": touching the live hero's body kills it; punched, it goes and earns a coin.
/// </summary>
public class Enemy : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D _col) {
        if (_col.gameObject != Hero.obj.gameObject || !Hero.obj.isAlive)
            return;

        Hero.obj.damage(true, true);
    }

    public void damage() {
        Game.obj.coins++;
        Destroy(gameObject);
    }
}
