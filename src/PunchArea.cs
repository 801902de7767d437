/*
 * A trigger zone that remembers the enemy-tagged object inside it, tells Hero whether an enemy is
 * ahead, and damages that enemy when punch is called.
 */
using UnityEngine;

public class PunchArea : MonoBehaviour {
    public static PunchArea obj; 

    GameObject enemy;

    void Awake() {
        obj = this;
    }

    public void punch() {
        if (enemy == null)
            return;

        enemy.GetComponent<Enemy>().damage();
    }

    void OnTriggerEnter2D(Collider2D _col) {
        if (_col.gameObject.tag != "Enemy")
            return;

        enemy = _col.gameObject;
        Hero.obj.enemyAhead = true;
    }

    void OnTriggerExit2D(Collider2D _col) {
        if (_col.gameObject.tag != "Enemy")
            return;

        enemy = null;
        Hero.obj.enemyAhead = false;
    }
}
